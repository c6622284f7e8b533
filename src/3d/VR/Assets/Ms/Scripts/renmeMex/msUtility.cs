/*
 * Shows and hides the edit controllers kept in GlobalParameters by EEditMode, and for binding edit
 * also opens a background panel behind the mode editor. OpenBackground registers the editor
 * parent's size under the key Menu_modelo and opens that background from the camera pivot's
 * current position toward a point built from the sweet spot. CloseBackground closes it, and when
 * the pivot object is sweetSpotTransform it hides the editor's parent only once the camera tween
 * stops. Each tween callback unsubscribes itself when it fires.
 */
using UnityEngine;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using static syvelin.Eden.TcpClientEve;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// LAYOUT_EDIT has no branch in Show or Hide, so both leave everything unchanged for it.
/// </summary>
public enum EEditMode
{
	LAYOUT_EDIT,
	MODEL_EDIT,
	TEXT_EDIT,
	BINDING_EDIT
}
	
	

/// <summary>
/// ms object icon.
/// </summary>
public class msUtility
{
    public static void Show(EEditMode mode)
    {
        if (mode == EEditMode.BINDING_EDIT)
        {
            OpenBackground();
            // Removing before adding keeps a single CloseBackground subscription however often
            // Show runs.
            GlobalParameters.instance.iGui3dControllerModeEdit.RemoveListenerOnBack(CloseBackground);
            GlobalParameters.instance.iGui3dControllerModeEdit.AddListenerOnBack(CloseBackground);

            GlobalParameters.instance.iGui3dControllerModeEdit.parent.visible = true;
            GlobalParameters.instance.iGui3dControllerModeEdit.visible = true;
            GlobalParameters.instance.iGui3dControllerModeEdit.parent.LookAt(GlobalParameters.instance.iGui3dControllerModeEdit);
        }
        else if (mode == EEditMode.TEXT_EDIT)
        {
            GlobalParameters.instance.iGui3dControllerTextEdit.visible = true;
        }
        else if (mode == EEditMode.MODEL_EDIT)
        {
            GlobalParameters.instance.iGui3dControllerModelEdit.visible = true;
        }
    }

    public static void Hide(EEditMode mode)
    {
        if (mode == EEditMode.BINDING_EDIT)
        {
            // Only the controller is hidden; the parent and background opened by Show are left to
            // CloseBackground.
            GlobalParameters.instance.iGui3dControllerModeEdit.visible = false;
        }
        else if (mode == EEditMode.TEXT_EDIT)
        {
            GlobalParameters.instance.iGui3dControllerTextEdit.visible = false;
        }
        else if (mode == EEditMode.MODEL_EDIT)
        {
            GlobalParameters.instance.iGui3dControllerModelEdit.visible = false;
        }
    }
	
	/// <summary>
	/// Opens the background.
	/// </summary>
	public static void OpenBackground()
	{
		// reset time touch
		Input3d.instance.OnPointerClick();
		
		GlobalParameters.instance.iGui3dControllerModeEdit.parent.visible = true;  

        var camPivot = GlobalParameters.instance.gui3dCamera.zoomCenter;
        GameObject m_cameraPivotGameObject = camPivot.cameraPivotController.gameObject;
        var lastPositionCameraPivot = m_cameraPivotGameObject.transform.position;
		
        var camPivotController = GlobalParameters.instance.cameraPivotController;
        // When the next tween starts, the handler removes itself and calls OpenBackground again,
        // which subscribes anew; CloseBackground removes it.
        camPivotController.onStartedTween += OnStartedTweenCallback;
		
		
		
		var parentSize = GlobalParameters.instance.iGui3dControllerModeEdit.parent.size;
		
		msSyvelinUtility.backgroundMap.Add("Menu_modelo", parentSize);
		
		var sweetSpotPos = GlobalParameters.instance.gui3dCamera.zoomCenter.cameraPivotController.GetSweetSpotPosition();
		var pivotPosition = new Vector3(sweetSpotPos.x, sweetSpotPos.y, GlobalParameters.instance.iGui3dControllerModeEdit.parent.anchorZ);
		
		// Lowers z by half the parent's depth: anchorZ 2 with size.z 0.5 gives z 1.75.
		pivotPosition.z -= parentSize.z * 0.5f;


		msSyvelinUtility.OpenBackgroundMap("Menu_modelo", lastPositionCameraPivot, pivotPosition);
	}
	/// <summary>
	/// Closes the background.
	/// </summary>
	public static void CloseBackground()
	{
		// reset time touch
		Input3d.instance.OnPointerClick();
		
		var camPivot = GlobalParameters.instance.gui3dCamera.zoomCenter;
        GameObject m_cameraPivotGameObject = camPivot.cameraPivotController.gameObject;
		
		// Any other pivot name leaves the editor parent's visibility unchanged here.
		if (m_cameraPivotGameObject.name == "sweetSpotTransform")
		{
			var camPivotController = GlobalParameters.instance.cameraPivotController;
            camPivotController.onStopedTween += OnStopedTweenCallback;
		}
		
		// Unsubscribed so a later tween start does not reopen the background after this close.
		GlobalParameters.instance.cameraPivotController.onStartedTween -= OnStartedTweenCallback;
		msSyvelinUtility.CloseBackgroundMap("Menu_modelo", true);
	}
	
	static void OnStartedTweenCallback(IGui3dCameraController sender)
	{
        sender.onStartedTween -= OnStartedTweenCallback;
		OpenBackground();
	}
	
	static void OnStopedTweenCallback(IGui3dCameraController sender)
	{
        sender.onStopedTween -= OnStopedTweenCallback;
        GlobalParameters.instance.iGui3dControllerModeEdit.parent.visible = false;
	}
}
