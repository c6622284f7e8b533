/*
 * Contract for a date picker whose DateTime is set and read through methods, with a back callback
 * that passes the sender.
 */
using System;

public delegate void syvelinGui3dEveDatePickerProEvent(syvelinIGui3dEveDatePickerProController sender);

public interface syvelinIGui3dEveDatePickerProController : syvelinIGui3dBaseController
{
    // Public Methods
    void SetValue(DateTime date);
    DateTime GetValue();

    syvelinGui3dEveDatePickerProEvent onBackCallback { get; set; }
}
