/*
 * Declares three editor controller components, each exposing its editor interface through a
 * virtual settable property. It also declares the delegate types for login, message box,
 * animation, beacon, gesture, selection, sizing, slider, text editing, video stream, editor UI,
 * button and screen events.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ArabicSupport;

using syvelin.Unity;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;



/// <summary>
/// syvelin gui3d text editor controller.
/// </summary>
public class syvelinGui3dTextEditorController : syvelinUiItemController {
    /// <summary>
    /// Virtual, so a subclass can override the property with its own get and set logic.
    /// </summary>
    public virtual syvelinIGui3dTextEditorController iGui3dController {
        get;
        set;
    }
}
/// <summary>
/// syvelin gui3d model editor controller.
/// </summary>
public class syvelinGui3dModelEditorController : syvelinItemController {
    /// <summary>
    /// This editor derives from syvelinItemController, while the text and mode editors derive from
    /// syvelinUiItemController.
    /// </summary>
    public virtual syvelinIGui3dModelEditorController iGui3dController {
        get;
        set;
    }
}
/// <summary>
/// syvelin gui3d mode editor controller.
/// </summary>
public class syvelinGui3dModeEditorController : syvelinUiItemController {
    public virtual syvelinIGui3dModeEditorController iGui3dController {
        get;
        set;
    }
}

/// <summary>
/// Create and delete pass the same login fields: name, host, user and password.
/// </summary>
public delegate void syvelinLoginOnCreateLoginCallback(syvelinIGui3dLoginController oLogin, string name, string host, string user, string password);
public delegate void syvelinLoginOnDeleteLoginCallback(syvelinIGui3dLoginController oLogin, string name, string host, string user, string password);
public delegate void syvelinLoginOnLostFocus(syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnNextCallback(syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnOkCallback(syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnPrevCallback(syvelinIGui3dLoginController oLogin);
/// <summary>
/// The pressed button is a byte id, so ids range from 0 to 255.
/// </summary>
public delegate void syvelinMessageBoxOnButtonCallback(byte id);
public delegate void syvelinModalRegionFocusCallback();
public delegate void syvelinOnAnimationClipCallback(syvelinIAnimationClip sender, float easeDelta);
/// <summary>
/// Start, update and end callbacks share one shape, each given the animator that raised it.
/// </summary>
public delegate void syvelinOnAnimatorEnd(syvelinIAnimatorBase sender);
public delegate void syvelinOnAnimatorStart(syvelinIAnimatorBase sender);
public delegate void syvelinOnAnimatorUpdate(syvelinIAnimatorBase sender);
/// <summary>
/// A single beacon arrives as UnityEngine.Object, while a range change passes the whole list.
/// </summary>
public delegate void syvelinOnBeaconArrivedCallback(syvelinIIBeaconReceiverController sender, UnityEngine.Object beacon);
public delegate void syvelinOnBeaconOutOfRangeCallback(syvelinIIBeaconReceiverController sender, UnityEngine.Object beacon);
public delegate void syvelinOnBeaconRangeChangedCallback(syvelinIIBeaconReceiverController sender, List<UnityEngine.Object> beacons);
public delegate void syvelinOnBeaconScanStartCallback(syvelinIIBeaconReceiverController sender);
public delegate void syvelinOnBeaconScanStopCallback(syvelinIIBeaconReceiverController sender);
/// <summary>
/// Handlers get the sending component and an EGesture value nested in syvelinGestureCallbacks.
/// </summary>
public delegate void syvelinOnGestureCallback(syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture);
public delegate void syvelinOnInteractiveCallback(bool bInteractive);
/// <summary>
/// Only the previous layer is passed along with the object.
/// </summary>
public delegate void syvelinOnLayerChangedCallback(GameObject oObj, int previousLayer);
public delegate void syvelinOnObjectCallback(syvelinIGui3dItem oObj);
public delegate void syvelinOnScreenChangedCallback(float w, float h);
public delegate void syvelinOnSelectionChangeCallback(syvelinIGui3dItem selected, syvelinIGui3dItem lost);
public delegate void syvelinOnSelectionManageCallBack(syvelinSelectionManager.SelectionData oData);
public delegate void syvelinOnSelectionManageHitCallBack(RaycastHit hit);
public delegate void syvelinOnShowCallback(bool bShow);
/// <summary>
/// Both sizes are passed, so a handler can derive the change: a new size of (2,1,1) against a
/// previous size of (1,1,1) is one unit wider in x.
/// </summary>
public delegate void syvelinOnSizeChangedCallback(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize);
public delegate void syvelinOnTransparencyCallback(float transparency);
/// <summary>
/// The only delegate here that returns a value, a string built from the slider value.
/// </summary>
public delegate string syvelinSliderFormatInfoCallback(float value);
public delegate void syvelinSliderOnChangedCallback(float newValue);
/// <summary>
/// Begin, cancel, change and end each pass only the text controller, not the text itself.
/// </summary>
public delegate void syvelinTextOnEditBeginCallback(syvelinIGui3dTextController oText);
public delegate void syvelinTextOnEditCancelCallback(syvelinIGui3dTextController oText);
public delegate void syvelinTextOnEditChangeCallback(syvelinIGui3dTextController oText);
public delegate void syvelinTextOnEditEndCallback(syvelinIGui3dTextController oText);
public delegate void syvelinTunerWeekOnModeChangeCallback(int status);
public delegate void syvelinVideoStreamOnFirstFrameCallback(syvelinIGui3dVideoStreamController sender, float progress);
public delegate void syvelinVideoStreamOnStartCallback(syvelinIGui3dVideoStreamController sender);
public delegate void editorUIMVControllerActionEvent(editUIMVController sender);
/// <summary>
/// Icon changes pass the full new array rather than single edits.
/// </summary>
public delegate void editorUIMVControllerIconEvent(editUIMVController sender, syvelin.Eden.SceneGraph.Icon[] newIcons);
public delegate void editorUIMVControllerTextEvent(editUIMVController sender, string text);
public delegate void mSceneControllerEvent();
/// <summary>
/// Defaults apply when invoking through this delegate: isGoToCallback false, usePassword true, and
/// -1 for both positions.
/// </summary>
public delegate void msButtonProEvent(syvelin.Eden.SceneGraph.Base node, bool isUserClick, bool isGoToCallback = false, bool usePassword = true, int pos_x = -1, int pos_y = -1);
public delegate void msScreenAppHeigthChange(float newHeight);
public delegate void webPageManager();
