/*
 * Builds a settings-style row that joins the shared base row with a child drop-down, an invisible
 * overlay button and a plain text label, all parented under the row's item. The MonoBehaviour
 * creates the controller and forwards Awake and OnDestroy to it. onAwake creates the three
 * children and hooks the row's screen, layer, size and transparency events, and every public
 * member needs those children to exist. update_presentation is the single layout pass: it sizes
 * and places the children for the row's visual style, then applies the hide, disable, read-only
 * and timer flags. Drop-down selection changes are raised again with the row controller as sender.
 */
#region using
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Security.Cryptography;
using System.Security;
using System.Xml.Serialization;

/// <summary>
/// Raised with the row controller as sender, not the inner drop-down; see the forwarding set up in
/// onAwake.
/// </summary>
public delegate void syvelinGui3dEveRowDropDownProEvent(syvelinIGui3dEveRowDropDownProController sender);
#endregion

/// <summary>
/// Public surface of the drop-down row: item and text come from the base row, while the list
/// members pass straight through to the inner drop-down.
/// </summary>
public interface syvelinIGui3dEveRowDropDownProController : syvelinIGui3dBaseController {
	syvelinGui3dEveRowProController baseItemRow { get; }

	syvelinIGui3dItem item { get; }
	syvelinIGui3dMeshText text { get; }

	int selectedItem { get; set; }
	int countItems { get; }

	void ClearAllItems ();
	void AddItem( string name );
	void AddItem( string name, Color color );
	void AddItem( string name, Texture2D texture, Vector4 textureTransform );
	void AddItem( string name, Color color, Texture2D texture, Vector4 textureTransform );

	void DisableDropDownArrow( bool disable );

	syvelinGui3dEveRowDropDownProEvent onSelectionChangedCallback { get; set; }
	syvelinGui3dDropDownProController.Item GetItem ( int index );

	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }

	float zHeight { get; }

	syvelinGui3dEveRowProEvent onClickedCallback { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

	bool useTimerUI { get; set; }
	bool isTimerMode { get; set; }
	bool isOnlyText { get; set; }

	bool IsHide { get; set; }
	bool IsDisable { get; set; }

	bool isReadOnly { get; set; }

	void DisableAllInteraction (bool value);
}

public class syvelinGui3dEveRowDropDownPro : MonoBehaviour {
	#region variables and properties
	/// <summary>
	/// Created together with the component so that Awake can hand this MonoBehaviour to it; callers
	/// reach it only through the interface property below.
	/// </summary>
	syvelinGui3dEveRowDropDownProController _controller = new syvelinGui3dEveRowDropDownProController();
	public syvelinIGui3dEveRowDropDownProController syvelinController {
		get { return _controller; }
	}
	#endregion

	/// <summary>
	/// Turning off useGUILayout skips Unity's OnGUI layout phase for this component; onAwake then
	/// builds the children, so the controller can be used only after Awake.
	/// </summary>
	void Awake () {
		useGUILayout = false;
		_controller.onAwake( this );
	}
	void OnDestroy () {
		_controller.onDestroy();
	}
}

public class syvelinGui3dEveRowDropDownProController : syvelinIGui3dEveRowDropDownProController {
	#region variables and properties
	MonoBehaviour _behaviour;
	/// <summary>
	/// Shared row implementation that owns the row item and label; every child created in onAwake
	/// is parented to its item.
	/// </summary>
	syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

	/// <summary>
	/// Children created in onAwake; they stay null until then, so every member that touches them
	/// needs onAwake to have run first.
	/// </summary>
	syvelinIGui3dDropDownProController _dropDown;
	/// <summary>
	/// Invisible button sized over the drop-down; it is interactive in timer or read-only mode
	/// while the drop-down itself is not.
	/// </summary>
	syvelinIGui3dButtonProController _dropDownOverButton;
	/// <summary>
	/// Label shown in place of the drop-down when isOnlyText is on; it mirrors the selected item's
	/// name.
	/// </summary>
	syvelinIGui3dTextProController _textDrp;

	syvelinGui3dEveRowDropDownProEvent _onSelectionChangedCallback = null;

	float _zHeight = 0f;

	syvelinGui3dEveRowProEvent _onClickedCallback = null;
	syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;

