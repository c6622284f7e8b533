/*
 * Contract for a day selector with one selected day, an edit mode, a list of selected days, and
 * separate callbacks for one-day and multi-day changes.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void syvelinGui3dEveDaysChangeProEvent(syvelinIGui3dEveDaysProController sender);

public interface syvelinIGui3dEveDaysProController : syvelinIGui3dBaseController
{
    // Public Properties
    int selectedDay { get; set; }

    syvelinGui3dEveDaysChangeProEvent onDayChangeCallback { get; set; }
    syvelinGui3dEveDaysChangeProEvent onDaysChangeCallback { get; set; }

    bool editMode { get; set; }

    List<int> GetSelectedDayList { get; }
}
