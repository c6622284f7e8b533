/// <summary>
/// Contract for an event summary that holds a day mask, hours and minutes as bytes, a disabled flag
/// and a line colour. It accepts many row component types through overloads, reports time edits,
/// value edits and state changes, and exposes its value as a string.
/// </summary>
public delegate void syvelinGui3dEveEventSummaryProControllerEvent(syvelinIGui3dEveEventSummaryProController sender);

public interface syvelinIGui3dEveEventSummaryProController : syvelinIGui3dBaseController
{
    // Public Properties
    int maskDays { get; set; }
    byte hours { get; set; }
    byte minutes { get; set; }
    bool disable { get; set; }

    // Public Methods
    void AddComponent(syvelinIGui3dEveRowSwitchProController cmp);
    void AddComponent(syvelinIGui3dEveRowChronothermostatProController cmp);
    void AddComponent(syvelinIGui3dEveRowRemoteScenarioProController cmp);
    /// <summary>
    /// Of the AddComponent overloads, only the RGB one also takes preset colours and a title.
    /// </summary>
    void AddComponent(syvelinIGui3dEveRowRGBProController cmp, System.Collections.Generic.List<UnityEngine.Color32> presetColors, string title);
    void AddComponent(syvelinIGui3dEveRowLockProController cmp);
    void AddComponent(syvelinIGui3dEveRowPulseProController cmp);
    void AddComponent(syvelinIGui3dEveRowDropDownProController cmp);
    void AddComponent(syvelinIGui3dEveRowScenarioProController cmp);
    void AddComponent(syvelinIGui3dEveRowSeekerProController cmp);
    void AddComponent(syvelinIGui3dEveRowShutterProController cmp);
    void AddComponent(syvelinIGui3dEveRowSliderProController cmp);
    void AddComponent(syvelinIGui3dEveRowTunerProController cmp);

    UnityEngine.Color32 lineColor { get; set; }

    syvelinGui3dEveEventSummaryProControllerEvent onEditTimeCallback { get; set; }
    syvelinGui3dEveEventSummaryProControllerEvent onEditValueCallback { get; set; }
    syvelinGui3dEveEventSummaryProControllerEvent onStateCallback { get; set; }


    //Public methods
    string GetValue();
    void CloseEditMode();
}
