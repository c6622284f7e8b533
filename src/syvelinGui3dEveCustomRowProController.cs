/*
 * Builds an editable list row on top of a wrapped row controller, adding four child widgets
 * created in onAwake: an icon button, a text field under the icon, a toggle flag button and a
 * dropdown. Setters choose the row's mode (editable text, password, only text, dropdown, no icon,
 * visible flag). update_presentation lays the children out from the right edge of the row and
 * rescales the row label to fit beside them. Clicks and edits are reported with this controller
 * through onClickedRow, onClickedComponent, onFlagValueChange and onTextChange. onAwake must run
 * before most members here, since they dereference the child widgets it creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveCustomRowProController : syvelinIGui3dEveCustomRowProController, syvelinIGui3dBaseController
{
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

	private syvelinIGui3dButtonProController _icon;
	/// <summary>
	/// The text field is parented to the icon's transform, so it moves with the icon.
	/// </summary>
	private syvelinIGui3dTextProController oText;
	private syvelinIGui3dButtonProController _flag;
	private syvelinIGui3dDropDownProController _dropDown;

	private IconModel _iconModel;
	private float _iconScale = 1f;
	/// <summary>
	/// Checked state of the flag, kept apart from flag, which only shows or hides the flag button.
	/// </summary>
	private bool _flagValue;

	private bool _isDropDown;

	private EEditLoginRow _rowType = EEditLoginRow.Unknown;

	private bool _withoutIcon;

	private bool _isOnlyText;

	private syvelinGui3dEveCustomRowProEvent _onClickedComponent;
	private syvelinGui3dEveCustomRowFlagProEvent _onFlagValueChange;

	private syvelinGui3dEveCustomRowProEvent _onClickedRow;
	private syvelinGui3dEveCustomRowTextChangeProEvent  _onTextChange;

	private bool _isAutoSearchRow;
	private float _zHeight;
	//=====================================================

	public syvelinGui3dEveCustomRowProController() { }
	//=====================================================

	public bool isTextEditable {
		get { return oText.text.editable; }
		set { oText.text.editable = value; }
	} //Fim do Get e Set isTextEditable

	public bool isPassword {
		get { return oText.text.password; }
		set { oText.text.password = value; }
	} //Fim do Get e Set isPassword

	public bool flag {
		get { return _flag.item.isActive; }
		set { _flag.item.isActive = value; }
	} //Fim do Get e Set flag

	public bool flagValue {
		get { return _flagValue; }
	} //Fim do Get flagValue
	

	/// <summary>
	/// Either value hides the text field and clears flag visibility, password and editing, then
	/// runs the layout. After that it shows the dropdown and hides the icon when true, or the
	/// reverse when false. Setting it back to false does not show the text field or flag again.
	/// </summary>
	public bool isDropDown {
		get { return _isDropDown; }
		set {
			oText.item.isActive = false;
			
			_isDropDown = value;
			flag = false;
			isPassword = false;
			isTextEditable = false;
			update_presentation();
			
			_dropDown.item.isActive = value;
			_icon.item.isActive = !value;
		}
	} //Fim do Get e Set isDropDown


	public bool withoutIcon {
		get { return _withoutIcon; }
		set { _withoutIcon = value; }
	} //Fim do Get e Set withoutIcon

	
	public bool isOnlyText {
		get { return _isOnlyText; }
		set { _isOnlyText = value; }
	} //Fim do Get e Set isOnlyText


	/// <summary>
	/// Writes through to the wrapped row and refreshes it at once.
	/// </summary>
	public bool isArrowSubMenuVisible {
		get { return _baseItem.isArrowSubMenuVisible; }
		set {
			_baseItem.isArrowSubMenuVisible = value;
			_baseItem.Update();
		}
	} //Fim do Get e Set isArrowSubMenuVisible

	
	/// <summary>
	/// Reads and changes only the icon's interactivity; the text field and flag keep their own.
	/// </summary>
	public bool isComponentClickable {
		get { return _icon.item.isInteractive; }
		set { _icon.item.isInteractive = value; }
	} //Fim do Get e Set isComponentClickable


	public EEditLoginRow rowType {
		get { return _rowType; }
		set { _rowType = value; }
	} //Fim do Get e Set rowType


	public syvelinIGui3dDropDownProController dropDown { get { return _dropDown; } }


	public syvelinGui3dEveCustomRowProEvent onClickedComponent {
		get { return _onClickedComponent; }
		set { _onClickedComponent = value; }
	} //Fim do Get e Set onClickedComponent

	public syvelinGui3dEveCustomRowFlagProEvent onFlagValueChange {
		get { return _onFlagValueChange; }
		set { _onFlagValueChange = value; }
	} //Fim do Get e Set onFlagValueChange

	
	public syvelinGui3dEveCustomRowProEvent onClickedRow {
		get { return _onClickedRow; }
		set { _onClickedRow = value; }
	} //Fim do Get e Set onClickedRow


	public syvelinGui3dEveCustomRowTextChangeProEvent onTextChange {
		get { return _onTextChange; }
		set { _onTextChange = value; }
	} //Fim do Get e Set onTextChange
	

	public bool isAutoSearchRow {
		get { return _isAutoSearchRow; }
		set { _isAutoSearchRow = value; }
	} //Fim do Get e Set isAutoSearchRow


	public syvelinIGui3dItem item { get { return _baseItem.item; } } //Fim do Get item


	public syvelinIGui3dMeshText text { get { return _baseItem.text; } } //Fim do Get text


	public float zHeight { get { return _zHeight; } } //Fim do Get zHeight





	public void Update() {
		update_presentation ();
	}

	
	/// <summary>
	/// The wrapped row is awakened first because the icon, flag and dropdown created below are
	/// parented to its transform, and the callbacks subscribe to its item.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour) {
		Vector3 oPos = new Vector3 (0f, 0f, 0f);
		
		// --------------------------------- //
		_baseItem.onAwake( behaviour );
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;

		_baseItem.item.transform.localPosition = oPos;
		// Pulls the row label 0.001 lower in z than its current local z, keeping its x and y.
		_baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z - 0.001f);
		_baseItem.text.text = "test";
		_baseItem.text.Update();

		// While the row shows its options, the icon, text field and flag stop taking input. Hiding
		// the options sets all three back to interactive whatever they were before, including a
		// text field that setComponentIcon had made non-interactive.
		_baseItem.onShowOptions+=(sender)=>{
			_icon.item.isInteractive = false;
			oText.item.isInteractive = false;
			_flag.item.isInteractive = false;
		};
		
		_baseItem.onHideOptions+=(sender)=>{
			_icon.item.isInteractive = true;
			oText.item.isInteractive = true;
			_flag.item.isInteractive = true;
		};
		
		// A click on the row itself reports this controller through onClickedRow when a handler is
		// set.
		_baseItem.onClickedCallback+=(sender)=>{
			if(_onClickedRow!=null)_onClickedRow(this);
		};
		
		_baseItem.PercentualAreaRegion=100;
		
		//Icon
		_icon=syvelin.Unity.Gui.System.CreateButton();
		_icon.item.transform.parent=_baseItem.item.transform;
		_icon.item.mesh.texture=null;
		_icon.item.mesh.color=new Color32(0,0,0,0);
		_icon.item.name="_icon";
		_icon.text.text=string.Empty;
		_icon.text.Update();
		
		// In the Selected state the icon switches to the model's selected texture, size, offset
		// and color only when the model has a selected texture; otherwise it keeps its current
		// look. Any other state restores the normal icon. Without a model set by setComponentIcon,
		// nothing changes.
		_icon.onGfxStateCallback+=(sender,eState)=> {
			if(eState==syvelinGui3dButtonProController.EGfxState.Selected) {
				if(_iconModel!=null && _iconModel.IconSelected!=null) {
					_icon.item.mesh.texture=_iconModel.IconSelected;
					_icon.item.mesh.textureSize=_iconModel.IconSelectedTextureSize;
					_icon.item.mesh.textureOffset=_iconModel.IconSelectedTextureOffset;
					_icon.item.mesh.color=_iconModel.IconSelectedTextureColor;
					_icon.item.mesh.Update();
					update_presentation();
				}
			}else{
				if(_iconModel!=null) {
					_icon.item.mesh.texture=_iconModel.Icon;
					_icon.item.mesh.textureSize=_iconModel.IconTextureSize;
					_icon.item.mesh.textureOffset=_iconModel.IconTextureOffset;
					_icon.item.mesh.color=_iconModel.IconTextureColor;
					_icon.item.mesh.Update();
					update_presentation();
				}
			}
		};

		// A click on the icon reports this controller through onClickedComponent.
		_icon.onClickedCallback+=(sender)=> {
			if(_onClickedComponent!=null)
				_onClickedComponent(this);
		};
		
		//Text field
		oText=syvelin.Unity.Gui.System.CreateText();
		oText.item.name="inputText";
		oText.item.gameObject.transform.parent=_icon.item.transform;
		oText.text.password=false;
		// Font size is 30% of the row height that CalculateHeightRow(0) returns; the dropdown
		// below uses 25%.
		oText.text.fontSize=msUtility.CalculateHeightRow(0)*0.3f;
		oText.placeholderValue=string.Empty;
		oText.editable=true;
		oText.text.overflow=false;

		oText.Update();

		oText.item.transform.localPosition = new Vector3(0f, 0f, -0.002f); //Faz com que X e Y sejam padrões, exceto o Z que recebe -2

		// An edit is reported only when the keyboard action is Done, and it passes the field's
		// final text rather than each key.
		oText.onKeyboardCallback+=(syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController) => {
			if(eAction==syvelinKeyboardManagerController.EKeybordAction.Done){
				if(_onTextChange!=null)_onTextChange(this,textController.text.text);
			}
		};

		// When the field is not editable, clicking it counts as a component click, the same as
		// clicking the icon.
		oText.item.selectionCallbacks.onClickedCallback+=(syvelinSelectionManager.SelectionData oData)=> {
			if(oText.editable==false) {
				if(_onClickedComponent!=null)_onClickedComponent(this);
			}
		};
		
		//Flag
		_flag=syvelin.Unity.Gui.System.CreateButton();
		_flag.item.transform.parent=_baseItem.item.transform;

		_flag.item.mesh.texture=null;
		_flag.item.mesh.color=Color.white;
		_flag.toggle=true;
		
		_flag.item.name="_flag";
		_flag.text.text=string.Empty;
		_flag.text.Update();

		_flag.onGfxStateCallback+=(sender,eState)=> {
		};

		// setFlagValue flips the value and swaps the checkmark texture before listeners run, so
		// onFlagValueChange receives the new value.
		_flag.onClickedCallback+=(sender)=>{
			setFlagValue(!_flagValue);
			if(_onFlagValueChange!=null)_onFlagValueChange(this, _flagValue);
		};
		
		// The flag stays hidden until the flag property is set to true.
		_flag.item.isActive=false;

		//dropDown
		_dropDown=syvelin.Unity.Gui.System.CreateDropDown();
		_dropDown.item.gameObject.transform.parent=_baseItem.item.transform;
		// Keeps the dropdown's x and y but puts it at local z 0, taken from oPos.
		_dropDown.item.gameObject.transform.localPosition=new Vector3(_dropDown.item.gameObject.transform.localPosition.x, _dropDown.item.gameObject.transform.localPosition.y, oPos.z);
		
		_dropDown.item.mesh.texture=null;
		_dropDown.eVisualItemsStyle=syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
		_dropDown.text.Update();
		_dropDown.text.fontSize=msUtility.CalculateHeightRow(0)*0.25f;
		
		_dropDown.item.isActive=false;
		_dropDown.keepText=true;
		//--------------------------------- //

		_zHeight = oPos.z;
	} //Fim do onAwake()




	public void onDestroy() {
		_dropDown.onSelectionChangedCallback = null;
		_dropDown = null;
		
		_baseItem.onDestroy ();
	} //Fim do onDestroy()




	private void onScreenChanged(float w, float h) {
		update_presentation ();
	} //Fim do onScreenChanged()




	/// <summary>
	/// Every child widget takes the layer of the object that reported the change.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer) {
		int layer;
		layer = oObj.layer;
		
		_baseItem.item.layer = layer;
		oText.item.layer = layer;
		_icon.item.layer = layer;
		_dropDown.item.layer = layer;
		_flag.item.layer = layer;
	} //Fim do onLayerChanged()




	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation ();
	} //Fim do onSizeChanged()




	private void onTransparencyChanged(float transparency) {
		_baseItem.item.transparency = transparency;
		oText.item.transparency = transparency;
		_icon.item.transparency = transparency;
		_dropDown.item.transparency = transparency;
		_flag.item.transparency = transparency;
	} //Fim do onTransparencyChanged()




	/// <summary>
	/// Lays the children out from right to left inside the row's width, offsetting each one down by
	/// half the height difference, -(rowHeight - childHeight)/2. For example, with a 10 by 2 row
	/// and editable text, the icon gets 5 by 2 and sits at x = 10 - 5 = 5, y = 0. With the flag
	/// visible, the icon moves left by the flag's width.
	/// </summary>
	private void update_presentation() {
		Vector3 oSize;

		//--------------------------------- //
		oSize = _baseItem.item.size;

		if(_isOnlyText==false) {
			// Editable text gives the icon, and so the text field, half the row width. Otherwise
			// msUtility sizes the icon and computes its mesh scale from the scale passed to
			// setComponentIcon.
			if (isTextEditable == true) {
				_icon.item.size = new Vector3(_baseItem.item.size.x / 2, _baseItem.item.size.y);
			} else {
				_icon.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
				_icon.item.mesh.scale=msUtility.CalculateScale(_icon.item.size,_iconScale);
				_icon.item.mesh.Update();
			}

			oText.text.offset = new Vector3 (0f, 0f);
			oText.text.Update ();
		} else {
			
			// In only-text mode the icon takes half the row, and the text field's mesh color is
			// set to transparent.
			_icon.item.size = new Vector3(_baseItem.item.size.x / 2, _baseItem.item.size.y);
			
			oText.item.mesh.color=Color.clear;
			oText.text.offset = new Vector3 (-syvelin.Unity.Gui.System.mainCamera.pixelSize.x*4f, 0f); //Para aproximar o texto da direita
			oText.text.Update ();
		}	
		
		_flag.item.size=msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
		// Places the flag at the right edge: for example, a 10 by 2 row and a 1 by 1 flag give x =
		// 9 and y = -(2 - 1)/2 = -0.5.
		_flag.item.transform.localPosition=new Vector3(_baseItem.item.size.x-_flag.item.size.x,-(_baseItem.item.size.y-_flag.item.size.y)/2,-0.001f); //Z igual ao dropDown
		_flag.item.mesh.scale=msUtility.CalculateScale(_flag.item.size,0.5f);
		_flag.item.mesh.Update();

		// The text field matches the icon's size and sits at the icon's local origin. Its z is one
		// more 0.001 step down from the icon's local z, giving -0.002 when the icon is at -0.001.
		oText.item.size = _icon.item.size;
		if(_flag.item.isActive){
			_icon.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _flag.item.size.x-_icon.item.size.x, -(_baseItem.item.size.y - _icon.item.size.y) / 2, -0.001f);
		}else{
			_icon.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _icon.item.size.x, -(_baseItem.item.size.y -_icon.item.size.y) / 2, -0.001f);
		}

		oText.item.transform.localPosition = new Vector3(0f, 0f, _icon.item.transform.localPosition.z - 0.001f);
		
		
		// The dropdown takes the right half of the row: for a 10 by 2 row it is 5 by 2, at x = 5
		// and y = -1 + 1 = 0.
		if (_isDropDown == true) {
			_dropDown.item.size = new Vector3(oSize.x / 2, oSize.y, 0f);
			_dropDown.item.gameObject.transform.localPosition = new Vector3(oSize.x - _dropDown.item.size.x, -oSize.y / 2 + _dropDown.item.size.y / 2, -0.001f);
			_dropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_dropDown.Arrow.item.size,0.5f);
			_dropDown.Arrow.item.mesh.Update();
		}

		// With withoutIcon set, every layout pass hides the icon and recomputes the flag's y from
		// the icon's height.
		if (_withoutIcon) {
			_icon.item.isActive = false;
			_flag.item.transform.localPosition=new Vector3(_baseItem.item.size.x-_flag.item.size.x,-(_baseItem.item.size.y-_icon.item.size.y)/2,-0.001f); //Z igual ao dropDown
			_flag.item.mesh.Update();
		}

		// Gathers the widths already taken on the row: the label offset, plus the visible flag,
		// the dropdown, the only-text field and a modelled icon when each applies.
		// TextOverFlowScale turns these and the row width into the label's overflow scale, which
		// the following text update applies.
		List<float> width=new List<float>();
		width.Add(_baseItem.text.offset.x);
		if (flag == true)
			width.Add (_flag.item.size.x);
		if (_isDropDown == true)
			width.Add (_dropDown.item.size.x);
		if (_isOnlyText == true)
			width.Add (oText.item.size.x);
		if (_iconModel != null)
			width.Add (_icon.item.size.x);
		_baseItem.overflowScale=msUtility.TextOverFlowScale(width,_baseItem.item.size.x);
		_baseItem.text.Update();
		//--------------------------------- //
	} //Fim do update_presentation()





	/// <summary>
	/// Stores the model even when it is null; a null model stops the icon's state handler from
	/// changing textures and drops the icon from the label width sum. Only a non-null model applies
	/// its texture, size, offset and color, stores the scale and reruns the layout.
	/// </summary>
	public void setComponentIcon(IconModel icon, float scale=1f) {
		_iconModel=icon;
		
		if (_iconModel != null) {
			_icon.item.mesh.texture=_iconModel.Icon;
			_icon.item.mesh.textureSize=_iconModel.IconTextureSize;
			_icon.item.mesh.textureOffset=_iconModel.IconTextureOffset;
			_icon.item.mesh.color=_iconModel.IconTextureColor;
			_icon.item.mesh.Update();
			
			_iconScale=scale;
			
			//Reajustar o label para não receber eventos de touch (Para o icone receber).
			oText.item.mesh.texture = null;
			oText.item.mesh.color = new Color32 (0, 0, 0, 0);
			oText.item.isInteractive = false;
			oText.item.mesh.Update ();
			
			update_presentation ();
		}
	} //Fim do setComponentIcon()





	/// <summary>
	/// Anchor defaults to middle center; unlike setComponentIcon, this leaves the text field
	/// interactive.
	/// </summary>
	public void setText(string value, string placeholder, TextAnchor textAnchor=TextAnchor.MiddleCenter) {
		
		oText.text.text=value;
		oText.placeholderValue=placeholder;
		oText.text.anchor=textAnchor;
		oText.item.isInteractive=true; //Pois ao setar texto no SetComponentIcon acaba recebendo valor falso.
		oText.Update();
	} //Fim do setText()





	public string getText() {
		return oText.text.text;
	} //Fim do getText()




	/// <summary>
	/// Updates only the value and the checkmark texture taken from the system skin. It raises no
	/// onFlagValueChange; that event fires only from the flag's click handler.
	/// </summary>
	public void setFlagValue(bool value) {
		_flagValue=value;
		if(_flagValue==true){
			_flag.item.mesh.texture=syvelin.Unity.Gui.System.skin.eveCheckmarkOnTexture;
			_flag.item.mesh.Update();
		}else{
			_flag.item.mesh.texture=syvelin.Unity.Gui.System.skin.eveCheckmarkOffTexture;
			_flag.item.mesh.Update();
		}
	} //Fim do setFlagValue()
}
