/*
 * Binds a MediaController scene node to its remote-control row and opens a popup with a remote
 * player when the row asks for it. The popup takes its icon, color and texture transform from the
 * Icon given to the constructor and its title from the node. Closing the popup or reloading the
 * scene clears it. EditUI clicks open the UI editor, whose remove action detaches the node.
 */
using System;
using syvelin.Unity;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Implements IBaseMVController; the popup references are set only while a popup is open.
/// </summary>
public class mediaControllerMVController : IBaseMVController
{
	#region Encapsulamiento

	public MediaController MediaControllerNode
	{
		get{ return _mediaControllerNode; }
	}

	public IEveClientController Eve
	{
		get{ return _eve; }
	}

	public syvelinIGui3dEveRowRemoteControlProController RemoteGfx
	{
		get{ return _remoteRowGfx; }
	}

	public syvelinIGui3dEveRemotePlayerProController RemotePopUpGfx
	{
		get{ return _remotePlayerPopUpGfx; }
	}

	public syvelinIGui3dBaseController baseGfx
	{
		get{ return _remoteRowGfx; }
	}
	
	public string referenceID {
		get{
			if (_mediaControllerNode != null)
				return _mediaControllerNode.reference;
			return "-1";
		}
	}
	
	#endregion

	public mediaControllerMVController (MediaController mediaControllerNode, IEveClientController eve, syvelinIGui3dEveRowRemoteControlProController remoteRowGfx, ResourcesManager m_resources, eve_model eve_model, Icon popUpIcon, msSceneController msSceneController = null)
	{
		_mediaControllerNode = mediaControllerNode;
		_eve = eve;
		_remoteRowGfx = remoteRowGfx;
		_m_resources = m_resources;
		_msSceneController = msSceneController;

		_popUpIcon = popUpIcon;
		_eve_model = eve_model;

		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += new msUtilityEvent(onChangeEditMode);
		
		// Registered on a static scene event, so it runs on every scene reload and destroys any
		// popup still open.
		global::msSceneController.onReloadScene += delegate {
			if (_popUpGfx != null) {
				UnityEngine.Object.Destroy (_popUpGfx.item.gameObject);
			}
		};

		// The popup and click handlers need the node, the row and a resources manager; without all
		// three only mode changes are followed.
		if (_mediaControllerNode != null && _remoteRowGfx != null &&_m_resources != null) {
			//Creacion de popup
			_remoteRowGfx.onRemoteControlPopUpClick += delegate(syvelinIGui3dEveRowRemoteControlProController senderss) 
			{
				//
				//Popup de RemoteControl...
				//
				_popUpGfx = msFactory.CreatePopUp();
				// A new popup is built on each click from the stored icon data.
				_popUpGfx.iconTexture = m_resources.GetTexture2D(_popUpIcon.srcId);	
				
				// Uses the icon's own RGBA only when its colors are enabled; otherwise the icon is
				// drawn white.
				if (_popUpIcon.enableColors)
					_popUpGfx.iconColor = new UnityEngine.Color32(_popUpIcon.color.r, _popUpIcon.color.g, _popUpIcon.color.b, _popUpIcon.color.a);
				else
					_popUpGfx.iconColor = UnityEngine.Color.white;
				
				// Both arrays are read at indexes 0 and 1, so each must hold at least two numbers.
				_popUpGfx.iconTextureOffset = new UnityEngine.Vector2(_popUpIcon.textureTransform.offset[0], _popUpIcon.textureTransform.offset[1]);
				_popUpGfx.iconTextureSize = new UnityEngine.Vector2(_popUpIcon.textureTransform.size[0], _popUpIcon.textureTransform.size[1]);
				_popUpGfx.title = _mediaControllerNode.name;
				
				//
				//Rutina para crear el conjunto de componentes (Pages) del MediaController Row Component
				//
				_remotePlayerPopUpGfx = msFactory.CreateRemotePlayer(_mediaControllerNode.name + "_controller");

				// The player is one row height shorter than the popup and moved down by that
				// height, leaving room at the top, and sits 0.001 in front on z.
				_remotePlayerPopUpGfx.item.size = new UnityEngine.Vector3(_popUpGfx.item.size.x , _popUpGfx.item.size.y - msUtility.CalculateHeightRow(0.0f));
				_remotePlayerPopUpGfx.item.transform.localPosition = new UnityEngine.Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0.0f), _popUpGfx.item.transform.localPosition.z - 0.001f);

				_popUpGfx.list.AddItem(_remotePlayerPopUpGfx);
				
				// The popup is shown on the popup layer and closed through onClosePopUp, which
				// hides that layer.
				syvelin.Unity.Gui.System.ShowLayerPopUp(_popUpGfx);
				
				//Evento cerrar popup
				_popUpGfx.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController s) 
				{
					// Clearing both references marks the popup as closed for RemotePopUpGfx and
					// for the reload handler.
					syvelin.Unity.Gui.System.HideLayerPopUp();
					
					_remotePlayerPopUpGfx = null;
					_popUpGfx = null;
				};
			};			

			//MV - VC
			_remoteRowGfx.onClickComponentCallback += onBuildOptions;			
		}
	}
	
	/// <summary>
	/// Removes the mode subscription and clears references; the reload handler registered in the
	/// constructor stays registered.
	/// </summary>
	public void Destroy()
	{
		msUtility.onChangeEditMode -= new msUtilityEvent(onChangeEditMode);

		_eve = null;
		_remoteRowGfx = null;
		_mediaControllerNode = null;
		_popUpGfx = null;
	}

	public void UpdatePresentation()
	{
		if (_remoteRowGfx != null) {
			_remoteRowGfx.Update ();
		}
	}

	bool bkgColorA = true;

	/// <summary>
	/// Timer and EditUI put the row in timer mode, and Info, Normal and Recording take it out.
	/// </summary>
	void onChangeEditMode(EEditMode mode)
	{		
		switch (mode) 
		{
		case EEditMode.Info:
			if (_remoteRowGfx != null)
				_remoteRowGfx.isTimerMode = false;
			break;
		case EEditMode.Normal:
			if (_remoteRowGfx != null)
				_remoteRowGfx.isTimerMode = false;
			break;
		case EEditMode.Recording:
			if (_remoteRowGfx != null)
				_remoteRowGfx.isTimerMode = false;
			break;
		case EEditMode.Timer:
			if (_remoteRowGfx != null)
				_remoteRowGfx.isTimerMode = true;
			break;
		case EEditMode.EditUI: 
			if (_remoteRowGfx != null)
				_remoteRowGfx.isTimerMode = true;
			break;
		}
	}
	
	void onBuildOptions()
	{
		switch (msUtility.editMode) 
		{
		case EEditMode.Timer:
			break;
		case EEditMode.EditUI: 
			// Opens the UI editor with true as its third argument; removing the node refreshes the
			// scene only when a scene controller was given.
			var editUIMVCont = new editUIMVController (_mediaControllerNode, _remoteRowGfx, true);
			editUIMVCont.onRemoveClicked = delegate(editUIMVController sender) {
				// Eliminar nodo y actualizar escena.
				_mediaControllerNode.parent.RemoveChild (_mediaControllerNode);
				if (_msSceneController != null)
					_msSceneController.RefreshCurrentNode();
			};
			break;
		}
	}

	private MediaController _mediaControllerNode;
	private IEveClientController _eve;
	private syvelinIGui3dEveRowRemoteControlProController _remoteRowGfx;
	private syvelinIGui3dEveRemotePlayerProController _remotePlayerPopUpGfx;
	/// <summary>
	/// Non-null from a popup click until the popup is closed or Destroy runs.
	/// </summary>
	private syvelinIGui3dEvePopUpProController _popUpGfx;
	private eve_model _eve_model;
	private Base _baseNode;	
	private ResourcesManager _m_resources;

	private msSceneController _msSceneController;

	private syvelin.Eden.SceneGraph.Icon _popUpIcon;
}
