/*
 * Builds a row made of a base row controller plus one child button, and routes the button's clicks
 * to one of two caller-supplied callbacks. onAwake sets up the base row, subscribes to its screen,
 * layer, size and transparency notifications, then creates the button and parents it under the
 * row. It must run before Update or SetIcon, which both dereference the button. Every size or
 * screen change reruns update_presentation, which sizes and places the button according to the
 * row's visual style and then refreshes the base row. Layer and transparency changes on the row
 * are copied onto the button so the two stay in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRowCheckInProController : syvelinIGui3dEveRowCheckInProController, syvelinIGui3dBaseController
{
	private syvelinGui3dEveRowProController			_baseItem			= new syvelinGui3dEveRowProController();
	private syvelinIGui3dButtonProController		_checkInButton;
	private IconModel									_icon;
	private syvelinGui3dEveRowCheckInProEvent		_onCheckInPopUpClick;
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;

	/// <summary>
	/// Chooses the click route: false raises onCheckInPopUpClick with this row, true calls
	/// onClickComponentCallback instead.
	/// </summary>
	private bool 								_isTimerMode = false;
	private bool								_isDisable = false ;
	private bool								_isHide	= false;

	/// <summary>
	/// Depth offset given to the button in onAwake; it is written once there and only read through
	/// zHeight.
	/// </summary>
	private float								_zHeight;

	public syvelinGui3dEveRowCheckInProEvent onCheckInPopUpClick
    {
        get { return _onCheckInPopUpClick; }
        set { _onCheckInPopUpClick = value; }
    }    
	
   public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
		get { return _onClickComponentCallback; }
		set { _onClickComponentCallback = value; }
	}

   public bool isFeedbackBarVisible
   {
       get { return _baseItem.isFeedbackBarVisible; }
       set { _baseItem.isFeedbackBarVisible = value; }
   }

    public bool isArrowSubMenuVisible
    {
        get { return _baseItem.isArrowSubMenuVisible; }
        set { _baseItem.isArrowSubMenuVisible = value; }
    }

	public bool isTimerMode
	{
		get { return _isTimerMode;}
		set { _isTimerMode = value; }
	}

	public bool IsDisable
	{
		get { return _isDisable; }
		set { _isDisable = value; }
	}

	public bool IsHide
	{
		get { return _isHide; }
		set { _isHide = value; }
	}

	public syvelinGui3dEveRowProController baseItemRow
	{
	    get { return _baseItem; }
	}

	public syvelinIGui3dItem item
	{
	    get { return _baseItem.item; }
	}
	
	public syvelinIGui3dMeshText text
	{
		get { return _baseItem.text; }
	}

	public float zHeight
	{
		get { return _zHeight;}
	}

	public void Update()
	{
		update_presentation();
	}
	
	public void onAwake( MonoBehaviour behaviour )
	{	
		_baseItem.onAwake( behaviour );

		// Each of these notifications leads back into this controller, so later changes to the
		// row's size, screen, layer or transparency reach the button.
		_baseItem.item.onScreenChangedCallback   += onScreenChanged;
		_baseItem.item.onLayerChangedCallback    += onLayerChanged;
		_baseItem.item.onSizeChangedCallback     += onSizeChanged;
		_baseItem.item.onTransparencyCallback    += onTransparencyChanged;

		_baseItem.text.anchor = TextAnchor.MiddleLeft;
		_baseItem.item.mesh.textureSize = new Vector2( 1, 2 );

		Vector3 leftPos			= new Vector3( 0, 0, -0.001f);

		// The button only exists from here on, so every member that touches _checkInButton needs
		// onAwake to have run first.
		_checkInButton = syvelin.Unity.Gui.System.CreateButton();
		_checkInButton.item.gameObject.transform.parent = _baseItem.item.transform;
		// Keeps the button's current x and y and only moves it to z -0.001; update_presentation
		// later sets x and y from the row's size.
		_checkInButton.item.gameObject.transform.localPosition = new Vector3( _checkInButton.item.gameObject.transform.localPosition.x, _checkInButton.item.gameObject.transform.localPosition.y, leftPos.z );
		_checkInButton.text.text = string.Empty;
		_checkInButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture;
		_checkInButton.item.mesh.color = Color.white;

		// Plain assignment replaces any graphics-state handler already on the button, and the
		// empty body ignores those state changes.
		_checkInButton.onGfxStateCallback = delegate ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
		};

		// Either callback may be null; a missing one makes the click do nothing rather than
		// falling back to the other route.
		_checkInButton.onClickedCallback += delegate ( syvelinIGui3dButtonProController sender ) {
			if(_isTimerMode==false)
			{
				if( _onCheckInPopUpClick != null )
				{
					_onCheckInPopUpClick( this );
				}
			}
			else
			{
				if(_onClickComponentCallback!=null)
				{
					_onClickComponentCallback() ;
				}
			}
		};

		_zHeight = leftPos.z;
	}
	
	public void onDestroy()
	{
		_baseItem.onDestroy();
	}
	
	private void onScreenChanged( float w, float h )
	{
		update_presentation();
	}
	
	/// <summary>
	/// Takes the layer from the object that changed, ignoring previousLayer, and applies it to both
	/// row and button.
	/// </summary>
	private void onLayerChanged( GameObject oObj, int previousLayer )
	{
		int layer = oObj.layer;

		_baseItem.item.layer = layer;
		_checkInButton.item.layer = layer;
	}
	
	private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{
		update_presentation();
	}
	
	private void onTransparencyChanged( float transparency )
	{
		// Chained assignment: the row gets the new transparency first and the button receives the
		// same value.
		_checkInButton.item.transparency = _baseItem.item.transparency = transparency;
	}

	private void update_presentation()
	{
		// Only these three styles resize or move the button; any other style leaves it as it was
		// and just refreshes the base row below.
		switch ( _baseItem.item.eVisualStyle)
		{
			case syvelinGui3dItem.EVisualStyle.RowStyle:
				Vector3 leftSize = _baseItem.item.size;
				_checkInButton.item.size = msUtility.CalculateComponentSize(leftSize.x,1);
				// Offsets the button by row width minus button width in x and centres it
				// vertically: a 4 x 1 row with a 0.5 x 0.5 button gives (3.5, -0.25).
				_checkInButton.item.gameObject.transform.localPosition = new Vector3( 
			                                                         leftSize.x - _checkInButton.item.size.x,
			                                                         -leftSize.y / 2 + _checkInButton.item.size.y / 2 , -0.001f);
				_checkInButton.item.mesh.scale = msUtility.CalculateScale( _checkInButton.item.size , 0.75f );
				_checkInButton.item.mesh.Update();
				
				// The text offset and the button width are passed with the row width so
				// msUtility.TextOverFlowScale can compute overflowScale from the space they take;
				// text.Update then applies it.
				List<float> lComponentWidth = new List<float>();
				lComponentWidth.Add(_baseItem.text.offset.x);
				lComponentWidth.Add(_checkInButton.item.size.x);
				_baseItem.overflowScale = msUtility.TextOverFlowScale(lComponentWidth , _baseItem.item.size.x); 
				_baseItem.text.Update();
				break;
			case syvelinGui3dItem.EVisualStyle.IconStyle:
				Vector3 iconSize = _baseItem.item.size;

				// In icon style the button takes the row's full size, so both centring offsets
				// come to zero when the size reads back as set, e.g. a 2 x 2 row gives (0, 0).
				_checkInButton.item.size = iconSize;
				_checkInButton.item.gameObject.transform.localPosition = new Vector3( 
					(_baseItem.item.size.x - _checkInButton.item.size.x) / 2, 
					-(iconSize.y - _checkInButton.item.size.y) / 2, -0.001f);
				_checkInButton.item.mesh.scale = msUtility.CalculateScale( _checkInButton.item.size , 0.75f );
				_checkInButton.item.mesh.Update();
				break;
			// Summary style places the button exactly as icon style does: full row size, zero x
			// and y offset.
			case syvelinGui3dItem.EVisualStyle.SummaryStyle:
				
				Vector3 summarySize = _baseItem.item.size;
				
				_checkInButton.item.size = summarySize;
				_checkInButton.item.gameObject.transform.localPosition = new Vector3( 
					(_baseItem.item.size.x - _checkInButton.item.size.x) / 2, 
					-(summarySize.y - _checkInButton.item.size.y) / 2, -0.001f);
				_checkInButton.item.mesh.scale = msUtility.CalculateScale( _checkInButton.item.size , 0.75f );
				_checkInButton.item.mesh.Update();
				break;
			default:
				break;
		}
		_baseItem.item.eVisualStyle =  item.eVisualStyle;
		// Runs after the switch for every style, including ones the switch does not handle.
		_baseItem.Update();
	}

	/// <summary>
	/// A null icon is stored but leaves the button's texture, size, offset and colour untouched; a
	/// non-null one replaces all four and rebuilds the mesh.
	/// </summary>
	public void SetIcon(IconModel icon)
	{
		_icon = icon;
		if( icon != null)
		{	
			_checkInButton.item.mesh.texture = _icon.Icon;
			_checkInButton.item.mesh.textureSize = _icon.IconTextureSize;
			_checkInButton.item.mesh.textureOffset = _icon.IconTextureOffset;
			_checkInButton.item.mesh.color = _icon.IconTextureColor;
			_checkInButton.item.mesh.Update();	
		}	
	}
}
