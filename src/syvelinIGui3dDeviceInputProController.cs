/*
 * Contract for a pointer input component with a mode and a double-click time. It has separate
 * callbacks for up, down, left click, right click, move, drag and scroll.
 */
using UnityEngine;

/// <summary>
/// Every callback receives a pixel position and a pixel delta as Vector2.
/// </summary>
public delegate void syvelinGui3dDeviceInputProEvent(syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition);

public interface syvelinIGui3dDeviceInputProController : syvelinIGui3dBaseController
{
    syvelinGui3dDeviceInputProController.EMode eMode { get; set; }

    double doubleClickTime { get; set; }


    syvelinGui3dDeviceInputProEvent onMouseUpCallback { get; set; }

    syvelinGui3dDeviceInputProEvent onMouseDownCallback { get; set; }

    syvelinGui3dDeviceInputProEvent onMouseLeftClickCallback { get; set; }

    syvelinGui3dDeviceInputProEvent onMouseRightClickCallback { get; set; }

    syvelinGui3dDeviceInputProEvent onMouseMoveCallback { get; set; }

    syvelinGui3dDeviceInputProEvent onMouseDragCallback { get; set; }

    syvelinGui3dDeviceInputProEvent onMouseScrollCallback { get; set; }
}