	bool _isHide = false;
	bool _isDisable = false;
	/// <summary>
	/// Read by update_presentation, so re-enabling the row does not make a read-only drop-down
	/// interactive again.
	/// </summary>
	bool _isReadOnly = false;

	bool _useTimerUI = false;
	/// <summary>
	/// Also blocks re-enabling in update_presentation, and gates whether overlay clicks are
	/// forwarded.
	/// </summary>
	bool _isTimerMode = false;

	bool _isOnlyText = false;
	#endregion

	//-------------------------------- CLASS LIST PUBLIC METHODS
	public int selectedItem {
		get {
			return _dropDown.selectedItem;
		}
		// Setting the index also refreshes the label: in only-text mode it shows the new item's
		// name, otherwise it is emptied.
		set {
			_dropDown.selectedItem = value;

			if ( _isOnlyText ) {
				_textDrp.text.text = _dropDown.GetItem ( _dropDown.selectedItem ).name;
				_textDrp.text.Update ();
			} else {
				_textDrp.text.text = string.Empty;
				_textDrp.text.Update ();
			}
		}
	}
	public int countItems {
		get {
			return _dropDown.countItems;
		}
	}

	/// <summary>
	/// The list members below pass straight through, so indices and counts are the inner
	/// drop-down's own.
	/// </summary>
	public void ClearAllItems () {
		_dropDown.ClearAllItems();
	}
	public void AddItem( string name ) {
		_dropDown.AddItem( name );
	}
	public void AddItem( string name, Color color ) {
		_dropDown.AddItem( name, color );
	}
	public void AddItem( string name, Texture2D texture, Vector4 textureTransform ) {
		_dropDown.AddItem( name, texture, textureTransform );
	}
	public void AddItem( string name, Color color, Texture2D texture, Vector4 textureTransform ){
		_dropDown.AddItem ( name, color, texture, textureTransform );
	}

	/// <summary>
	/// Hides the arrow and makes the drop-down mesh transparent. The next layout pass resets both:
	/// in RowStyle it switches the arrow back on whenever the drop-down is interactive, and the
	/// hide step sets the mesh transparency from the hide flag.
	/// </summary>
	public void DisableDropDownArrow( bool disable ){
		_dropDown.Arrow.item.isActive = !disable;

		_dropDown.item.mesh.isTrasparent = disable;
	}

	public syvelinGui3dEveRowDropDownProEvent onSelectionChangedCallback {
		get { return _onSelectionChangedCallback; }
		set { _onSelectionChangedCallback = value; }
	}
	public syvelinGui3dDropDownProController.Item GetItem ( int index ) {
		return _dropDown.GetItem ( index );
	}

	public syvelinGui3dEveRowProController baseItemRow {
		get { 
			return _baseItem;
		}
	}
	public syvelinIGui3dItem item {
		get { 
			return _baseItem.item;
		}
	}
	public syvelinIGui3dMeshText text {
		get { 
			return _baseItem.text;
		}
	}

	public bool isReadOnly {
		get { 
			// Reports the drop-down's current interactivity, not the stored flag, so a disabled
			// row or timer mode also reads as read-only.
			return !_dropDown.item.isInteractive;
		}
		// Read-only moves interaction to the overlay button and turns the arrow off along with the
		// drop-down; the overlay forwards clicks only in timer mode.
		set {
			_isReadOnly = value;
			_dropDownOverButton.item.isInteractive = value;
			_dropDown.item.isInteractive = !value;

			if (_dropDown.item.isInteractive)
				_dropDown.Arrow.item.isActive = true;
			else
				_dropDown.Arrow.item.isActive = false;
		}
	}
	public bool isFeedbackBarVisible {
		get { 
			return _baseItem.isFeedbackBarVisible;
		}
		set {
			_baseItem.isFeedbackBarVisible = value;
		}
	}
	public bool isArrowSubMenuVisible {
		get { 
			return _baseItem.isArrowSubMenuVisible;
		}
		set {
			_baseItem.isArrowSubMenuVisible = value;
		}
	}
	public float zHeight {
		get { 
			return _zHeight;
		}
	}
	public syvelinGui3dEveRowProEvent onClickedCallback {
		get {
			return _onClickedCallback;
		}
		set {
			_onClickedCallback = value;	
		}
	}
	public syvelinGui3dEveRowChildComponentProEvent  onClickComponentCallback {
		get {
			return _onClickComponentCallback;
		}
		set {
			_onClickComponentCallback = value;	
		}
	}

