/*
 * Wraps a row controller and lays one button over it, sized and placed according to the row's
 * visual style. onAwake must run first: it sets up the inner row, creates the button as its child,
 * hooks the screen, layer, size and transparency events and sets the depth. A click calls
 * onListViewPopUpClick with this controller, or in timer mode the parameterless
 * onClickComponentCallback instead. Update and the size and screen events run update_presentation,
 * which places the button and then updates the inner row.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRowListViewProController : syvelinIGui3dEveRowListViewProController, syvelinIGui3dBaseController
{
	//internal variables

	private syvelinGui3dEveRowProController _baseItem=new syvelinGui3dEveRowProController();
	private syvelinIGui3dButtonProController _listViewButton;
	private IconModel _icon;

	private bool _isDisable;
	private bool _isHide;
	private float _zHeight;

	#region public declaration
	private syvelinGui3dEveRowListViewProEvent _onListViewPopUpClick;
	public syvelinGui3dEveRowListViewProEvent onListViewPopUpClick
	{
		set
		{
			_onListViewPopUpClick = value ;
		}
		get
		{
			return _onListViewPopUpClick ;
		}
	}

	public syvelinGui3dEveRowProController baseItemRow
	{
		get
		{
			return _baseItem;
		}
	}
	#endregion

	#region syvelinIGui3dBaseController
	public syvelinIGui3dItem item
	{
		get
		{
			return _baseItem.item;
		}
	}
	
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _baseItem.text;
		}
	}
	
	/// <summary>
	/// Returns the fixed -0.001 set in onAwake and does not add the inner row's depth.
	/// </summary>
	public float zHeight
	{

		get
		{
			return _zHeight;
		}
	}
	#endregion

	#region syvelinIGui3dControllableObject
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
	{
		get
		{
			return _onClickComponentCallback;
		}
		set
		{
			_onClickComponentCallback = value;
		}
	}


	/// <summary>
	/// Decides which callback a button click raises.
	/// </summary>
	private bool _isTimerMode;
	public  bool isTimerMode
	{
		get
		{
			return _isTimerMode;
		}

		set
		{
			_isTimerMode = value;
		}
	}

	public bool isFeedbackBarVisible
	{
		get
		{
			return _baseItem.isFeedbackBarVisible;
		}
		set
		{
			_baseItem.isFeedbackBarVisible = value;
		}
	}
	
	public bool isArrowSubMenuVisible
	{
		get
		{
			return _baseItem.isArrowSubMenuVisible; 
		}
		set
		{
			_baseItem.isArrowSubMenuVisible = value;
		}
	}

	/// <summary>
	/// IsDisable and IsHide are only stored; nothing in this class reads them.
	/// </summary>
	public bool IsDisable
	{
		get
		{
			return _isDisable;
		}
		set
		{
			_isDisable = value;
		}
	}


	public bool IsHide
	{
		get
		{
			return _isHide;
		}
		set
		{
			_isHide=value;
		}
	}
	#endregion
	
	#region lifeCycle
	public void Update()
	{
		update_presentation();
	}
	
	
	public void onAwake(MonoBehaviour behaviour)
	{
		_baseItem.onAwake(behaviour);

		_baseItem.item.onScreenChangedCallback+=onScreenChanged;
		_baseItem.item.onLayerChangedCallback+=onLayerChanged;
		_baseItem.item.onSizeChangedCallback+=onSizeChanged;
		_baseItem.item.onTransparencyCallback+=onTransparencyChanged;
		
		_baseItem.text.anchor=TextAnchor.MiddleLeft;
		
		_baseItem.item.mesh.textureSize =new Vector2(1f,2f);

		// The button's depth in front of the row, which also becomes zHeight.
		Vector3 createPos = new Vector3(0f,0f,-0.001f);

		{
			_listViewButton = syvelin.Unity.Gui.System.CreateButton();
			
			_listViewButton.item.gameObject.transform.parent = _baseItem.item.transform;
			_listViewButton.item.gameObject.transform.localPosition = new Vector3(_listViewButton.item.gameObject.transform.localPosition.x,_listViewButton.item.gameObject.transform.localPosition.y,createPos.z);
			_listViewButton.text.text = string.Empty;
			_listViewButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture;
			_listViewButton.item.mesh.color = Color.white;
			
			// Assignment replaces any existing state handler with an empty one.
			_listViewButton.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState)
			{			
			};
			
			// Timer mode picks the callback; either one is skipped when null.
			_listViewButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
			{
				if(_isTimerMode == false)
				{
					if(_onListViewPopUpClick!=null)
					{
						_onListViewPopUpClick(this);
					}
				}
				else
				{
					if(_onClickComponentCallback!=null)
						_onClickComponentCallback();
				}

			};
		}

		_zHeight=createPos.z;
	}
	
	public void onDestroy()
	{
		_baseItem.onDestroy();
	}
	
	#endregion
	
	#region internal methods
	private void onScreenChanged(float w,float h)
	{
		update_presentation();
	}
	
	private void onLayerChanged(GameObject oObj,int previousLayer)
	{
		_listViewButton.item.layer=_baseItem.item.layer=oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
		_listViewButton.item.transparency=_baseItem.item.transparency=transparency;
	}	

	private void update_presentation()
	{
		// The row style right-aligns a computed-size button; the icon and summary styles stretch
		// it over the whole item; any other style leaves the button as it was.
		switch (_baseItem.item.eVisualStyle) {
		case syvelinGui3dItem.EVisualStyle.RowStyle:
		{
			Vector3 rootSize = _baseItem.item.size;
			_listViewButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
			// Right edge, vertically centred: a 400x60 row with a 50x50 button gives x = 350 and y
			// = -30+25 = -5.
			_listViewButton.item.gameObject.transform.localPosition = new Vector3(rootSize.x - _listViewButton.item.size.x ,  -rootSize.y / 2f + _listViewButton.item.size.y / 2f ,-0.001f);
			_listViewButton.item.mesh.scale = msUtility.CalculateScale(_listViewButton.item.size,0.75f);
			_listViewButton.item.mesh.Update();
			
			// Widths already used on the row (text left offset, button) go with the row width to
			// TextOverFlowScale, which sets the title's overflow scale.
			List<float> temp = new List<float>();
			temp.Add(_baseItem.text.offset.x);
			temp.Add(_listViewButton.item.size.x);
			_baseItem.overflowScale = msUtility.TextOverFlowScale(temp, _baseItem.item.size.x);
			_baseItem.text.Update();
		}
			break;
		case syvelinGui3dItem.EVisualStyle.IconStyle:
		{
			var rootSize = _baseItem.item.size;
			
			// The button equals the row size, so both centring offsets come out at zero.
			_listViewButton.item.size = rootSize;
			_listViewButton.item.gameObject.transform.localPosition = new Vector3( (_baseItem.item.size.x -_listViewButton.item.size.x )/2f , -(rootSize.y - _listViewButton.item.size.y)/2f,-0.001f);
			_listViewButton.item.mesh.scale = msUtility.CalculateScale(_listViewButton.item.size,0.75f);
			_listViewButton.item.mesh.Update();
		}
			break;
		case syvelinGui3dItem.EVisualStyle.SummaryStyle:
		{
			var rootSize = _baseItem.item.size;

			_listViewButton.item.size = rootSize;
			_listViewButton.item.gameObject.transform.localPosition = new Vector3( (_baseItem.item.size.x -_listViewButton.item.size.x )/2f , -(rootSize.y - _listViewButton.item.size.y)/2f,-0.001f);
			_listViewButton.item.mesh.scale = msUtility.CalculateScale(_listViewButton.item.size,0.75f);
			_listViewButton.item.mesh.Update();
		}
			break;

		default:
			break;
		}

		_baseItem.item.eVisualStyle = this.item.eVisualStyle;
		// The inner row refreshes its own layout only after the button has been placed.
		_baseItem.Update();
	}
	
	/// <summary>
	/// Keeps the model and applies its texture, atlas size, offset and colour to the button; a null
	/// model leaves the previous look.
	/// </summary>
	public void SetIcon(IconModel icon)
	{
		_icon=icon;
		if(icon!=null)
		{
			_listViewButton.item.mesh.texture=(Texture2D)_icon.Icon;
			_listViewButton.item.mesh.textureSize=_icon.IconTextureSize;
			_listViewButton.item.mesh.textureOffset=_icon.IconTextureOffset;
			_listViewButton.item.mesh.color=_icon.IconTextureColor;
			_listViewButton.item.mesh.Update();
		}
	}
	#endregion
}
