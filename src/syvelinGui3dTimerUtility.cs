/*
 * Holds a title bar: a MonoBehaviour wrapper forwards Unity's Awake and OnDestroy to a controller,
 * which builds a bold centred label and two square side buttons. The buttons start inactive and
 * blank, and the owning panel turns them on and gives them icons. Layout is recomputed whenever
 * the screen or the bar's size changes.
 */
using UnityEngine;
using syvelin.Unity.Gui;
using syvelinGui = syvelin.Unity.Gui.System;

public class syvelinGui3dTitleBarPro : MonoBehaviour {
	private syvelinGui3dTitleBarProController		_controller = new syvelinGui3dTitleBarProController();
	
	public syvelinIGui3dTitleBarProController syvelinController {
		get { return _controller; }
	}
	
	/// <summary>
	/// Turns off Unity's OnGUI layout pass for this component and then builds the controller's
	/// child objects.
	/// </summary>
	void Awake(){ useGUILayout = false;
		_controller.onAwake(this);
	}
	
	void OnDestroy() {
		_controller.onDestroy();
	}
}

public class syvelinGui3dTitleBarProController : syvelinIGui3dTitleBarProController{
	
	private MonoBehaviour			_behaviour;
	private syvelinGui3dItem		 	_baseItem;
	private syvelinGui3dMeshText	 	_textItem;
	private syvelinIGui3dButtonProController	_btnLeft;
	private syvelinIGui3dButtonProController	_btnRight;
		
	public syvelinIGui3dItem		item	{ get { return _baseItem; } }
	public syvelinIGui3dMeshText	text	{ get { return _textItem; } }
	public float				zHeight	{ get { return 0.0f; } }
	/// <summary>
	/// The text mesh is rebuilt only when the label actually changes, so setting the same string
	/// again costs nothing.
	/// </summary>
	public string label { 
		set { if(_textItem.text != value)
			{
				_textItem.text = value; _textItem.Update();
			}
		}
		get { return _textItem.text; }
	}
	
	public syvelinIGui3dButtonProController	buttonLeft { get { return _btnLeft; } }
	public syvelinIGui3dButtonProController	buttonRight { get { return _btnRight; } }
	
	public void	Update() {
		update_presentation();
	}
	
	public void onAwake(MonoBehaviour behaviour){

		_behaviour = behaviour;
		GameObject oGameObject = _behaviour.gameObject;
		
		_baseItem				= new syvelinGui3dItem();
		_baseItem.Init(oGameObject, oGameObject.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback		+= onScreenChanged;
		_baseItem.onLayerChangedCallback		+= onLayerChanged;
		_baseItem.onSizeChangedCallback			+= onSizeChanged;
		_baseItem.onTransparencyCallback		+= onTransparencyChanged;
		
		_baseItem.mesh.color = syvelinGui.skin.backgroundColor;
		_baseItem.mesh.texture = syvelinGui.skin.backgroundTexture;
		
		// Children sit 0.001 in front of the bar's base on z.
		Vector3 aZ = new Vector3(0,0,-0.001f);
	
		_textItem				= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name	= "_textItem";
		_textItem.text			= "Title";
		_textItem.fontStyle		= FontStyle.Bold;
		_textItem.anchor		= TextAnchor.MiddleCenter;
		_textItem.color			= syvelinGui.skin.textColor;
		_textItem.gameObject.transform.parent = oGameObject.transform;
		_textItem.gameObject.transform.localPosition = aZ;
		
		_btnLeft = syvelinGui.CreateButton();
		_btnLeft.item.gameObject.name = "_btnLeft";
		_btnLeft.item.gameObject.transform.parent = oGameObject.transform;
		_btnLeft.item.gameObject.transform.localPosition = aZ;
		// Both buttons stay hidden until an owner enables them.
		_btnLeft.item.isActive = false;
		_btnLeft.label = string.Empty;
		
		_btnRight = syvelinGui.CreateButton();
		_btnRight.item.gameObject.name = "_btnRight";
		_btnRight.item.gameObject.transform.parent = oGameObject.transform;
		_btnRight.item.gameObject.transform.localPosition = aZ;
		_btnRight.item.isActive = false;
		_btnRight.label = string.Empty;
	}
	
	/// <summary>
	/// Only the items created with new are terminated; the buttons from the factory are not.
	/// </summary>
	public void onDestroy(){
		_textItem.Term();
		_baseItem.Term();
	}
	
	void onScreenChanged(float w, float h){
		update_presentation();
	}
	
	void onLayerChanged(GameObject oObj, int previousLayer){
		_textItem.gameObject.layer	= _btnLeft.item.layer = _btnRight.item.layer = oObj.layer;
	}
	
	void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation();
	}
	
	void onTransparencyChanged(float transparency){
		_textItem.transparency = _btnLeft.item.transparency = _btnRight.item.transparency = transparency;
	}
	
	/// <summary>
	/// Each button is a square with the bar's height as its side. The left one is at x = 0 and the
	/// right one is at width minus that side. For example, a 3.0 by 0.3 bar puts the right button
	/// at x = 2.7.
	/// </summary>
	void update_presentation(){		

		_textItem.containerSize				= _baseItem.size;
		_textItem.Update();
		
		Vector3 oChildSize = Vector3.zero;
		Vector3 oChildPosition = Vector3.zero;
		
		oChildSize.x = oChildSize.y = _baseItem.size.y;
		_btnLeft.item.size = oChildSize;
		// Starting from the button's own local position keeps its z offset while x and y are
		// reset.
		oChildPosition = _btnLeft.item.transform.localPosition;
		oChildPosition.x = 0;
		oChildPosition.y = 0;
		_btnLeft.item.transform.localPosition = oChildPosition;
		
		_btnRight.item.size = oChildSize;
		oChildPosition.x = _baseItem.size.x - oChildSize.x;
		_btnRight.item.transform.localPosition = oChildPosition;
	}
}
