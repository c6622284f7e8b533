/*
 * Contract for an error row with feedback-bar and submenu-arrow flags, a float area percentage, an
 * overflow scale and one click callback.
 */
using UnityEngine;


public delegate void syvelinGui3dEveErrorRowProEvent(syvelinIGui3dEveErrorRowProController sender);

public interface syvelinIGui3dEveErrorRowProController : syvelinIGui3dBaseController
{
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }

    float PercentualAreaRegion { get; set; }

    syvelinGui3dEveErrorRowProEvent onClickedCallback { get; set; }

    Vector3 overflowScale { get; set; }
}
