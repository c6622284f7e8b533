/*
 * Hosts a 3D GUI list. Awake sets up the list's base item, a child _driver object whose selection
 * events are forwarded to this object, and a cursor button under the driver. It then hands these
 * to the list controller and then to the pro controller, in that order. Frame updates, screen
 * changes, press events and drag events are relayed to the list controller. Layer and transparency
 * changes are pushed to the cursor and to every child the controller reports.
 */
using UnityEngine;

public class syvelinGui3dList : MonoBehaviour
{ 	
	public syvelinIGui3dItem syvelinIGui3dItem
	{
		get
		{
			return _gui3d;
		}
	}
	public syvelinIGui3dListController syvelinIGui3dListController
	{
		get
		{
			return _controller;
		}
	}
	public syvelinIGui3dListProController syvelinController
	{
		get
		{
			return _controllerPro;
		}
	}
	void Awake()
	{
		useGUILayout = false;
		// _controller is created by its field initialiser, so it is already available to pass here
		// as the item's controller.
		_gui3d.Init(gameObject, GetComponent<BoxCollider>(), _controller, 0);
		_gui3d.onScreenChangedCallback				+= syvelin_OnScreenChanged;
		_gui3d.onLayerChangedCallback				+= syvelin_OnLayerChanged;
		_gui3d.onSizeChangedCallback				+= syvelin_OnSizeChanged;
		_gui3d.onTransparencyCallback				+= syvelin_onTransparencyChanged;
		_gui3d.selectionCallbacks.onFocusCallback	+= syvelin_OnFocus;
		_gui3d.selectionCallbacks.onDownCallback	+= syvelin_OnDown;
		_gui3d.selectionCallbacks.onUpCallback		+= syvelin_OnUp;
		_gui3d.selectionCallbacks.onDragStartCallback	+= syvelin_OnDragStart;
		_gui3d.selectionCallbacks.onDragCallback	+= syvelin_OnDrag;
		_gui3d.selectionCallbacks.onDragEndCallback	+= syvelin_OnDragEnd;
		_gui3d.selectionCallbacks.onClickedCallback	+= syvelin_OnClicked;
		_gui3d.selectionCallbacks.onLostClickCallback+= syvelin_OnLostClick;
		_gui3d.selectionCallbacks.onLostFocusCallback+= syvelin_OnLostFocus;
		_driver = new GameObject("_driver");
		_driver.layer		= _gui3d.layer;
		_driver.transform.parent	= transform;
		// With parentNotify set, selection data reported by the driver reaches
		// syvelin_OnChildrenNotify and is parsed against this list's GameObject.
		syvelinSelectable myselectable	= _driver.AddComponent<syvelinSelectable>() as syvelinSelectable;
		myselectable.parentNotify	= true;
		myselectable.onChildrenNotify						+= syvelin_OnChildrenNotify;
		_cursor = syvelin.Unity.Gui.System.CreateButton();
		_cursor.item.name				= "_cursor";
		_cursor.label					= string.Empty;
		_cursor.onGfxStateCallback		= delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};
		// The cursor is parented to the driver, so moving the driver during a drag moves the
		// cursor with it.
		_cursor.item.transform.parent	= _driver.transform;
		syvelinIGui3dItem oitem	= _cursor.item;
		oitem.layer						= _gui3d.layer;
		oitem.mesh.color				= syvelin.Unity.Gui.System.skin.selectionColor;
		oitem.mesh.texture				= syvelin.Unity.Gui.System.skin.listCursorTexture;
		// The list controller is initialised before the pro controller's onAwake, which receives
		// the prepared controller.
		_controller.Init(_gui3d, _driver, _cursor.item);
		_controllerPro.onAwake(this, _gui3d, _controller);
	}
	void LateUpdate()
	{
		_controller.LateUpdate();
	}
	void Update()
	{
		_controller.Update();
	}
	void OnDestroy()
	{
		_gui3d.Term();
		_controller.Term();
		_controllerPro.onDestroy();
	}
	void OnEnable()
	{
		// Re-sends the current screen size each time the component is enabled, so the controller
		// lays out against the present screen.
		_controller.onScreenChanged(syvelin.Unity.syvelinSystem.width, syvelin.Unity.syvelinSystem.height);
	}
	#region callbacks
	void syvelin_OnChildrenNotify(syvelinSelectionManager.SelectionData oData)
	{
		_gui3d.selectionCallbacks.Parse(oData, gameObject);
	}
	void syvelin_OnScreenChanged(float w, float h)
	{
		_controller.onScreenChanged(w, h);
	}
	void syvelin_OnLayerChanged(GameObject oObj, int previousLayer)
	{
		GameObject	mydriver	= _driver;
		int			layer		= oObj.layer;
		_controller.text.gameObject.layer	= layer;
		// The driver, the cursor, the caption and each child item all move to the host's new
		// layer.
		mydriver.layer				= _cursor.item.layer	= layer;
		foreach ( syvelinIGui3dBaseController item in _controller.children )
		{
			item.item.layer	= oObj.layer;
		}
	}
	void syvelin_OnSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
	}
	/// <summary>
	/// Applies only to the cursor and the children; the caption text is not changed here.
	/// </summary>
	void syvelin_onTransparencyChanged(float transparency)
	{
		_cursor.item.transparency = transparency;
		foreach ( syvelinIGui3dBaseController item in _controller.children )
		{
			item.item.transparency = transparency;
		}
	}
	void syvelin_OnFocus(syvelinSelectionManager.SelectionData oData)
	{	
	}
	void syvelin_OnLostFocus(syvelinSelectionManager.SelectionData oData)
	{
	}
	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
	}
	void syvelin_OnLostClick(syvelinSelectionManager.SelectionData oData)
	{
	}
	void syvelin_OnDown(syvelinSelectionManager.SelectionData oData)
	{
		_controller.onDown();
	}
	void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
	{
		_controller.onUp();
	}
	void syvelin_OnDragStart(syvelinSelectionManager.SelectionData oData)
	{
		_controller.draggable.ParseBegin(oData, _driver.transform);
		_controller.onDragStart();
	}
	/// <summary>
	/// The draggable parses the pointer relative to the driver, then the driver jumps to the
	/// computed position before the controller reacts.
	/// </summary>
	void syvelin_OnDrag(syvelinSelectionManager.SelectionData oData)
	{
		_controller.draggable.ParseDrag(oData, _driver.transform);
		_driver.transform.position = _controller.draggable.position;
		_controller.onDrag();
	}
	void syvelin_OnDragEnd(syvelinSelectionManager.SelectionData oData)
	{
		_controller.draggable.ParseEnd(oData, _driver.transform);
		_controller.onDragEnd();
	}
	#endregion
	syvelinGui3dItem						_gui3d			= new syvelinGui3dItem();
	syvelinGui3dListController				_controller		= new syvelinGui3dListController();
	syvelinGui3dListProController			_controllerPro	= new syvelinGui3dListProController();
	syvelinIGui3dButtonProController	_cursor;
	GameObject							_driver;
}
