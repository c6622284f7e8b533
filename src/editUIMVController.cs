using UnityEngine;
using syvelin.Eden;
using syvelin.Unity.Gui;

/// <summary>
/// Controller of the "EditUI" edit mode: opens the edit options (name, icons, remove) of a node of the plant.
/// </summary>
public class editUIMVController
{
	//----------------------------------------------------------
	// Members
	//----------------------------------------------------------
	private SceneGraph.Base							_node;
	private syvelinIGui3dBaseController				_nodeGfx;
	private syvelinIGui3dEveEditUIProController		_editUIGfx;

	private editorUIMVControllerActionEvent			_onRemoveClicked;

	//----------------------------------------------------------
	// Constructors
	//----------------------------------------------------------
	public editUIMVController(SceneGraph.Base node, syvelinIGui3dBaseController nodeGfx, bool removable)
	{
		_node		= node;
		_nodeGfx	= nodeGfx;

		_editUIGfx = msFactory.CreateEditUI();
		_editUIGfx.item.name = "_editUI_" + _node.name;
		_editUIGfx.item.transform.localPosition = new Vector3(_editUIGfx.item.transform.localPosition.x, _editUIGfx.item.transform.localPosition.y, -1f);

		_editUIGfx.item.onScreenChangedCallback += delegate(float w, float h)
		{
			_editUIGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
			_editUIGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			_editUIGfx.item.transform.localPosition = new Vector3(_editUIGfx.item.transform.localPosition.x, _editUIGfx.item.transform.localPosition.y, -1f);
		};

		_editUIGfx.disableRemoveButton = !removable;
		_editUIGfx.SetText(_node.name);
		_editUIGfx.SetIcons(_node.icons);

		_editUIGfx.onTextChange		= new syvelinGui3dEveEditUITextProEvent(onTextChange);
		_editUIGfx.onChangeIcon		= new syvelinGui3dEveEditUIIconProEvent(onChangeIcon);
		_editUIGfx.onDeleteClicked	= new syvelinGui3dEveEditUIActionProEvent(onDeleteClicked);

		_editUIGfx.Update();
	}

	//----------------------------------------------------------
	// Properties
	//----------------------------------------------------------
	public editorUIMVControllerActionEvent onRemoveClicked
	{
		get { return _onRemoveClicked; }
		set { _onRemoveClicked = value; }
	}

	//----------------------------------------------------------
	// EVENTS
	//----------------------------------------------------------
	private void onTextChange(syvelinIGui3dEveEditUIProController sender, string text)
	{
		_node.name = text;

		_nodeGfx.text.text = text;
		_nodeGfx.text.Update();
		_nodeGfx.Update();
	}

	private void onChangeIcon(syvelinIGui3dEveEditUIProController sender, SceneGraph.Icon icon, int iconID)
	{
		// the viewer gives only the picture: the icon keeps its name and colour
		icon.name	= _node.icons[iconID].name;
		icon.color	= _node.icons[iconID].color;

		_node.icons[iconID] = icon;
	}

	private void onDeleteClicked(syvelinIGui3dEveEditUIProController sender)
	{
		GameObject.Destroy(_editUIGfx.item.gameObject);

		if (_onRemoveClicked != null)
			_onRemoveClicked(this);
	}
}
