
/// <summary>
/// Contract for a day selector whose selection is held in an integer maskDays, with toggle,
/// multi-selection and keep-one-selected flags, an array of day buttons and one change callback.
/// </summary>
public delegate void syvelinGui3dDaysProControllerEvent(syvelinIGui3dDaysProController sender);

public interface syvelinIGui3dDaysProController : syvelinIGui3dBaseController
{
    // Public Properties
    int maskDays { get; set; }
    bool toggle { get; set; }
    bool multiSelection { get; set; }

    bool alwaysOneSelected { get; set; }

    syvelinIGui3dButtonProController[] days { get; }

    syvelinGui3dDaysProControllerEvent onChangeCallback { get; set; }
}
