/*
 * Contract for an icon tile built on button controllers, with an IconModel, an integer id, a
 * boolean value read and written through methods, a scale and a font size. Many flags switch its
 * role, such as scenario, timed, editable, logout, add-button and map-bar variants.
 */
using UnityEngine;


using static syvelin.Eden.SceneGraph;
using syvelin.Eden;

public delegate void syvelinGui3dEveIconProEventOptions(syvelinIGui3dEveIconProController sender);

public delegate void syvelinGui3dEveIconProEvent(syvelinIGui3dEveIconProController sender);

public interface syvelinIGui3dEveIconProController : syvelinIGui3dBaseController
{
    // Public Properties
    IconModel icon { get; set; }

    syvelinIGui3dButtonProController content { get; }

    int iconID { get; set; }

    /// <summary>
    /// setIconState takes a plain active flag, declared apart from the value set through SetValue.
    /// </summary>
    void setIconState(bool isActive);

    bool isSelectable { get; set; }

    void SetValue(bool newValue);
    bool GetValue();

    syvelinIGui3dButtonProController scenario { get; }

    bool isScenario { get; set; }

    bool isTimed { get; set; }

    bool isEditable { get; set; }

    float fontSize { get; set; }

    bool isLogoutIcon { get; set; }
    bool isTabBarMapIcon { get; set; }
    bool isMainBarMapIcon { get; set; }
    bool withoutBackgroud { get; set; }

    bool IsHide { get; set; }
    bool IsDisable { get; set; }

    bool isTimerMode { get; set; }

    bool isAddButton { get; set; }

    Vector2 iconScale { get; set; }

    syvelinGui3dEveIconProEventOptions onOptionsCallback { get; set; }

    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    syvelinGui3dEveIconProEvent onValueChange { get; set; }
}
