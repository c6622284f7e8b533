/*
 * Builds a three-way selector on top of a base row controller: a left arrow, a hand and a right
 * arrow button are created in onAwake, parented under the row's item and laid out by
 * update_presentation according to the row's visual style. The selected value lives only in the
 * buttons' selected flags. GetValue and GetValueAsEnum read those flags back, and SetValue
 * rewrites them and swaps each button's texture between the selected and normal images of its
 * IconModel. A click either toggles the row between a compact icon view and a three-times-wider
 * summary view on an overlay layer and reports the new value, or, in timer mode, forwards to a
 * component-click callback. onAwake must run before anything that lays out or paints, because the
 * buttons do not exist until then.
 */
using syvelin;
using syvelin.Unity;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Also exposes the base row's item and text, so size, layer, screen and transparency changes on
/// that item reach this controller through the handlers hooked up in onAwake.
/// </summary>
public class 	syvelinGui3dEveRowShutterProController : syvelinIGui3dEveRowShutterProController, syvelinIGui3dBaseController
{
	public	syvelinGui3dEveRowShutterProController()
	{
	}

	/// <summary>
	/// Icon sets supplied through SetIcons. Until then they are default-constructed models, and the
	/// buttons show the skin's arrow and hand images set in onAwake.
	/// </summary>
	public	IconModel 	arrowLeftIcon{ get{return _arrowLeftIcon;}}
	public	IconModel 	arrowRightIcon{ get{return _arrowRightIcon;}}
	public	IconModel 	handIcon{ get{return _handIcon;}}

	/// <summary>
	/// While true, button clicks skip selection and view toggling and only raise
	/// onClickComponentCallback, and the gfx-state handlers stop repainting icons.
	/// </summary>
	public	bool 	isTimerMode
	{
		get{
			return _isTimerMode;
		}
		set{
			_isTimerMode = value;
		}
	}
	/// <summary>
	/// While true, setBaseItemUIView does nothing, and update_presentation never switches a summary
	/// row back to icon style on its own.
	/// </summary>
	public	bool 	isTimerRow
	{
		get{
			return _isTimerRow;
		}
		set{
			_isTimerRow = value;
		}
	}
	public	syvelinGui3dEveRowProController	baseItemRow{get{ return _baseItem; }}
	/// <summary>
	/// item is the base row's item, so reading or setting item.eVisualStyle here is the same as
	/// doing it on baseItemRow.item.
	/// </summary>
	public	syvelinIGui3dItem				item{get{return _baseItem.item;}}
	public	syvelinIGui3dMeshText 			text{get{return _baseItem.text;}}
	/// <summary>
	/// The button z offset applied in onAwake, -0.001; it stays 0 until onAwake has run.
	/// </summary>
	public	float 	zHeight{get{return _zHeight;}}
	public	bool 	isFeedbackBarVisible
	{
		get{return _baseItem.isFeedbackBarVisible;}
		set{
			_baseItem.isFeedbackBarVisible = value;
		}
	}
	public	bool 	isArrowSubMenuVisible
	{
		get{return _baseItem.isArrowSubMenuVisible;}
		set{
			_baseItem.isArrowSubMenuVisible = value;
		}
	}
	/// <summary>
	/// Raised with this controller after a click, or after a selected gfx state on either arrow. On
	/// the click path, whether a listener is set also decides whether SetValue runs at all.
	/// </summary>
	public	syvelinGui3dEveRowShutterProEvent	onValueChangeCallback
	{
		get{return _onValueChangeCallback;}
		set{
			_onValueChangeCallback = value;
		}
	}
	/// <summary>
	/// Raised in place of the selection logic when any of the three buttons is clicked in timer
	/// mode.
	/// </summary>
	public	syvelinGui3dEveRowChildComponentProEvent	onClickComponentCallback
	{
		get{return _onClickComponentCallback;}
		set{
			_onClickComponentCallback = value;
		}
	}
	public	syvelinGui3dEveRowProEvent	onClickedCallback
	{
		get{return _onClickedCallback;}
		set{
			_onClickedCallback = value;
		}
	}

	/// <summary>
	/// Relays out and repaints the buttons, then updates the base row. It needs onAwake to have
	/// created the buttons.
	/// </summary>
	public	void 	Update()
	{
		update_presentation();
	}

	/// <summary>
	/// Setting the current value returns early, with no relayout. Otherwise the flag is pushed to
	/// the base row, and update_presentation marks the three meshes transparent or opaque, unless
	/// DisableAllInteraction has frozen that step.
	/// </summary>
	public	bool	IsHide
	{
		get{ return _isHide; }
		set
		{
			if( _isHide == value )
				return;
			_isHide = value;
			_baseItem.IsHide = value;

			update_presentation();
		}
	}
	/// <summary>
	/// Same early-return rule as IsHide. A change is pushed to the base row; then, unless
	/// DisableAllInteraction was called, update_presentation sets the buttons to transparency 0.5
	/// and non-interactive, or to 0 and interactive.
	/// </summary>
	public	bool	IsDisable
	{
		get{ return _isDisable; }
		set
		{
			if( _isDisable == value )
				return;
			_isDisable = value;
			_baseItem.IsDisable = value;

			update_presentation();
		}
	}
	
