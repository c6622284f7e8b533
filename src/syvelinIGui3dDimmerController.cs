/// <summary>
/// Contract for a dimmer built from on and off buttons and an intensity slider, with switch,
/// intensity-change and change-end callbacks and the selected switch stored as a byte.
/// </summary>
public interface syvelinIGui3dDimmerController : syvelinIGui3dBaseController
{
    // Public Properties
    syvelinIGui3dButtonController switchOn { get; }
    syvelinIGui3dButtonController switchOff { get; }
    syvelinIGui3dSliderController intensity { get; }

    syvelinDimmerSwitchOnChangedCallback onSwitchChanged { get; set; }
    syvelinDimmerOnIntensityChangedCallback onIntensityChanged { get; set; }
    syvelinDimmerOnIntensityChangedEndCallback onIntensityChangedEnd { get; set; }

    byte selectedSwitch { get; set; }
}
