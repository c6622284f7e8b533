/*
 * Exposes a slider controller and an integer id that callers can reassign.
 */
using UnityEngine;

public interface syvelinIGui3dEveChronothermostatSliderProController : syvelinIGui3dBaseController
{
    // Readonly Properties
    syvelinIGui3dSliderProController Slider { get; }

    // Public Properties
    int sliderID { get; set; }
}
