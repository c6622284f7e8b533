/*
 * Binds a MainBar scene node to its icon control and reacts only to edit modes and clicks. The
 * constructor applies the current mode and subscribes to mode changes. A click in EditUI mode
 * opens the UI editor for the node, with an option that depends on the scene's state. Destroy
 * drops the mode subscription and the references.
 */
using syvelin.Unity;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Implements IBaseMVController for the main bar; no model callbacks are subscribed here.
/// </summary>
public class mainBarMVController : IBaseMVController
{
	#region Encapsulamiento

	public MainBar MainBarNode
	{
		get{ return _mainBarNode; }
	}

	public IEveClientController Eve
	{
		get{ return _eve; }
	}

	public syvelinIGui3dEveIconProController MainBarGfx
	{
		get{ return _mainBarGfx; }
	}

	public syvelinIGui3dBaseController baseGfx
	{
		get{ return _mainBarGfx; }
	}
	
	public string referenceID {
		get{
			if (_mainBarNode != null)
				return _mainBarNode.reference;
			return "-1";
		}
	}
	
	#endregion

	public mainBarMVController (MainBar mainBarNode, IEveClientController eve, syvelinIGui3dEveIconProController mainBarGfx, msSceneController msSceneController = null)
	{
		_mainBarNode = mainBarNode;
		_eve = eve;
		_mainBarGfx = mainBarGfx;
		_msSceneController = msSceneController;

		// Applied before subscribing so the icon matches the mode that is already active.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += new msUtilityEvent(onChangeEditMode);

		// The click handler is only wired when both the node and the icon exist.
		if (_mainBarNode != null && _mainBarGfx != null) {
			//clicked option - VC
			_mainBarGfx.onClickComponentCallback += onBuildOptions;			
		}
	}
	
	public void Destroy()
	{
		msUtility.onChangeEditMode -= new msUtilityEvent(onChangeEditMode);

		if (_mainBarNode != null)
		{
			// Clears every handler on the node's value callback, not only handlers from this
			// controller.
			_mainBarNode.onValueChangeCallback = null;
		}

		_eve = null;
		_mainBarNode = null;
		_mainBarGfx = null;
	}

	public void UpdatePresentation()
	{
		if (_mainBarGfx != null) {
			_mainBarGfx.Update ();
		}
	}


	/// <summary>
	/// EditUI is the only mode that makes the icon editable; Timer mode sets timer mode without
	/// editing.
	/// </summary>
	void onChangeEditMode(EEditMode mode)
	{		
		switch (mode) 
		{
		case EEditMode.Info:
			if (_mainBarGfx != null)
			{
				_mainBarGfx.isTimerMode = false;
				_mainBarGfx.isEditable = false;
			}
			break;
		case EEditMode.Normal:
			if (_mainBarGfx != null)
			{
				_mainBarGfx.isTimerMode = false;
				_mainBarGfx.isEditable = false;
			}
			break;
		case EEditMode.Recording:
			if (_mainBarGfx != null)
			{
				_mainBarGfx.isTimerMode = false;
				_mainBarGfx.isEditable = false;
			}
			break;
		case EEditMode.EditUI:
			if (_mainBarGfx != null)
			{
				_mainBarGfx.isTimerMode = true;
				_mainBarGfx.isEditable = true;
			}
			break;
		case EEditMode.Timer:
			if (_mainBarGfx != null)
			{
				_mainBarGfx.isTimerMode = true;
				_mainBarGfx.isEditable = false;
			}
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
			bool hasMusic = false;
			// The option is true only with a scene controller, a scene not in map style and a
			// visible main list; otherwise it stays false.
			if (_msSceneController != null)
					hasMusic = (!_mainBarNode.scene.isGuiMapStyle && !_msSceneController.MainList.isHide);
			var editUIMVCont = new editUIMVController (_mainBarNode, _mainBarGfx, hasMusic);
			editUIMVCont.onRemoveClicked = delegate(editUIMVController sender) {
				// Eliminar nodo y actualizar escena.
				if (_msSceneController != null)
				{
					// Removal needs the scene controller, so without one the remove action does
					// nothing.
					_mainBarNode.parent.RemoveChild (_mainBarNode);
					_msSceneController.RefreshCurrentNode();
				}
			};
			break;
		}
	}

	private MainBar _mainBarNode;
	private IEveClientController _eve;
	private syvelinIGui3dEveIconProController _mainBarGfx;

	private msSceneController _msSceneController;
}
