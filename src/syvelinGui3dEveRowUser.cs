/*
 * Builds a row that joins the shared base row with a single edit button parented under the row's
 * item. The MonoBehaviour forwards Awake and OnDestroy to the controller. onAwake creates the
 * button, sets up the icon swaps and raises clicks again with the row as sender;
 * update_presentation lays the button out for the row's visual style, then applies hide and
 * disable. The held icon model supplies both the normal and the selected look of the button, and a
 * CheckInUserModel can be attached as plain data.
 */
#region using
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Security.Cryptography;
using System.Security;
using System.Xml.Serialization;

/// <summary>
/// Raised with the row controller as sender, both for whole-row clicks and for edit-button clicks.
/// </summary>
public delegate void syvelinGui3dEveRowUserProEvent(syvelinIGui3dEveRowUserProController sender);
#endregion

/// <summary>
/// The data property is held for callers; the row's own layout never reads it.
/// </summary>
public interface syvelinIGui3dEveRowUserProController : syvelinIGui3dBaseController {
	syvelinGui3dEveRowProController baseItemRow { get; }


	syvelinIGui3dItem  item { get; }
	syvelinIGui3dMeshText  text { get; }

	float zHeight { get; }
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }


	syvelinGui3dEveRowUserProEvent onClickedCallback { get; set; }
	syvelinGui3dEveRowUserProEvent onValueChangeCallback { get; set; }
	syvelinGui3dEveRowChildComponentProEvent  onClickComponentCallback { get; set; }
	

	bool IsHide { get; set; }
	bool IsDisable { get; set; }

	IconModel GetIcon ();
	void SetIcon ( IconModel icon );

	CheckInUserModel data { get; set; }

	void DisableAllInteraction (bool value);
}

public class syvelinGui3dEveRowUserPro : MonoBehaviour {
	#region variables and properties
	syvelinGui3dEveRowUserProController _controller = new syvelinGui3dEveRowUserProController();
	public syvelinIGui3dEveRowUserProController syvelinController {
		get { return _controller; }
	}
	#endregion

	/// <summary>
	/// The controller builds its button here, so its members can be used only after Awake.
	/// </summary>
	void Awake () {
		useGUILayout = false;
		_controller.onAwake( this );
	}
	void OnDestroy () {
		_controller.onDestroy();
	}
}

public class syvelinGui3dEveRowUserProController : syvelinIGui3dEveRowUserProController {
	#region variables and properties

	syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	/// <summary>
	/// Created in onAwake and null before it; the icon handlers and every layout pass use it.
	/// </summary>
	syvelinIGui3dButtonProController _editButton;
	CheckInUserModel _data = null;

	bool _isHide = false;
	bool _isDisable = false;

	syvelinGui3dEveRowUserProEvent _onClickedCallback = null;

	float _zHeight = 0f;

	syvelinGui3dEveRowUserProEvent _onValueChangeCallback = null;

	syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
	/// <summary>
	/// Starts as an empty model, not null; SetIcon may replace it with null, and from then on every
	/// icon swap is skipped.
	/// </summary>
	IconModel _iconEdit = new IconModel();
	#endregion

