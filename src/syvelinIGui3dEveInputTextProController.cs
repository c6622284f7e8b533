/*
 * Contract for a text input row with an underlying row, visibility, disabled and timer flags, and
 * a string value set and read through methods. It also has an icon setter and value-change and
 * component-click callbacks.
 */
using syvelin.Eden;

public delegate void syvelinIGui3dEveInputTextProEvent(syvelinIGui3dEveInputTextProController sender);

public interface syvelinIGui3dEveInputTextProController: syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }

    bool isFeedbackBarVisible { get; set; }

    bool isArrowSubMenuVisible { get; set; }

    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }

    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    syvelinIGui3dEveInputTextProEvent onValueChange { get; set; }

    // Public Methods
    string GetValue();
    void SetValue(string value);
    void SetIcon(IconModel icon);
}