	/// <summary>
	/// Lays out all the children again, then refreshes the drop-down.
	/// </summary>
	public void Update () {
		update_presentation();

		_dropDown.Update();
	}

	public bool IsHide {
		get { 
			return _isHide;
		}
		set {
			// Only a real change reaches the base row and runs a layout pass; setting the same
			// value again does nothing.
			if ( _isHide != value ) {
				_isHide = value;
				_baseItem.IsHide = value;

				update_presentation();
			}
		}
	}
	public bool IsDisable {
		get { 
			return _isDisable;
		}
		set {
			if ( _isDisable != value ) {
				_isDisable = value;
				_baseItem.IsDisable = value;

				update_presentation();
			}
		}
	}

	public bool useTimerUI {
		get { 
			return _useTimerUI;
		}
		set {
			_useTimerUI = value;	
		}
	}
	public bool isTimerMode {
		get { 
			return _isTimerMode;
		}
		// Timer mode moves clicks to the overlay button, which then raises
		// onClickComponentCallback. This setter runs no layout pass, so the arrow and transparency
		// keep their state until the next update.
		set {
			_isTimerMode = value;	

			_dropDownOverButton.item.isInteractive = value;
			_dropDown.item.isInteractive = !value;
		}
	}

	public bool isOnlyText {
		get { 
			return _isOnlyText;
		}
		// The label and the drop-down are shown one at a time. The flag is stored only after the
		// label text is set, and the layout pass then reapplies the drop-down's active state from
		// it.
		set {
			_textDrp.item.isActive = value;
			_dropDown.item.isActive = !value;

			if ( value ) {
				_textDrp.text.text = _dropDown.GetItem ( _dropDown.selectedItem ).name;
				_textDrp.text.Update ();
			} else {
				_textDrp.text.text = string.Empty;
				_textDrp.text.Update ();
			}

			_isOnlyText = value;
			update_presentation();
		}
	}