	/// <summary>
	/// Wires the base row first, since the buttons are parented under its item. It then subscribes
	/// to that item's callbacks and builds the three buttons.
	/// </summary>
	public	void	onAwake( MonoBehaviour behaviour )
	{
		_baseItem.onAwake( behaviour );
		// Layer and transparency changes are copied straight onto the buttons; screen and size
		// changes trigger a full relayout.
		_baseItem.item.onScreenChangedCallback += this.onScreenChanged;
		_baseItem.item.onLayerChangedCallback += this.onLayerChanged;
		_baseItem.item.onSizeChangedCallback += this.onSizeChanged;
		_baseItem.item.onTransparencyCallback += this.onTransparencyChanged;

		// Only z is used: each button keeps its local x and y and sits 0.001 toward negative z
		// relative to the row. The same value is kept as zHeight.
		Vector3 	vItemOffset = new Vector3( 0.0f, 0.0f, -0.001f );
		// uvTransform packs texture size in x,y and offset in z,w. The closures below capture it,
		// so all three gfx handlers write to this one shared local, each setting all four
		// components before reading them.
		Vector4 	uvTransform = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
		_arrowLeft = syvelin.Unity.Gui.System.CreateButton();
		_arrowLeft.item.name = "_arrowLeft";
		_arrowLeft.item.gameObject.transform.parent = _baseItem.item.transform;
		_arrowLeft.item.gameObject.transform.localPosition = new Vector3(_arrowLeft.item.gameObject.transform.localPosition.x, _arrowLeft.item.gameObject.transform.localPosition.y, vItemOffset.z);
		
		_arrowLeft.text.text = string.Empty;
		_arrowLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		_arrowLeft.item.mesh.textureSize = new Vector2( uvTransform.x,uvTransform.y );
		_arrowLeft.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
		// Outside timer mode, when the left arrow reports a selected state, it gets its selected
		// icon, UV rectangle and colour, the other two get their normal ones, and the value-change
		// callback fires. Unselected states change nothing here.
		_arrowLeft.onGfxStateCallback = delegate( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
		{
			if( _isTimerMode == false &&
				sender.selected )
			{
				_arrowLeft.item.mesh.texture = this._arrowLeftIcon.IconSelected;
				uvTransform = new Vector4( this._arrowLeftIcon.IconSelectedTextureSize.x, this._arrowLeftIcon.IconSelectedTextureSize.y, this._arrowLeftIcon.IconSelectedTextureOffset.x, this._arrowLeftIcon.IconSelectedTextureOffset.y );
				_arrowLeft.item.mesh.textureSize = new Vector2( uvTransform.x, uvTransform.y );
				_arrowLeft.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
				_arrowLeft.item.mesh.color = (Color)this._arrowLeftIcon.IconSelectedTextureColor;

				_arrowRight.item.mesh.texture = this._arrowRightIcon.Icon;
				uvTransform = new Vector4( this._arrowRightIcon.IconTextureSize.x, this._arrowRightIcon.IconTextureSize.y, this._arrowRightIcon.IconTextureOffset.x, this._arrowRightIcon.IconTextureOffset.y );
				_arrowRight.item.mesh.textureSize = new Vector2( uvTransform.x, uvTransform.y );
				_arrowRight.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
				_arrowRight.item.mesh.color = (Color)this._arrowRightIcon.IconTextureColor;

				_hand.item.mesh.texture = this._handIcon.Icon;
				uvTransform = new Vector4( this._handIcon.IconTextureSize.x, this._handIcon.IconTextureSize.y, this._handIcon.IconTextureOffset.x, this._handIcon.IconTextureOffset.y );
				_hand.item.mesh.textureSize = new Vector2( uvTransform.x, uvTransform.y );
				_hand.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
				_hand.item.mesh.color = (Color)this._handIcon.IconTextureColor;
				if( this._onValueChangeCallback != null )
					this._onValueChangeCallback(this);
			}
		};
		_arrowLeft.item.mesh.color = Color.white;
		// Outside timer mode, a click first toggles the row's view through setBaseItemUIView and
		// flips this button's selected flag. Then, only if a value listener is set, SetValue
		// forces the selection to left and relays out before the listener is notified. _editMode
		// flips last, so the layout run inside SetValue still sees the old flag.
		_arrowLeft.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
			if( _isTimerMode == false )
			{
				this.setBaseItemUIView();
				sender.selected = !sender.selected;
				if( this._onValueChangeCallback != null )
				{
					SetValue( (int)EShutterState.left );
					this._onValueChangeCallback(this);
				}
				// Trace from IconStyle with _editMode false: the row widens to SummaryStyle,
				// SetValue lays it out with _editMode still false so it stays in summary, and only
				// now does _editMode become true.
				_editMode = !_editMode;
			}
			else
			{
				if( this._onClickComponentCallback != null )
				{
					this._onClickComponentCallback();
				}
			}
		};

		// Built like the left arrow from the same skin arrow image, and marked as a toggle button.
		_arrowRight = syvelin.Unity.Gui.System.CreateButton();
		_arrowRight.item.name = "_arrowRight";
		_arrowRight.item.gameObject.transform.parent = _baseItem.item.transform;
		_arrowRight.item.gameObject.transform.localPosition = new Vector3(_arrowRight.item.gameObject.transform.localPosition.x, _arrowRight.item.gameObject.transform.localPosition.y, vItemOffset.z);
		
		_arrowRight.text.text = string.Empty;
		_arrowRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		uvTransform = syvelin.Unity.Gui.System.skin.eveIcons.Get( "arrow" );
		_arrowRight.item.mesh.textureSize = new Vector2( uvTransform.x, uvTransform.y );
		_arrowRight.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
		
		_arrowRight.toggle = true;
		// Mirror of the left handler: a selected right arrow gets its selected icon, the left
		// arrow and hand return to normal, and the value listener is notified.
		_arrowRight.onGfxStateCallback = delegate( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
		{
			if( _isTimerMode == false &&
				sender.selected )
			{
				_arrowRight.item.mesh.texture = this._arrowRightIcon.IconSelected;
				uvTransform = new Vector4( this._arrowRightIcon.IconSelectedTextureSize.x, this._arrowRightIcon.IconSelectedTextureSize.y, this._arrowRightIcon.IconSelectedTextureOffset.x, this._arrowRightIcon.IconSelectedTextureOffset.y );
				_arrowRight.item.mesh.textureSize = new Vector2( uvTransform.x, uvTransform.y );
				_arrowRight.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
				_arrowRight.item.mesh.color = (Color)this._arrowRightIcon.IconSelectedTextureColor;

				_arrowLeft.item.mesh.texture = this._arrowLeftIcon.Icon;
				uvTransform = new Vector4( this._arrowLeftIcon.IconTextureSize.x, this._arrowLeftIcon.IconTextureSize.y, this._arrowLeftIcon.IconTextureOffset.x, this._arrowLeftIcon.IconTextureOffset.y );
				_arrowLeft.item.mesh.textureSize = new Vector2( uvTransform.x, uvTransform.y );
				_arrowLeft.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
				_arrowLeft.item.mesh.color = (Color)this._arrowLeftIcon.IconTextureColor;

				_hand.item.mesh.texture = this._handIcon.Icon;
				uvTransform = new Vector4( this._handIcon.IconTextureSize.x, this._handIcon.IconTextureSize.y, this._handIcon.IconTextureOffset.x, this._handIcon.IconTextureOffset.y );
				_hand.item.mesh.textureSize = new Vector2( uvTransform.x, uvTransform.y );
				_hand.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
				_hand.item.mesh.color = (Color)this._handIcon.IconTextureColor;
				if( this._onValueChangeCallback != null )
					this._onValueChangeCallback(this);
			}
		};
		_arrowRight.item.mesh.color = Color.white;
		// Same flow as the left arrow's click, selecting right.
		_arrowRight.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
			if( _isTimerMode == false )
			{
				this.setBaseItemUIView();
				sender.selected = !sender.selected;
				if( this._onValueChangeCallback != null )
				{
					SetValue( (int)EShutterState.right );
					this._onValueChangeCallback(this);
				}
				_editMode = !_editMode;
			}
			else
			{
				if( this._onClickComponentCallback != null )
				{
					this._onClickComponentCallback();
				}
			}
		};

		// Uses the skin's hand image and is also a toggle button.
		_hand = syvelin.Unity.Gui.System.CreateButton();
		_hand.item.name = "_hand";
		_hand.item.gameObject.transform.parent = _baseItem.item.transform;
		_hand.item.gameObject.transform.localPosition = new Vector3(_hand.item.gameObject.transform.localPosition.x, _hand.item.gameObject.transform.localPosition.y, vItemOffset.z);
		
		_hand.text.text = string.Empty;
		_hand.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		uvTransform = syvelin.Unity.Gui.System.skin.eveIcons.Get( "hand" );
		_hand.item.mesh.textureSize = new Vector2( uvTransform.x, uvTransform.y );
		_hand.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
		
		_hand.toggle = true;
		// Same repaint as the arrow handlers with the hand as the selected one; this handler
		// raises no value-change callback.
		_hand.onGfxStateCallback = delegate( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
		{
			if( _isTimerMode == false &&
				sender.selected )
			{
				_hand.item.mesh.texture = this._handIcon.IconSelected;
				uvTransform = new Vector4( this._handIcon.IconSelectedTextureSize.x, this._handIcon.IconSelectedTextureSize.y, this._handIcon.IconSelectedTextureOffset.x, this._handIcon.IconSelectedTextureOffset.y );
				_hand.item.mesh.textureSize = new Vector2( uvTransform.x, uvTransform.y );
				_hand.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
				_hand.item.mesh.color = (Color)this._handIcon.IconSelectedTextureColor;

				_arrowLeft.item.mesh.texture = this._arrowLeftIcon.Icon;
				uvTransform = new Vector4( this._arrowLeftIcon.IconTextureSize.x, this._arrowLeftIcon.IconTextureSize.y, this._arrowLeftIcon.IconTextureOffset.x, this._arrowLeftIcon.IconTextureOffset.y );
				_arrowLeft.item.mesh.textureSize = new Vector2( uvTransform.x, uvTransform.y );
				_arrowLeft.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
				_arrowLeft.item.mesh.color = (Color)this._arrowLeftIcon.IconTextureColor;

				_arrowRight.item.mesh.texture = this._arrowRightIcon.Icon;
				uvTransform = new Vector4( this._arrowRightIcon.IconTextureSize.x, this._arrowRightIcon.IconTextureSize.y, this._arrowRightIcon.IconTextureOffset.x, this._arrowRightIcon.IconTextureOffset.y );
				_arrowRight.item.mesh.textureSize = new Vector2( uvTransform.x, uvTransform.y );
				_arrowRight.item.mesh.textureOffset = new Vector2( uvTransform.z, uvTransform.w );
				_arrowRight.item.mesh.color = (Color)this._arrowRightIcon.IconTextureColor;
			}
		};
		_hand.item.mesh.color = Color.white;
		// Same flow as the arrow clicks, selecting center.
		_hand.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
			if( _isTimerMode == false )
			{
				this.setBaseItemUIView();
				sender.selected = !sender.selected;
				if( this._onValueChangeCallback != null )
				{
					SetValue( (int)EShutterState.center );
					this._onValueChangeCallback(this);
				}
				_editMode = !_editMode;
			}
			else
			{
				if( this._onClickComponentCallback != null )
				{
					this._onClickComponentCallback();
				}
			}
		};
		
		// Passed to ShowOverlayCamera when setBaseItemUIView widens the row. Invoking it runs
		// setBaseItemUIView again, which collapses a summary row back to icon style, and flips
		// _editMode.
		_onOverlayEvent += delegate()
		{
			this.setBaseItemUIView();
			_editMode = !_editMode;
		};

		_zHeight = vItemOffset.z;
	}
	/// <summary>
	/// Forwards teardown to the base row.
	/// </summary>
	public	void	onDestroy()
	{
		_baseItem.onDestroy();
	}

