/*
 * Handles the edit-mode side of the remote control row controller: tearing down child controllers,
 * refreshing the row widget, and reacting to the global edit mode. onChangeEditMode turns the
 * row's timer mode on only for Timer and EditUI. onBuildOptions, in EditUI mode, opens an editor
 * whose remove action detaches the remote node from its parent.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

using syvelin.Eden;




public partial class remoteControlMVController : IBaseMVController
{
	#region Private Members
	
	/// <summary>
	/// Controllers created for the main bar, kept apart from mvcList so that Clean can destroy both
	/// groups.
	/// </summary>
	private System.Collections.Generic.List<IBaseMVController> mvcListMainBar = new System.Collections.Generic.List<IBaseMVController>();
	
	
	/// <summary>
	/// Calls Destroy on every controller in mvcList and then in mvcListMainBar, without emptying
	/// either list.
	/// </summary>
	private void Clean()
	{
		foreach(IBaseMVController mvc in mvcList)
		{
			mvc.Destroy();
		}
		
		foreach(IBaseMVController mvc in mvcListMainBar)
		{
			mvc.Destroy();
		}
	}
	#endregion
	
	#region Public Members
	public void UpdatePresentation()
	{
		if(_remoteRowGfx != null)
		{
			_remoteRowGfx.Update();
		}
	}
	#endregion
	
	//
	// Events
	//
	
#region Event hanlders

private void onChangeEditMode(EEditMode mode)
{
    // Info, Normal and Recording clear isTimerMode, and Timer and EditUI set it; other modes leave
    // the flag unchanged.
    switch (mode)
    {
        case EEditMode.Info :
            if (_remoteRowGfx != null)
            {
                _remoteRowGfx.isTimerMode = false ;
            }
        break;

        case EEditMode.Normal :
            if (_remoteRowGfx != null)
            {
                _remoteRowGfx.isTimerMode = false ;
            }
        break;

        case EEditMode.Recording :
            if (_remoteRowGfx != null)
            {
                _remoteRowGfx.isTimerMode = false ;
            }
        break;

        case EEditMode.Timer :
        case EEditMode.EditUI :
            if (_remoteRowGfx != null)
            {
                _remoteRowGfx.isTimerMode = true ;
            }
        break;
    }
}
#endregion
private void onBuildOptions()
{
    switch (msUtility.editMode)
    {
        case EEditMode.Timer:
            break;

        case EEditMode.EditUI:
            editUIMVController mvcDo = new editUIMVController(_remoteNode, _remoteRowGfx, true);
            // Removal detaches the node from its parent, then asks the scene controller, when one
            // was given, to refresh the current node.
            mvcDo.onRemoveClicked = delegate(editUIMVController sender)
            {
                _remoteNode.parent.RemoveChild(_remoteNode);
                if (_msSceneController != null)
                {
                    _msSceneController.RefreshCurrentNode();
                }
            };
            break;
    }
}	
}
