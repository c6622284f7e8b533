/*
 * Contract for a preset button with a text label, toggle, selected, disabled and long-down flags,
 * a shade alpha, a second image and a string ID. It is drawn on demand and reports press, click,
 * selection, disable and graphics-state events.
 */
using UnityEngine;

public delegate void syvelinGui3dButtonPresetProEvent(syvelinIGui3dEveButtonPresetProController sender);
/// <summary>
/// The graphics-state callback adds the EGfxState enum defined on the concrete
/// syvelinGui3dEveButtonPresetProController class.
/// </summary>
public delegate void syvelinGui3dButtonPresetProGfxEvent(syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState);

public interface syvelinIGui3dEveButtonPresetProController : syvelinIGui3dBaseController
{
    // Public Properties
    string label { get; set; } //texto
    bool toggle { get; set; }
    bool selected { get; set; }
    bool disable { get; set; }

    bool longDown { get; set; }

    void Draw();

    syvelinGui3dButtonPresetProEvent onDownCallback { get; set; }
    syvelinGui3dButtonPresetProEvent onLongDownCallback { get; set; }
    syvelinGui3dButtonPresetProEvent onClickedCallback { get; set; }
    syvelinGui3dButtonPresetProEvent onLostClickCallback { get; set; }
    syvelinGui3dButtonPresetProEvent onUpCallback { get; set; }

    syvelinGui3dButtonPresetProEvent onSelectCallback { get; set; }
    syvelinGui3dButtonPresetProEvent onDisableCallback { get; set; }

    syvelinGui3dButtonPresetProGfxEvent onGfxStateCallback { get; set; }

    float shadeAlpha { get; set; }

    syvelinGui3dMesh secondImage { get; set; }
    string ID { get; set; }
}