	/// <summary>
	/// Width and height are ignored; any screen change only triggers a relayout.
	/// </summary>
	private void 	onScreenChanged( float w, float h )
	{
		update_presentation();
	}
	/// <summary>
	/// Copies the object's new layer onto all three buttons so they render on the same layer as the
	/// row.
	/// </summary>
	private void 	onLayerChanged( GameObject oObj, int previousLayer )
	{
		_hand.item.layer = _arrowLeft.item.layer = _arrowRight.item.layer = oObj.layer;
	}
	private void 	onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{
		update_presentation();
	}
	/// <summary>
	/// Copies the row's transparency onto the buttons. The next update_presentation overwrites it
	/// with 0 or 0.5 unless DisableAllInteraction has been called.
	/// </summary>
	private void 	onTransparencyChanged( float transparency )
	{
		_hand.item.transparency = _arrowLeft.item.transparency = _arrowRight.item.transparency = transparency;
	}
	/// <summary>
	/// Lays out the buttons for the base item's current visual style. Unless interaction is
	/// preserved, it then applies the hide and disable flags, and it finally updates the base row.
	/// Styles other than the three handled leave the buttons where they are.
	/// </summary>
	private void 	update_presentation()
	{
		switch( item.eVisualStyle )
		{
		case syvelinGui3dItem.EVisualStyle.RowStyle:
		{
			// All three buttons get the same size from the row width and are packed against the
			// right edge. With row width W and button width c, right sits at W−c, hand at W−2c and
			// left at W−3c; for W=300 and c=40 that is 260, 220 and 180. Each y of -H/2 + h/2
			// lines the button's middle up with the row's.
			Vector3 		vRowSize = _baseItem.item.size;

			// [-][ ][ ]
			_arrowRight.item.size = msUtility.CalculateComponentSize( _baseItem.item.size.x, 3 );
			_arrowRight.item.mesh.scale = msUtility.CalculateScale( _arrowRight.item.size, 0.75f );
			Vector3 			vRightIconPos = this._arrowRight.item.gameObject.transform.localPosition;
			this._arrowRight.item.gameObject.transform.localPosition = new Vector3(vRowSize.x - _arrowRight.item.size.x, (-vRowSize.y/2.0f) + _arrowRight.item.size.y /2, vRightIconPos.z);
			_arrowRight.item.mesh.Update();

			// [ ][-][ ]
			this._hand.item.size = msUtility.CalculateComponentSize( _baseItem.item.size.x, 3 );
			_hand.item.mesh.scale = msUtility.CalculateScale( _hand.item.size, 0.75f );
			Vector3 			vHandIconPos = this._hand.item.gameObject.transform.localPosition;
			this._hand.item.gameObject.transform.localPosition = new Vector3(vRowSize.x - _hand.item.size.x - _arrowRight.item.size.x, (-vRowSize.y/2.0f) + _hand.item.size.y /2, vHandIconPos.z);
			_hand.item.mesh.Update();

			// [ ][ ][-]
			this._arrowLeft.item.size = msUtility.CalculateComponentSize( _baseItem.item.size.x, 3 );
			this._arrowLeft.item.mesh.scale = msUtility.CalculateScale( _arrowLeft.item.size, 0.75f );
			Vector3 			vLeftIconPos = this._arrowLeft.item.gameObject.transform.localPosition;
			// Subtracting the hand width twice matches subtracting hand plus right arrow, since
			// all three sizes come from the same call with the same arguments.
			this._arrowLeft.item.gameObject.transform.localPosition = new Vector3(vRowSize.x - _arrowLeft.item.size.x - _hand.item.size.x - _hand.item.size.x, (-vRowSize.y/2.0f) + _arrowLeft.item.size.y /2, vLeftIconPos.z);
			_arrowLeft.item.mesh.Update();

			// The base text's x offset and the three button widths are passed with the row width
			// to TextOverFlowScale. The result is stored as the base row's overflowScale before
			// the text is redrawn.
			List<float>		_texts = new List<float>();
			_texts.Add( _baseItem.text.offset.x );
			_texts.Add( this._arrowLeft.item.size.x ); 
			_texts.Add( this._hand.item.size.x ); 
			_texts.Add(  this._arrowRight.item.size.x ); 
			_baseItem.overflowScale = msUtility.TextOverFlowScale( _texts, _baseItem.item.size.x );

			_baseItem.text.Update();
			break;
		}
		case syvelinGui3dItem.EVisualStyle.IconStyle:
		{
			Vector3 		vRowSize = _baseItem.item.size;

			// Only the button matching the current value stays active. With no selection
			// (unknown), the active flags are left as they were.
			switch( this.GetValueAsEnum() )
			{
			case EShutterState.left:
				this._arrowLeft.item.isActive = true;
				this._hand.item.isActive = false;
				this._arrowRight.item.isActive = false;
				break;
			case EShutterState.center:
				this._arrowLeft.item.isActive = false;
				this._hand.item.isActive = true;
				this._arrowRight.item.isActive = false;
				break;
			case EShutterState.right:
				this._arrowLeft.item.isActive = false;
				this._hand.item.isActive = false;
				this._arrowRight.item.isActive = true;
				break;
			default:
				break;
			}

			// [-]
			this._arrowRight.item.size = new Vector3( _baseItem.item.size.y, _baseItem.item.size.y );
			_arrowRight.item.mesh.scale = msUtility.CalculateScale( _arrowRight.item.size, 0.75f );
			Vector3 		vRightIconPos = this._arrowRight.item.gameObject.transform.localPosition;
			this._arrowRight.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x-_arrowRight.item.size.x)/2, (-vRowSize.y/2.0f) + _arrowRight.item.size.y /2, vRightIconPos.z);
			_arrowRight.item.mesh.Update();
			
			// [-]
			this._hand.item.size = this._arrowRight.item.size;
			_hand.item.mesh.scale = msUtility.CalculateScale( _hand.item.size, 0.75f );
			this._hand.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x-_hand.item.size.x)/2, (-vRowSize.y/2.0f) + _hand.item.size.y /2, _hand.item.transform.localPosition.z);
			_hand.item.mesh.Update();
			
			// [-]
			this._arrowLeft.item.size = this._arrowRight.item.size;
			this._arrowLeft.item.mesh.scale = msUtility.CalculateScale( _arrowLeft.item.size, 0.75f );
			this._arrowLeft.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x-_arrowLeft.item.size.x)/2, (-vRowSize.y/2.0f) + _arrowLeft.item.size.y /2, _arrowLeft.item.transform.localPosition.z);
			_arrowLeft.item.mesh.Update();
			break;
		}
		case syvelinGui3dItem.EVisualStyle.SummaryStyle:
		{
			// All buttons are reactivated, since icon style may have switched two of them off.
			if( _arrowLeft.item.isActive == false || _hand.item.isActive == false || _arrowRight.item.isActive == false )
			{
				_arrowLeft.item.isActive = true;
				_hand.item.isActive = true;
				_arrowRight.item.isActive = true;
			}

			Vector3			vItemSize = _baseItem.item.size;
			// [-]
			_arrowRight.item.size = new Vector3( _baseItem.item.size.x/3, _baseItem.item.size.y );
			_arrowRight.item.mesh.scale = msUtility.CalculateScale( _arrowRight.item.size, 0.75f );
			Vector3			vRightIconPos = _arrowRight.item.gameObject.transform.localPosition;
			_arrowRight.item.gameObject.transform.localPosition = new Vector3(0, (-vItemSize.y/2.0f) + _arrowRight.item.size.y /2.0f, vRightIconPos.z);
			_arrowRight.item.mesh.Update();
			
			// [/]
			_hand.item.size = _arrowRight.item.size;
			_hand.item.mesh.scale = msUtility.CalculateScale( _hand.item.size, 0.75f );
			Vector3			vHandIconPos = _hand.item.gameObject.transform.localPosition;
			_hand.item.gameObject.transform.localPosition = new Vector3( _arrowRight.item.gameObject.transform.localPosition.x + _hand.item.size.x, _arrowRight.item.gameObject.transform.localPosition.y, vHandIconPos.z);
			_hand.item.mesh.Update();
			
			// [-]
			_arrowLeft.item.size = _arrowRight.item.size;
			_arrowLeft.item.mesh.scale = msUtility.CalculateScale( _arrowLeft.item.size, 0.75f );
			Vector3			vLeftIconPos = _arrowLeft.item.gameObject.transform.localPosition;
			_arrowLeft.item.gameObject.transform.localPosition = new Vector3( _hand.item.gameObject.transform.localPosition.x + _arrowLeft.item.size.x, _arrowRight.item.gameObject.transform.localPosition.y, vLeftIconPos.z );
			_arrowLeft.item.mesh.Update();

			// A non-timer row in edit mode falls back to IconStyle here. The style is switched and
			// the method recurses to lay the buttons out for it, which also runs the flag block
			// and base update once. Then edit mode is cleared, the row returns to the main layer
			// and the overlay camera is hidden. Unlike setBaseItemUIView, this path leaves the
			// row's width and position unchanged.
			if( _isTimerRow == false && _editMode )
			{
				this.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
				this.update_presentation();
				_editMode = false;

				_baseItem.item.layer = syvelin.Unity.Gui.System.mainLayerID;
				syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);
			}
			break;
		}
		}

		// Skipped permanently once DisableAllInteraction has run, so the interactive flags it set
		// are not overwritten here.
		if( _preserveInteraction == false )
		{
			if( this._isHide == true )
			{
				_arrowLeft.item.mesh.isTrasparent = _hand.item.mesh.isTrasparent = _arrowRight.item.mesh.isTrasparent = true;
			}
			else
			{
				_arrowLeft.item.mesh.isTrasparent = _hand.item.mesh.isTrasparent = _arrowRight.item.mesh.isTrasparent = false;
			}
			if( this._isDisable == true )
			{
				_arrowLeft.item.transparency = _hand.item.transparency = _arrowRight.item.transparency = 0.5f;
				_arrowLeft.item.isInteractive = _hand.item.isInteractive = _arrowRight.item.isInteractive = false;
			}
			else
			{
				_arrowLeft.item.transparency = _hand.item.transparency = _arrowRight.item.transparency = 0.0f;
				_arrowLeft.item.isInteractive = _hand.item.isInteractive = _arrowRight.item.isInteractive = true;
			}
		}
		
		_baseItem.item.eVisualStyle = this.item.eVisualStyle;
		_baseItem.Update();
	}

	/// <summary>
	/// Derived only from the buttons' selected flags, checked right, then hand, then left, so if
	/// several are selected, right wins. Returns -1 when none is selected.
	/// </summary>
	public	int 	GetValue()
	{
		if( _arrowRight.selected == true ) return (int)EShutterState.right;
		else if( _hand.selected == true ) return (int)EShutterState.center;
		else if( _arrowLeft.selected == true ) return (int)EShutterState.left;
		return -1;
	}
	/// <summary>
	/// Same priority as GetValue, returning unknown when nothing is selected. update_presentation
	/// uses it to pick the visible button in icon style.
	/// </summary>
	public	EShutterState	GetValueAsEnum()
	{
		if( this._arrowRight.selected == true ) return EShutterState.right;
		else if( this._hand.selected == true ) return EShutterState.center;
		else if( this._arrowLeft.selected == true ) return EShutterState.left;
		return EShutterState.unknown;
	}
	/// <summary>
	/// For left, center or right, makes exactly one button selected and paints it with its
	/// IconModel's selected image, UV rectangle and colour, and paints the others with their normal
	/// ones. It then relays out. Any other value, including -1, changes no selection and only
	/// relays out. It does not raise onValueChangeCallback itself; the click handlers do that after
	/// calling it.
	/// </summary>
	public	void 	SetValue( int newValue )
	{
		Vector4 		uv_params = Vector4.zero;
		switch( newValue )
		{
		case (int)EShutterState.right:
			this._arrowRight.selected = true;
			this._hand.selected = false;
			this._arrowLeft.selected = false;
			
			this._arrowRight.item.mesh.texture = this._arrowRightIcon.IconSelected;
			uv_params = new Vector4( this._arrowRightIcon.IconSelectedTextureSize.x, this._arrowRightIcon.IconSelectedTextureSize.y, this._arrowRightIcon.IconSelectedTextureOffset.x, this._arrowRightIcon.IconSelectedTextureOffset.y );
			this._arrowRight.item.mesh.textureSize = new Vector2( uv_params.x, uv_params.y );
			this._arrowRight.item.mesh.textureOffset = new Vector2( uv_params.z, uv_params.w );
			this._arrowRight.item.mesh.color = (Color)this._arrowRightIcon.IconSelectedTextureColor;
			
			this._arrowLeft.item.mesh.texture = this._arrowLeftIcon.Icon;
			uv_params = new Vector4( this._arrowLeftIcon.IconTextureSize.x, this._arrowLeftIcon.IconTextureSize.y, this._arrowLeftIcon.IconTextureOffset.x, this._arrowLeftIcon.IconTextureOffset.y );
			this._arrowLeft.item.mesh.textureSize = new Vector2( uv_params.x, uv_params.y );
			this._arrowLeft.item.mesh.textureOffset = new Vector2( uv_params.z, uv_params.w );
			this._arrowLeft.item.mesh.color = (Color)this._arrowLeftIcon.IconTextureColor;
			
			this._hand.item.mesh.texture = this._handIcon.Icon;
			uv_params = new Vector4( this._handIcon.IconTextureSize.x, this._handIcon.IconTextureSize.y, this._handIcon.IconTextureOffset.x, this._handIcon.IconTextureOffset.y );
			this._hand.item.mesh.textureSize = new Vector2( uv_params.x, uv_params.y );
			this._hand.item.mesh.textureOffset = new Vector2( uv_params.z, uv_params.w );
			this._hand.item.mesh.color = (Color)this._handIcon.IconTextureColor;
			break;
		case (int)EShutterState.center:
			this._arrowRight.selected = false;
			this._hand.selected = true;
			this._arrowLeft.selected = false;
			
			this._hand.item.mesh.texture = this._handIcon.IconSelected;
			uv_params = new Vector4( this._handIcon.IconSelectedTextureSize.x, this._handIcon.IconSelectedTextureSize.y, this._handIcon.IconSelectedTextureOffset.x, this._handIcon.IconSelectedTextureOffset.y );
			this._hand.item.mesh.textureSize = new Vector2( uv_params.x, uv_params.y );
			this._hand.item.mesh.textureOffset = new Vector2( uv_params.z, uv_params.w );
			this._hand.item.mesh.color = (Color)this._handIcon.IconSelectedTextureColor;
			
			this._arrowLeft.item.mesh.texture = this._arrowLeftIcon.Icon;
			uv_params = new Vector4( this._arrowLeftIcon.IconTextureSize.x, this._arrowLeftIcon.IconTextureSize.y, this._arrowLeftIcon.IconTextureOffset.x, this._arrowLeftIcon.IconTextureOffset.y );
			this._arrowLeft.item.mesh.textureSize = new Vector2( uv_params.x, uv_params.y );
			this._arrowLeft.item.mesh.textureOffset = new Vector2( uv_params.z, uv_params.w );
			this._arrowLeft.item.mesh.color = (Color)this._arrowLeftIcon.IconTextureColor;
			
			this._arrowRight.item.mesh.texture = this._arrowRightIcon.Icon;
			uv_params = new Vector4( this._arrowRightIcon.IconTextureSize.x, this._arrowRightIcon.IconTextureSize.y, this._arrowRightIcon.IconTextureOffset.x, this._arrowRightIcon.IconTextureOffset.y );
			this._arrowRight.item.mesh.textureSize = new Vector2( uv_params.x, uv_params.y );
			this._arrowRight.item.mesh.textureOffset = new Vector2( uv_params.z, uv_params.w );
			this._arrowRight.item.mesh.color = (Color)this._arrowRightIcon.IconTextureColor;
			break;
		case (int)EShutterState.left:
			this._arrowRight.selected = false;
			this._hand.selected = false;
			this._arrowLeft.selected = true;
			
			this._arrowLeft.item.mesh.texture = this._arrowLeftIcon.IconSelected;
			uv_params = new Vector4( this._arrowLeftIcon.IconSelectedTextureSize.x, this._arrowLeftIcon.IconSelectedTextureSize.y, this._arrowLeftIcon.IconSelectedTextureOffset.x, this._arrowLeftIcon.IconSelectedTextureOffset.y );
			this._arrowLeft.item.mesh.textureSize = new Vector2( uv_params.x, uv_params.y );
			this._arrowLeft.item.mesh.textureOffset = new Vector2( uv_params.z, uv_params.w );
			this._arrowLeft.item.mesh.color = (Color)this._arrowLeftIcon.IconSelectedTextureColor;
			
			this._arrowRight.item.mesh.texture = this._arrowRightIcon.Icon;
			uv_params = new Vector4( this._arrowRightIcon.IconTextureSize.x, this._arrowRightIcon.IconTextureSize.y, this._arrowRightIcon.IconTextureOffset.x, this._arrowRightIcon.IconTextureOffset.y );
			this._arrowRight.item.mesh.textureSize = new Vector2( uv_params.x, uv_params.y );
			this._arrowRight.item.mesh.textureOffset = new Vector2( uv_params.z, uv_params.w );
			this._arrowRight.item.mesh.color = (Color)this._arrowRightIcon.IconTextureColor;
			
			this._hand.item.mesh.texture = this._handIcon.Icon;
			uv_params = new Vector4( this._handIcon.IconTextureSize.x, this._handIcon.IconTextureSize.y, this._handIcon.IconTextureOffset.x, this._handIcon.IconTextureOffset.y );
			this._hand.item.mesh.textureSize = new Vector2( uv_params.x, uv_params.y );
			this._hand.item.mesh.textureOffset = new Vector2( uv_params.z, uv_params.w );
			this._hand.item.mesh.color = (Color)this._handIcon.IconTextureColor;
			break;
		}
		update_presentation();
	}
	/// <summary>
	/// Stores the three icon models and paints the buttons for the given state, then pushes each
	/// mesh change with mesh.Update. It only paints: selected flags are untouched and no relayout
	/// runs, so GetValue still reports the earlier selection. For unknown or any other state, the
	/// models are stored but nothing is repainted.
	/// </summary>
	public	void 	SetIcons( IconModel leftIcon, IconModel handIcon, IconModel rightIcon, EShutterState state )
	{
		this._arrowLeftIcon = leftIcon;
		this._handIcon = handIcon;
		this._arrowRightIcon = rightIcon;

		switch( state )
		{
		case EShutterState.center:
			this._hand.item.mesh.texture = this._handIcon.IconSelected;
			Vector4 			uvCenterTransform = new Vector4( this._handIcon.IconSelectedTextureSize.x, this._handIcon.IconSelectedTextureSize.y, this._handIcon.IconSelectedTextureOffset.x, this._handIcon.IconSelectedTextureOffset.y );
			this._hand.item.mesh.textureSize = new Vector2( uvCenterTransform.x, uvCenterTransform.y );
			this._hand.item.mesh.textureOffset = new Vector2( uvCenterTransform.z, uvCenterTransform.w );
			this._hand.item.mesh.color = (Color)this._handIcon.IconSelectedTextureColor;
			
			this._arrowLeft.item.mesh.texture = this._arrowLeftIcon.Icon;
			uvCenterTransform = new Vector4( this._arrowLeftIcon.IconTextureSize.x, this._arrowLeftIcon.IconTextureSize.y, this._arrowLeftIcon.IconTextureOffset.x, this._arrowLeftIcon.IconTextureOffset.y );
			this._arrowLeft.item.mesh.textureSize = new Vector2( uvCenterTransform.x, uvCenterTransform.y );
			this._arrowLeft.item.mesh.textureOffset = new Vector2( uvCenterTransform.z, uvCenterTransform.w );
			this._arrowLeft.item.mesh.color = (Color)this._arrowLeftIcon.IconTextureColor;
			
			this._arrowRight.item.mesh.texture = this._arrowRightIcon.Icon;
			uvCenterTransform = new Vector4( this._arrowRightIcon.IconTextureSize.x, this._arrowRightIcon.IconTextureSize.y, this._arrowRightIcon.IconTextureOffset.x, this._arrowRightIcon.IconTextureOffset.y );
			this._arrowRight.item.mesh.textureSize = new Vector2( uvCenterTransform.x, uvCenterTransform.y );
			this._arrowRight.item.mesh.textureOffset = new Vector2( uvCenterTransform.z, uvCenterTransform.w );
			this._arrowRight.item.mesh.color = (Color)this._arrowRightIcon.IconTextureColor;
			
			this._hand.item.mesh.Update();
			this._arrowLeft.item.mesh.Update();
			this._arrowRight.item.mesh.Update();
			break;
		case EShutterState.left:
			this._arrowLeft.item.mesh.texture = this._arrowLeftIcon.IconSelected;
			Vector4 			uvLeftTransform = new Vector4( this._arrowLeftIcon.IconSelectedTextureSize.x, this._arrowLeftIcon.IconSelectedTextureSize.y, this._arrowLeftIcon.IconSelectedTextureOffset.x, this._arrowLeftIcon.IconSelectedTextureOffset.y );
			this._arrowLeft.item.mesh.textureSize = new Vector2( uvLeftTransform.x, uvLeftTransform.y );
			this._arrowLeft.item.mesh.textureOffset = new Vector2( uvLeftTransform.z, uvLeftTransform.w );
			this._arrowLeft.item.mesh.color = (Color)this._arrowLeftIcon.IconSelectedTextureColor;
			
			this._arrowRight.item.mesh.texture = this._arrowRightIcon.Icon;
			uvLeftTransform = new Vector4( this._arrowRightIcon.IconTextureSize.x, this._arrowRightIcon.IconTextureSize.y, this._arrowRightIcon.IconTextureOffset.x, this._arrowRightIcon.IconTextureOffset.y );
			this._arrowRight.item.mesh.textureSize = new Vector2( uvLeftTransform.x, uvLeftTransform.y );
			this._arrowRight.item.mesh.textureOffset = new Vector2( uvLeftTransform.z, uvLeftTransform.w );
			this._arrowRight.item.mesh.color = (Color)this._arrowRightIcon.IconTextureColor;
			
			this._hand.item.mesh.texture = this._handIcon.Icon;
			uvLeftTransform = new Vector4( this._handIcon.IconTextureSize.x, this._handIcon.IconTextureSize.y, this._handIcon.IconTextureOffset.x, this._handIcon.IconTextureOffset.y );
			this._hand.item.mesh.textureSize = new Vector2( uvLeftTransform.x, uvLeftTransform.y );
			this._hand.item.mesh.textureOffset = new Vector2( uvLeftTransform.z, uvLeftTransform.w );
			this._hand.item.mesh.color = (Color)this._handIcon.IconTextureColor;
			
			this._hand.item.mesh.Update();
			this._arrowLeft.item.mesh.Update();
			this._arrowRight.item.mesh.Update();
			break;
		case EShutterState.right:
			this._arrowRight.item.mesh.texture = this._arrowRightIcon.IconSelected;
			Vector4 			uvRightTransform = new Vector4( this._arrowRightIcon.IconSelectedTextureSize.x, this._arrowRightIcon.IconSelectedTextureSize.y, this._arrowRightIcon.IconSelectedTextureOffset.x, this._arrowRightIcon.IconSelectedTextureOffset.y );
			this._arrowRight.item.mesh.textureSize = new Vector2( uvRightTransform.x, uvRightTransform.y );
			this._arrowRight.item.mesh.textureOffset = new Vector2( uvRightTransform.z, uvRightTransform.w );
			this._arrowRight.item.mesh.color = (Color)this._arrowRightIcon.IconSelectedTextureColor;
			
			this._arrowLeft.item.mesh.texture = this._arrowLeftIcon.Icon;
			uvRightTransform = new Vector4( this._arrowLeftIcon.IconTextureSize.x, this._arrowLeftIcon.IconTextureSize.y, this._arrowLeftIcon.IconTextureOffset.x, this._arrowLeftIcon.IconTextureOffset.y );
			this._arrowLeft.item.mesh.textureSize = new Vector2( uvRightTransform.x, uvRightTransform.y );
			this._arrowLeft.item.mesh.textureOffset = new Vector2( uvRightTransform.z, uvRightTransform.w );
			this._arrowLeft.item.mesh.color = (Color)this._arrowLeftIcon.IconTextureColor;
			
			this._hand.item.mesh.texture = this._handIcon.Icon;
			uvRightTransform = new Vector4( this._handIcon.IconTextureSize.x, this._handIcon.IconTextureSize.y, this._handIcon.IconTextureOffset.x, this._handIcon.IconTextureOffset.y );
			this._hand.item.mesh.textureSize = new Vector2( uvRightTransform.x, uvRightTransform.y );
			this._hand.item.mesh.textureOffset = new Vector2( uvRightTransform.z, uvRightTransform.w );
			this._hand.item.mesh.color = (Color)this._handIcon.IconTextureColor;
			
			this._hand.item.mesh.Update();
			this._arrowLeft.item.mesh.Update();
			this._arrowRight.item.mesh.Update();
			break;
		}
	}

	/// <summary>
	/// Sets the row item and all three buttons to non-interactive for true and interactive for
	/// false. Either way _preserveInteraction becomes true and nothing here resets it, so from then
	/// on update_presentation no longer applies hide or disable to the buttons.
	/// </summary>
	public	void	DisableAllInteraction( bool value )
	{
		item.isInteractive = !value;
		_arrowLeft.item.isInteractive = !value;
		_arrowRight.item.isInteractive = !value;
		_hand.item.isInteractive = !value;
		_preserveInteraction = true;
	}

	/// <summary>
	/// Toggles a non-timer row between compact IconStyle and a SummaryStyle three times as wide on
	/// the overlay layer. The point at half width and half height stays fixed in world space. Timer
	/// rows and rows in any other style are left alone.
	/// </summary>
	private	void		setBaseItemUIView()
	{
		if( _isTimerRow == false )
		{
			if( _baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle )
			{
				_baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
				_baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
				Vector3		vBaseItemPosition = _baseItem.item.transform.position;
				// That point is the world position plus half the size, scaled by lossyScale, to
				// the right and down. With lossyScale 1, position (0,0) and size 100 by 40, the
				// point is (50,−20); after widening to 300, the new position is (50−150, −20+20) =
				// (−100, 0). The row therefore grows equally on both sides, keeps its y, and moves
				// 0.1 lower in z.
				vBaseItemPosition = new Vector3(vBaseItemPosition.x + (_baseItem.item.size.x/2.0f * _baseItem.item.transform.lossyScale.x), vBaseItemPosition.y - (_baseItem.item.size.y/2.0f * _baseItem.item.transform.lossyScale.y));
				_baseItem.item.size = new Vector3( _baseItem.item.size.x * 3, _baseItem.item.size.y );
				_baseItem.item.transform.position = new Vector3(vBaseItemPosition.x - (_baseItem.item.size.x/2.0f * _baseItem.item.transform.lossyScale.x), (vBaseItemPosition.y + _baseItem.item.size.y/2.0f * _baseItem.item.transform.lossyScale.y), _baseItem.item.transform.position.z - 0.1f);
				_baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
				// The overlay camera is shown with _onOverlayEvent as its handler, which is how a
				// later overlay event collapses the row again.
				syvelin.Unity.Gui.System.ShowOverlayCamera(true, true, _onOverlayEvent);
				_baseItem.Update();
			}
			else if( _baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle )
			{
				// Reverses the widening: back to the main layer, overlay hidden, width divided by
				// 3 around the same point, and z raised by 0.1. From (−100,0) at width 300, the
				// row returns to (0,0) at width 100.
				_baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
				_baseItem.item.layer = syvelin.Unity.Gui.System.mainLayerID;
				syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);
				Vector3		vBaseItemPosition = _baseItem.item.transform.position;
				vBaseItemPosition = new Vector3( vBaseItemPosition.x + (_baseItem.item.size.x/2.0f * _baseItem.item.transform.lossyScale.x), vBaseItemPosition.y - (_baseItem.item.size.y/2.0f * _baseItem.item.transform.lossyScale.y));
				_baseItem.item.size = new Vector3( _baseItem.item.size.x / 3, _baseItem.item.size.y );
				_baseItem.item.transform.position = new Vector3(vBaseItemPosition.x - (_baseItem.item.size.x/2.0f * _baseItem.item.transform.lossyScale.x), (vBaseItemPosition.y + _baseItem.item.size.y/2.0f * _baseItem.item.transform.lossyScale.y), _baseItem.item.transform.position.z + 0.1f);
				_baseItem.Update();
			}
		}
	}
	
	/// <summary>
	/// Created along with this controller. The three buttons below stay null until onAwake builds
	/// them.
	/// </summary>
	private	syvelinGui3dEveRowProController	_baseItem = new syvelinGui3dEveRowProController();
	private syvelinIGui3dButtonProController	_arrowLeft;
	private syvelinIGui3dButtonProController	_arrowRight;
	private syvelinIGui3dButtonProController	_hand;
	
	private	IconModel					_arrowLeftIcon = new IconModel();
	private	IconModel					_arrowRightIcon = new IconModel();
	private	IconModel					_handIcon = new IconModel();

	/// <summary>
	/// Set by DisableAllInteraction and never cleared in this class.
	/// </summary>
	private	bool						_preserveInteraction = false;
	private	bool						_isTimerRow = false;
	/// <summary>
	/// Flipped after each non-timer click and by the overlay event, and cleared when
	/// update_presentation drops a summary row back to icon style.
	/// </summary>
	private	bool						_editMode = false;
	private bool						_isTimerMode = false;
	/// <summary>
	/// Assigned in onAwake and null before it.
	/// </summary>
	private OverlayLayerEvent			_onOverlayEvent;
	private float						_zHeight;
	private syvelinGui3dEveRowShutterProEvent	_onValueChangeCallback;
	private syvelinGui3dEveRowChildComponentProEvent	_onClickComponentCallback;
	private syvelinGui3dEveRowProEvent		_onClickedCallback;
	private	bool						_isHide;
	private	bool						_isDisable;
}
