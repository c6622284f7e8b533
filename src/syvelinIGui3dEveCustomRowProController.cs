/*
 * Contract for a configurable row that can act as plain text, editable or password text, a flag, a
 * drop-down or a clickable component. Its role is chosen through boolean properties and a row
 * type, and it has callbacks for flag changes, component and row clicks, and text changes.
 */
using UnityEngine;
using syvelin;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

public delegate void syvelinGui3dEveCustomRowFlagProEvent(syvelinIGui3dEveCustomRowProController sender, bool value);
public delegate void syvelinGui3dEveCustomRowProEvent(syvelinIGui3dEveCustomRowProController sender);
public delegate void syvelinGui3dEveCustomRowTextChangeProEvent(syvelinIGui3dEveCustomRowProController sender, string value);

public interface syvelinIGui3dEveCustomRowProController : syvelinIGui3dBaseController
{
    // Public Properties
    bool isOnlyText { get; set; }
    bool isTextEditable { get; set; }
    bool isPassword { get; set; }
    bool flag { get; set; }
    /// <summary>
    /// flag is settable, but flagValue is read-only and is written through setFlagValue.
    /// </summary>
    bool flagValue { get; }
    bool isDropDown { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool isComponentClickable { get; set; }

    bool isAutoSearchRow { get; set; }

    bool withoutIcon { get; set; }
    /// <summary>
    /// Icon scale defaults to 1.
    /// </summary>
    void setComponentIcon(IconModel icon, float scale = 1);
    /// <summary>
    /// Text anchor defaults to MiddleCenter, and a placeholder string is passed with the value.
    /// </summary>
    void setText(string value, string placeholder, TextAnchor textAnchor = TextAnchor.MiddleCenter);
    void setFlagValue(bool value);

    string getText();

    syvelinGui3dEveCustomRowFlagProEvent onFlagValueChange { get; set; }
    syvelinGui3dEveCustomRowProEvent onClickedComponent { get; set; }
    syvelinGui3dEveCustomRowProEvent onClickedRow { get; set; }
    syvelinGui3dEveCustomRowTextChangeProEvent onTextChange { get; set; }

    syvelinIGui3dDropDownProController dropDown { get; }

    /// <summary>
    /// imposta il tipo della riga corrente (login, ip, porta, username, password, campo normale)
    /// </summary>
    EEditLoginRow rowType { get; set; }
}
