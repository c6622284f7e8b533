/*
 * Contract for an image button with normal and selected images, each with its own colour, scale,
 * texture offset and size. It also has a background colour, letterbox and switch options, an
 * integer ID, and press, click, selection, disable and graphics-state callbacks.
 */
using UnityEngine;

public delegate void syvelinGui3dImageProEvent(syvelinIGui3dEveImageProController sender, int id);

/// <summary>
/// The graphics-state callback uses the EGfxState enum of syvelinGui3dButtonProController, not the
/// preset button's enum.
/// </summary>
public delegate void syvelinGui3dImageProGfxEvent(syvelinIGui3dEveImageProController sender, syvelinGui3dButtonProController.EGfxState eState);

public interface syvelinIGui3dEveImageProController : syvelinIGui3dBaseController
{
    // Public Properties
    bool letterBox { get; set; }

    Color backgroundColor { get; set; }

    Color imageColor { get; set; }
    Vector3 imageScale { get; set; }
    Texture2D image { get; set; }
    Vector3 imageTextureOffset { get; set; }
    Vector3 imageTextureSize { get; set; }

    /// <summary>
    /// The selected-image members match the normal-image members one for one.
    /// </summary>
    Color imageSelectedColor { get; set; }
    Vector3 imageSelectedScale { get; set; }
    Texture2D imageSelected { get; set; }
    Vector3 imageSelectedTextureOffset { get; set; }
    Vector3 imageSelectedTextureSize { get; set; }

    bool isSwitch { get; set; }

    void SetSwitchState(bool state);

    syvelinIGui3dButtonProController imageItem { get; }

    syvelinGui3dImageProEvent onDownCallback { get; set; }
    syvelinGui3dImageProEvent onLongDownCallback { get; set; }
    syvelinGui3dImageProEvent onClickedCallback { get; set; }
    syvelinGui3dImageProEvent onLostClickCallback { get; set; }
    syvelinGui3dImageProEvent onUpCallback { get; set; }

    syvelinGui3dImageProEvent onSelectCallback { get; set; }
    syvelinGui3dImageProEvent onDisableCallback { get; set; }

    syvelinGui3dImageProGfxEvent onGfxStateCallback { get; set; }

    int ID { get; set; }
}
