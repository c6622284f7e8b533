/*
 * Builds a custom button from a wrapped button controller plus a child icon button that onAwake
 * creates and parents to the button's transform. The wrapped item's screen, layer, size and
 * transparency callbacks keep the icon in step: layer and transparency go to both objects. Screen
 * or size changes rerun the layout, which gives the icon the button's size and places it 0.001
 * lower in z than the button's local z. onAwake must run before the other members are used, since
 * the callbacks and layout dereference the icon it creates.
 */
using UnityEngine;

public class syvelinGui3dEveCustomButtonProController : syvelinIGui3dEveCustomButtonProController, syvelinIGui3dBaseController
{
	private syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();

	private syvelinIGui3dButtonProController _icon;
	
	private syvelinGui3dEveCustomButtonProEvent _onClickedComponent;

	private float _zHeight;
	//=====================================================

	public syvelinGui3dEveCustomButtonProController() { }
	//=====================================================

	public syvelinIGui3dButtonProController button { get { return _baseItem; } } //Fim do Get button


	public syvelinIGui3dButtonProController icon {
		get { return _icon; }
		set { _icon = value; }
	}//Fim do get e set icon


	public syvelinGui3dEveCustomButtonProEvent onClickedComponent {
		get { return _onClickedComponent; }
		set { _onClickedComponent = value; }
	} //Fim do Get e Set onClickedComponent


	public syvelinIGui3dItem item { get { return _baseItem.item; } } //Fim do Get item


	public syvelinIGui3dMeshText text { get { return _baseItem.text; } } //Fim do Get text


	public float zHeight { get { return _zHeight; } } //Fim do Get zHeight





	public void Update() {
		update_presentation ();
	}

	
	public void onAwake(MonoBehaviour behaviour) {
		Vector3 oPos = new Vector3 (0f, 0f, 0f);
		
		// --------------------------------- //
		_baseItem.onAwake( behaviour );
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;

		_baseItem.item.transform.localPosition = oPos;
		// Moves the label 0.001 lower in z than its current local z, keeping its x and y.
		_baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z - 0.001f);
		_baseItem.text.text = "test";
		_baseItem.text.Update();

		//Icon
		_icon=syvelin.Unity.Gui.System.CreateButton();
		_icon.item.transform.parent=_baseItem.item.transform;
		_icon.item.mesh.texture=null;
		// The icon starts fully transparent with no texture and does not react to input.
		_icon.item.mesh.color=new Color32(0,0,0,0);
		_icon.item.name="_icon";
		_icon.text.text=string.Empty;
		_icon.text.Update();
		_icon.item.isInteractive = false;
		// A handler that does nothing for the icon's graphic state changes.
		_icon.onGfxStateCallback+=(sender,eState)=> {};

		
		_zHeight = oPos.z;
	} //Fim do onAwake()




	public void onDestroy() {
		_baseItem.onDestroy ();
	} //Fim do onDestroy()




	private void onScreenChanged(float w, float h) {
		update_presentation ();
	} //Fim do onScreenChanged()




	/// <summary>
	/// The button and the icon both take the layer of the object that reported the change.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer) {
		int layer = oObj.layer;
		_baseItem.item.layer = layer;
		_icon.item.layer = layer;
	} //Fim do onLayerChanged()




	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation ();
	} //Fim do onSizeChanged()




	
	private void onTransparencyChanged(float transparency) {
		_baseItem.item.transparency = transparency;
		_icon.item.transparency = transparency;
	} //Fim do onTransparencyChanged()

	
	/// <summary>
	/// The icon is a child of the button's transform, so its local z is offset from the button's
	/// own local z. With the button at local z 0 from onAwake, the icon ends at -0.001.
	/// </summary>
	private void update_presentation() {
		_icon.item.size=_baseItem.item.size;
		
		_icon.item.transform.localPosition = new Vector3(0f,0f,_baseItem.item.transform.localPosition.z-0.001f);

	} //Fim do update_presentation()
}
