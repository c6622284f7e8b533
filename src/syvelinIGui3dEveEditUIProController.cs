/*
 * Contract for an edit panel with icon-list and text inputs and an option to disable removal, with
 * callbacks for icon change, text change and delete.
 */
using System.Collections.Generic;

using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// The icon callback passes both the SceneGraph Icon and its integer id.
/// </summary>
public delegate void syvelinGui3dEveEditUIIconProEvent(syvelinIGui3dEveEditUIProController sender, syvelin.Eden.SceneGraph.Icon icon, int iconID);
public delegate void syvelinGui3dEveEditUITextProEvent(syvelinIGui3dEveEditUIProController sender, string text);
public delegate void syvelinGui3dEveEditUIActionProEvent(syvelinIGui3dEveEditUIProController sender);

public interface syvelinIGui3dEveEditUIProController : syvelinIGui3dBaseController
{
    void SetIcons(List<Icon> icons);

    void SetText(string text);

    bool disableRemoveButton { get; set; }

    syvelinGui3dEveEditUIIconProEvent onChangeIcon { get; set; }
    syvelinGui3dEveEditUITextProEvent onTextChange { get; set; }
    syvelinGui3dEveEditUIActionProEvent onDeleteClicked { get; set; }
}