	/// <summary>
	/// Must run before any other member. The base row is woken first because the children are
	/// parented to its item; then the drop-down, the overlay button and the label are created in
	/// that order.
	/// </summary>
	public void onAwake( MonoBehaviour behaviour ) {
		_behaviour = behaviour;

		_baseItem.onAwake( behaviour );
		_baseItem.item.onScreenChangedCallback 		+= onScreenChanged;
		_baseItem.item.onLayerChangedCallback  		+= onLayerChanged;
		_baseItem.item.onSizeChangedCallback   		+= onSizeChanged;
		_baseItem.item.onTransparencyCallback  		+= onTransparencyChanged;

		// Starting scale for the row label; the RowStyle layout replaces it with one computed from
		// the drop-down width.
		_baseItem.overflowScale = new Vector3( 0.45f, 1f );

		// Every child sits at z = -0.001 relative to the row; the layout pass puts the overlay
		// button a further 0.002 along z.
		Vector3 _vOffset = new Vector3( 0f, 0f, (float)-0.001f );

		_dropDown = syvelin.Unity.Gui.System.CreateDropDown ();
		_dropDown.item.name = "_dropDown";
		_dropDown.item.gameObject.transform.parent = _baseItem.item.transform;
		// Keeps x and y and moves only the drop-down onto the shared z offset.
		_dropDown.item.gameObject.transform.localPosition = new Vector3 ( _dropDown.item.gameObject.transform.localPosition.x, _dropDown.item.gameObject.transform.localPosition.y, _vOffset.z );
		_dropDown.item.mesh.texture = null;

		_dropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;

		// Raises selection changes again with this row as sender; a null callback is skipped.
		_dropDown.onSelectionChangedCallback 		+= delegate ( syvelinIGui3dDropDownProController sender ) {
			if ( _onSelectionChangedCallback != null )
				_onSelectionChangedCallback ( this );
		};

		// The corner settings take effect only after mesh.Update on the next line.
		_dropDown.item.mesh.cornerMask = 15;
		_dropDown.item.mesh.cornerRadius = 0.01f;
		_dropDown.item.mesh.cornerResolution = 10;
		_dropDown.item.mesh.Update();

		//--- _dropDownOverButton
		_dropDownOverButton = syvelin.Unity.Gui.System.CreateButton();
		_dropDownOverButton.item.name = "_dropDownOverButton";
		_dropDownOverButton.item.gameObject.transform.parent = _baseItem.item.transform;
		_dropDownOverButton.item.gameObject.transform.localPosition = new Vector3 ( _dropDown.item.gameObject.transform.localPosition.x, _dropDown.item.gameObject.transform.localPosition.y, _vOffset.z );

		// An empty mesh and no text keep the button invisible; it starts non-interactive and
		// becomes interactive only in timer or read-only mode.
		_dropDownOverButton.item.mesh.isEmpty = true;
		_dropDownOverButton.item.isInteractive = false;
		_dropDownOverButton.text.text = string.Empty;
		_dropDownOverButton.text.Update();
		// Clicks are forwarded only in timer mode; in read-only mode an overlay click raises
		// nothing.
		_dropDownOverButton.onClickedCallback += delegate ( syvelinIGui3dButtonProController sender ) {
			if ( _isTimerMode ) {
				if ( _onClickComponentCallback != null )
					_onClickComponentCallback();
			}
		};

		//--- _textDrp
		_textDrp = syvelin.Unity.Gui.System.CreateText();
		_textDrp.item.name = "_textDrp";
		// With no texture and a clear color only the text shows; the label stays inactive until
		// isOnlyText turns it on.
		_textDrp.item.mesh.texture = null;
		_textDrp.item.mesh.color = Color.clear;
		_textDrp.item.mesh.Update();
		_textDrp.item.transform.parent = _baseItem.item.transform;
		_textDrp.text.anchor = TextAnchor.MiddleLeft;
		_textDrp.text.text = string.Empty;
		_textDrp.text.Update();
		_textDrp.item.isActive = false;

		_zHeight = _vOffset.z;
	}
	public void onDestroy() {
		_baseItem.onDestroy();
	}

	//-------------------------------- CALLBACK
	void onScreenChanged ( float w, float h ) {
		update_presentation();
	}
	void onLayerChanged ( GameObject oObj, int previousLayer ) {
		_dropDown.item.layer 	= oObj.layer;
		_textDrp.item.layer 	= oObj.layer;
	}
	void onSizeChanged ( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ) {
		update_presentation();
	}
	/// <summary>
	/// Passes the row transparency to the drop-down and the label; the next layout pass overwrites
	/// the drop-down's value with 0 or 0.5.
	/// </summary>
	void onTransparencyChanged ( float transparency ) {
		_textDrp.item.transparency 	= transparency;
		_dropDown.item.transparency 	= transparency;
	}