	//-------------------------------- CLASS LIST PUBLIC METHODS
	public IconModel GetIcon () {
		return _iconEdit;
	}
	public CheckInUserModel data {
		get { 
			return _data;
		}
		set {
			_data = value;	
		}
	}
	public bool IsHide {
		get { 
			return _isHide;
		}
		set {
			// Only a real change reaches the base row and runs a layout pass.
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

	public syvelinGui3dEveRowUserProEvent onClickedCallback {
		get {
			return _onClickedCallback;
		}
		set {
			_onClickedCallback = value;	
		}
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
	public float zHeight {
		get { 
			return _zHeight;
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

	public syvelinGui3dEveRowUserProEvent onValueChangeCallback {
		get {
			return _onValueChangeCallback;
		}
		set {
			_onValueChangeCallback = value;	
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

	public void Update () {
		update_presentation();
	}

	/// <summary>
	/// The base row is woken first because the button is parented to its item; the button and its
	/// handlers follow, and _zHeight records the button's z offset.
	/// </summary>
	public void onAwake( MonoBehaviour behaviour ) {
		_baseItem.onAwake( behaviour );
		_baseItem.item.onScreenChangedCallback 		+= onScreenChanged;
		_baseItem.item.onLayerChangedCallback  		+= onLayerChanged;
		_baseItem.item.onSizeChangedCallback   		+= onSizeChanged;
		_baseItem.item.onTransparencyCallback  		+= onTransparencyChanged;


		Vector3 _vOffset = new Vector3( 0f, 0f, (float)-0.001f );

		//--- SWITCH
		_editButton = syvelin.Unity.Gui.System.CreateButton ();
		_editButton.item.name = "_switch";
		_editButton.item.gameObject.transform.parent = _baseItem.item.transform;
		_editButton.item.gameObject.transform.localPosition = new Vector3 ( _editButton.item.gameObject.transform.localPosition.x, _editButton.item.gameObject.transform.localPosition.y, _vOffset.z );

		_editButton.text.text = string.Empty;

		_editButton.toggle = false;

		_editButton.item.selectable.parentNotify = true;

		// The Selected state shows the selected icon and every other state shows the normal one;
		// each branch copies texture, size, offset and color, then rebuilds the mesh.
		_editButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
			if ( eState == syvelinGui3dButtonProController.EGfxState.Selected ) {
				if ( _iconEdit != null ) {
					_editButton.item.mesh.texture = _iconEdit.IconSelected;
					_editButton.item.mesh.textureSize = _iconEdit.IconSelectedTextureSize;
					_editButton.item.mesh.textureOffset = _iconEdit.IconSelectedTextureOffset;
					_editButton.item.mesh.color = _iconEdit.IconSelectedTextureColor;
					_editButton.item.mesh.Update();
				}
			} else {
				if ( _iconEdit != null ) {
					_editButton.item.mesh.texture = _iconEdit.Icon;
					_editButton.item.mesh.textureSize = _iconEdit.IconTextureSize;
					_editButton.item.mesh.textureOffset = _iconEdit.IconTextureOffset;
					_editButton.item.mesh.color = _iconEdit.IconTextureColor;
					_editButton.item.mesh.Update();
				}
			}
		};

		// An edit-button click raises onValueChangeCallback, not onClickedCallback, with this row
		// as sender.
		_editButton.onClickedCallback 		+= delegate ( syvelinIGui3dButtonProController sender ) {
			if ( _onValueChangeCallback != null )
				_onValueChangeCallback ( this );
		};

		// A press anywhere on the row shows the selected icon and the release restores the normal
		// one, so the icon follows the row press as well as the button's own state.
		_baseItem.item.selectionCallbacks.onDownCallback += delegate ( syvelinSelectionManager.SelectionData data ) {
			if ( _iconEdit != null ) {
				_editButton.item.mesh.texture = _iconEdit.IconSelected;
				_editButton.item.mesh.textureSize = _iconEdit.IconSelectedTextureSize;
				_editButton.item.mesh.textureOffset = _iconEdit.IconSelectedTextureOffset;
				_editButton.item.mesh.color = _iconEdit.IconSelectedTextureColor;
				_editButton.item.mesh.Update();
			}
		};
		_baseItem.item.selectionCallbacks.onUpCallback += delegate ( syvelinSelectionManager.SelectionData data ) {
			if ( _iconEdit != null ) {
				_editButton.item.mesh.texture = _iconEdit.Icon;
				_editButton.item.mesh.textureSize = _iconEdit.IconTextureSize;
				_editButton.item.mesh.textureOffset = _iconEdit.IconTextureOffset;
				_editButton.item.mesh.color = _iconEdit.IconTextureColor;
				_editButton.item.mesh.Update();
			}
		};

		// Whole-row clicks are raised again as onClickedCallback with this row as sender.
		_baseItem.onClickedCallback 					+= delegate ( syvelinIGui3dEveRowProController sender ) {
			if ( _onClickedCallback != null )
				_onClickedCallback ( this );
		};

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
		_editButton.item.layer = oObj.layer;
	}
	void onSizeChanged ( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ) {
		update_presentation();
	}
	/// <summary>
	/// Passes the row transparency to the button; the next layout pass resets it to 0 or 0.5.
	/// </summary>
	void onTransparencyChanged ( float transparency ) {
		_editButton.item.transparency = transparency;
	}

	/// <summary>
	/// Layout pass, run from Update, from the hide and disable setters, and on screen and size
	/// changes; each style recomputes the button's mesh scale from its new size at 0.75.
	/// </summary>
	void update_presentation () {
		switch ( item.eVisualStyle ) {
			case syvelinGui3dItem.EVisualStyle.RowStyle :
			{
				Vector3 _vBase = _baseItem.item.size;
				Vector3 _vOld = _editButton.item.gameObject.transform.localPosition;

				_editButton.item.size = msUtility.CalculateComponentSize( _baseItem.item.size.x, 1 );

				_editButton.item.mesh.scale = msUtility.CalculateScale( _editButton.item.size, 0.75f );
				_editButton.item.mesh.Update();
				// x = W - s/2 - s/2 = W - s, so a 1.0 wide row with a 0.1 button gives x = 0.9; y
				// = -H/2 + s/2 aligns the button to the row's lower edge.
				_editButton.item.gameObject.transform.localPosition = new Vector3 ( _vBase.x - _editButton.item.size.x/2f - (_editButton.item.size.x*0.5f), -_vBase.y / 2f + _editButton.item.size.y/2f , _vOld.z );

				//--- nome menu
				var _opOffset = new List<float>();
				_opOffset.Add( _baseItem.text.offset.x );
				_opOffset.Add( _editButton.item.size.x );

				var _vScaleMini = msUtility.TextOverFlowScale ( _opOffset, _baseItem.item.size.x );

				_baseItem.overflowScale = _vScaleMini;
				_baseItem.text.Update();
			}
			break;


			case syvelinGui3dItem.EVisualStyle.IconStyle : 
			{
				// In icon style the button takes the full row size at x = 0, so y = -H/2 + H/2 =
				// 0.
				Vector3 _vBase = _baseItem.item.size;
				Vector3 _vOld = _editButton.item.gameObject.transform.localPosition;

				_editButton.item.size = _vBase;

				_editButton.item.mesh.scale = msUtility.CalculateScale( _editButton.item.size, 0.75f );
				_editButton.item.mesh.Update();

				_editButton.item.gameObject.transform.localPosition = new Vector3 ( 0f, -_vBase.y / 2f + _editButton.item.size.y/2f , _vOld.z );
			}
			break;	

			case syvelinGui3dItem.EVisualStyle.SummaryStyle : 
			{
				// Same full-size placement as the icon style.
				Vector3 _vBase = _baseItem.item.size;
				Vector3 _vOld = _editButton.item.gameObject.transform.localPosition;

				_editButton.item.size = _vBase;

				_editButton.item.mesh.scale = msUtility.CalculateScale( _editButton.item.size, 0.75f );
				_editButton.item.mesh.Update();

				_editButton.item.gameObject.transform.localPosition = new Vector3 ( 0f, -_vBase.y / 2f + _editButton.item.size.y/2f , _vOld.z );
			}
			break;
		}

		//--- HIDE
		if ( _isHide ) {
			_editButton.item.mesh.isTrasparent = true;
		} else {
			_editButton.item.mesh.isTrasparent = false;
		}

		//--- DISABLE
		if ( _isDisable ) {
			_editButton.item.transparency = 0.5f;
			_editButton.item.isInteractive = false;
		} else {
			_editButton.item.transparency = 0.0f;
			_editButton.item.isInteractive = true;
		}

		_baseItem.item.eVisualStyle = item.eVisualStyle;
		_baseItem.Update();
	}






	/// <summary>
	/// Stores the model and shows its normal look at once. Passing null keeps the current texture,
	/// and later press and state changes then leave the icon unchanged.
	/// </summary>
	public void SetIcon ( IconModel icon ) {
		_iconEdit = icon;

		if ( icon != null ) {
			_editButton.item.mesh.texture = _iconEdit.Icon;
			_editButton.item.mesh.textureSize = _iconEdit.IconTextureSize;
			_editButton.item.mesh.textureOffset = _iconEdit.IconTextureOffset;
			_editButton.item.mesh.color = _iconEdit.IconTextureColor;
			_editButton.item.mesh.Update();
		}
	}





	/// <summary>
	/// Sets interactivity directly and stores no flag; the next layout pass makes the button
	/// interactive again unless IsDisable is set.
	/// </summary>
	public void DisableAllInteraction ( bool value ) {
		item.isInteractive = !value;
		_editButton.item.isInteractive = !value;
	}
}
