/*
 * Binds a Web scene node to its browser row. The row's open action launches the node's URL, and a
 * click on the row opens the edit-UI controller when the global edit mode is EditUI. The
 * constructor subscribes to the edit-mode event, and Destroy removes that subscription before
 * dropping its references.
 */
using UnityEngine;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;

public class webMVController : IBaseMVController
{
	// Properti Node da VIEW
	private Web _webNode;
	private IEveClientController _eve;
	
	private syvelinIGui3dEveRowBrowserProController _webGfx;
	private syvelinIGui3dEveWebPageProController _backGfx;
	
	// Properti di Mediator
	private msSceneController _msSceneController;
	private WebPageManager _webPageManager;
	
	public webMVController( Web webNode, IEveClientController eve, syvelinIGui3dEveRowBrowserProController webGfx, WebPageManager webManager, msSceneController msSceneController=null)
	{
		_webNode = webNode;
		_eve = eve;
		_webGfx = webGfx;
		_webPageManager = webManager;
		_msSceneController = msSceneController;
		
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += onChangeEditMode;
		
		if (_webNode != null && _webGfx != null)
		{				
			_webGfx.onOpenBrowserCallback += delegate(syvelinIGui3dEveRowBrowserProController sender)
			{
				// The URL is opened only on non-handheld devices and only when it is not empty.
				if( SystemInfo.deviceType != DeviceType.Handheld )
				{
					if (_webNode.url != string.Empty)
						Application.OpenURL(_webNode.url);
				}
			};
			
			_webGfx.onClickComponentCallback += onBuildOptions;
			
		}
	}
	
	public Web WebNode
	{
		get { return _webNode; }
	}
	
	public IEveClientController Eve
	{
		get { return _eve; }
	}
	
	public syvelinIGui3dEveRowBrowserProController WebGfx
	{
		get { return _webGfx;}
	}
	
	public syvelinIGui3dBaseController baseGfx
	{
		get { return _webGfx; }
	}
	
	/// <summary>
	/// Returns "-1" when no node is set, including after Destroy.
	/// </summary>
	public string referenceID
	{
		get
		{
			// Property della view interface
			if (_webNode != null) 
				return _webNode.reference;
			else
				return "-1";
		}
	}

	public void Destroy()
	{
		msUtility.onChangeEditMode -= onChangeEditMode;
		_eve = null;
		_webNode = null;
		_webGfx = null;
	}
	
	/// <summary>
	/// Updates the row and, when it is set, the back page.
	/// </summary>
	public void UpdatePresentation()
	{
		if (_webGfx != null)
			_webGfx.Update();
			
		if (_backGfx != null)
			_backGfx.Update();
	}

	/// <summary>
	/// Timer and EditUI put the row into timer mode; Info, Normal and Recording take it out.
	/// </summary>
	private void onChangeEditMode(EEditMode mode)
	{
		switch (mode)
		{
			case EEditMode.Info:
				if (_webGfx != null) _webGfx.isTimerMode = false;
				break;
			case EEditMode.Normal:
				if (_webGfx != null) _webGfx.isTimerMode = false;
				break;
			case EEditMode.Recording:
				if (_webGfx != null) _webGfx.isTimerMode = false;
				break;
			case EEditMode.Timer:
			case EEditMode.EditUI:
				if (_webGfx != null) _webGfx.isTimerMode = true;
				break;
		}
	}
	
	private void onBuildOptions()
	{
		// Aggiunta di supporto Editor
		switch (msUtility.editMode)
		{
			case EEditMode.Timer:

				break;
			case EEditMode.EditUI:
				editUIMVController _editUIMVController = new editUIMVController(_webNode, _webGfx, true);
				// Remove deletes the node from its parent and refreshes the current node when a
				// scene controller was given.
				_editUIMVController.onRemoveClicked = delegate(editUIMVController sender) { _webNode.parent.RemoveChild(_webNode);  if (_msSceneController!=null) _msSceneController.RefreshCurrentNode();};
				
				break;
		}
	}
}