	/// <summary>
	/// Layout pass, run from Update, from the hide, disable and only-text setters, and on screen
	/// and size changes. It places the children by visual style, applies hide and disable, updates
	/// the base row, then sizes the label font from its new box.
	/// </summary>
	void update_presentation () {
		if ( _isOnlyText )
			_dropDown.item.isActive = false;
		else 
			_dropDown.item.isActive = true;


		// Each style sets the drop-down and overlay boxes from the row size; the label copies the
		// overlay's size and the drop-down's position.
		switch ( item.eVisualStyle ) {
			case syvelinGui3dItem.EVisualStyle.RowStyle :
			{
				// In RowStyle the arrow follows interactivity: it is turned on, then off again if
				// the drop-down is read-only, disabled or in timer mode.
				if ( _dropDown.Arrow.item.isActive == false )
					_dropDown.Arrow.item.isActive = true;

				if ( _dropDown.item.isInteractive == false )
					_dropDown.Arrow.item.isActive = false;

				Vector3 _vBase = _baseItem.item.size;
				_dropDown.item.size = new Vector3 ( _vBase.x * 0.06f, _vBase.x * 0.06f, 0f );

				_dropDown.text.fontSize = msUtility.CalculateHeightRow ( 0f ) * 0.30f;
				_dropDown.text.Update();

				Vector3 _vOld = _dropDown.item.gameObject.transform.localPosition;
				// Example: a 1.0 by 0.2 row with a row height of 0.2 gives a 0.45 by 0.1 drop-down
				// at x = 1.0 - 0.45 - 0.05 = 0.5 and y = -0.1 + 0.05 = -0.05.
				_dropDown.item.size = new Vector3 ( _vBase.x / 2f - msUtility.CalculateHeightRow ( 0f ) / 4f, _vBase.y / 2f, 0f );
				_dropDown.item.gameObject.transform.localPosition = new Vector3 ( _vBase.x - _dropDown.item.size.x - msUtility.CalculateHeightRow ( 0f ) / 4f, -_vBase.y/2f + _dropDown.item.size.y/2f, _vOld.z );

				_dropDownOverButton.item.size = new Vector3 ( _vBase.x / 2f - msUtility.CalculateHeightRow ( 0f ) / 4f, _vBase.y / 2f, 0f );
				// Same box as the drop-down, moved a further 0.002 on z so the two do not share a
				// depth.
				_dropDownOverButton.item.gameObject.transform.localPosition = new Vector3 ( _vBase.x - _dropDownOverButton.item.size.x - msUtility.CalculateHeightRow ( 0f ) / 4f, -_vBase.y/2f + _dropDownOverButton.item.size.y/2f, _vOld.z - 0.002f );

				_textDrp.item.size = _dropDownOverButton.item.size;
				_textDrp.item.transform.localPosition = _dropDown.item.gameObject.transform.localPosition;
				_textDrp.text.overflow = false;

				//--- nome menu
				var _opOffset = new List<float>();
				_opOffset.Add( _baseItem.text.offset.x );
				_opOffset.Add( _dropDown.item.size.x );

				var _vScaleMini = msUtility.TextOverFlowScale ( _opOffset, _baseItem.item.size.x );

				_baseItem.overflowScale = _vScaleMini;
				_baseItem.text.Update();
			}
			break;


			case syvelinGui3dItem.EVisualStyle.IconStyle : 
			{
				// Without the timer UI the drop-down becomes a clear square as tall as the row and
				// is centred: a 1.0 by 0.4 row gives a 0.4 square at x = (1.0 - 0.4) / 2 = 0.3, y
				// = 0.
				if (_useTimerUI == false) {
					Vector3 _vBase = _baseItem.item.size;

					_dropDown.text.fontSize = msUtility.CalculateHeightRow ( 0f ) * 0.30f;
					_dropDown.text.Update();

					_dropDown.item.mesh.color = Color.clear;
					_dropDown.item.mesh.Update();

					Vector3 _vOld = _dropDown.item.gameObject.transform.localPosition;

					_dropDown.item.size = new Vector3 ( _vBase.y, _vBase.y, 0f );
					_dropDown.item.gameObject.transform.localPosition = new Vector3 ( (_baseItem.item.size.x - _dropDown.item.size.x)/2f, -_vBase.y / 2f + _dropDown.item.size.y/2f, _vOld.z );

					if (_dropDown.Arrow.item.isActive == true)
						_dropDown.Arrow.item.isActive = false;

							_dropDownOverButton.item.size = new Vector3 ( _vBase.y, _vBase.y, 0f );
					_dropDownOverButton.item.gameObject.transform.localPosition = new Vector3 ( (_baseItem.item.size.x - _dropDownOverButton.item.size.x)/2f, -_vBase.y / 2f + _dropDownOverButton.item.size.y/2f, _vOld.z - 0.002f );

					_textDrp.item.size = _dropDownOverButton.item.size;
					_textDrp.item.transform.localPosition = _dropDown.item.gameObject.transform.localPosition;
					_textDrp.text.overflow = true;
				} else {
					
					// With the timer UI the box takes five sixths of the row width and half its
					// height: a 1.2 by 0.4 row gives 1.0 by 0.2 at x = 0.1, y = -0.2 + 0.1 = -0.1.
					Vector3 _vBase = _baseItem.item.size;

					_dropDown.text.fontSize = msUtility.CalculateHeightRow ( 0f ) * 0.30f;
					_dropDown.text.Update();
					
					Vector3 _vOld = _dropDown.item.gameObject.transform.localPosition;

					_dropDown.item.size = new Vector3 ( _vBase.x - (_vBase.x / 6f), _vBase.y / 2f, 0f );
					_dropDown.item.gameObject.transform.localPosition = new Vector3 ( (_baseItem.item.size.x - _dropDown.item.size.x)/2f, -_vBase.y / 2f + _dropDown.item.size.y/2f, _vOld.z );
					
					_dropDownOverButton.item.size = new Vector3 ( _vBase.x - (_vBase.x / 6f), _vBase.y / 2f, 0f );
					_dropDownOverButton.item.gameObject.transform.localPosition = new Vector3 ( (_baseItem.item.size.x - _dropDownOverButton.item.size.x)/2f, -_vBase.y / 2f + _dropDownOverButton.item.size.y/2f, _vOld.z - 0.002f );
					
					_textDrp.item.size = _dropDownOverButton.item.size;
					_textDrp.item.transform.localPosition = _dropDown.item.gameObject.transform.localPosition;
					_textDrp.text.overflow = false;

				}

				_textDrp.text.anchor = TextAnchor.UpperLeft;
				_textDrp.text.Update();
			}
			break;	

			case syvelinGui3dItem.EVisualStyle.SummaryStyle : 
			{
				// Same centred square as the icon layout without the timer UI, with label overflow
				// kept off.
				Vector3 _vBase = _baseItem.item.size;

				_dropDown.text.fontSize = msUtility.CalculateHeightRow ( 0f ) * 0.30f;
				_dropDown.text.Update();

				_dropDown.item.mesh.color = Color.clear;
				_dropDown.item.mesh.Update();

				Vector3 _vOld = _dropDown.item.gameObject.transform.localPosition;

				_dropDown.item.size = new Vector3 ( _vBase.y, _vBase.y, 0f );
				_dropDown.item.gameObject.transform.localPosition = new Vector3 ( (_baseItem.item.size.x - _dropDown.item.size.x)/2f, -_vBase.y / 2f + _dropDown.item.size.y/2f, _vOld.z );

						_dropDownOverButton.item.size = new Vector3 ( _vBase.y, _vBase.y, 0f );
				_dropDownOverButton.item.gameObject.transform.localPosition = new Vector3 ( (_baseItem.item.size.x - _dropDownOverButton.item.size.x)/2f, -_vBase.y / 2f + _dropDownOverButton.item.size.y/2f, _vOld.z - 0.002f );

				_textDrp.item.size = _dropDownOverButton.item.size;
				_textDrp.item.transform.localPosition = _dropDown.item.gameObject.transform.localPosition;
				_textDrp.text.overflow = false;
							
				if (_dropDown.Arrow.item.isActive == true)
					_dropDown.Arrow.item.isActive = false;
			}
			break;
		}

		//--- HIDE
		if ( _isHide ) {
			_dropDown.item.mesh.isTrasparent = true;
			_dropDown.icon.item.mesh.isTrasparent = true;
			_textDrp.item.mesh.isTrasparent = true;
		} else {
			_dropDown.item.mesh.isTrasparent = false;
			_dropDown.icon.item.mesh.isTrasparent = false;
			_textDrp.item.mesh.isTrasparent = false;
		}

		//--- DISABLE
		if ( _isDisable ) {
			_dropDown.item.transparency = 0.5f;
			_dropDown.item.isInteractive = false;
		} else {
			_dropDown.item.transparency = 0.0f;

			if ( _isReadOnly == false && _isTimerMode == false )
				_dropDown.item.isInteractive = true;
		}

		_dropDown.Update();

		_baseItem.item.eVisualStyle = item.eVisualStyle;
		_baseItem.Update();

		// The font size comes from the label box the style switch just set, so this step has to
		// follow the switch.
		_textDrp.text.fontSize = msUtility.CalculateFontSize ( _textDrp.item.size, msUtility.EFontSize.large, 1f );
		_textDrp.text.Update();

		_textDrp.Update();
	}

	/// <summary>
	/// Sets interactivity directly and stores no flag; the next layout pass makes the drop-down
	/// interactive again unless it is disabled, read-only or in timer mode.
	/// </summary>
	public void DisableAllInteraction ( bool value ) {
		item.isInteractive = !value;
		_dropDown.item.isInteractive = !value;
	}
}
