/*
 * Builds a list row with one chart button placed on a shared base row. The MonoBehaviour wrapper
 * creates the controller and forwards Awake and OnDestroy to it. onAwake wakes the base row,
 * left-aligns its text, hooks its screen, layer, size and transparency events, and parents a new
 * button under it. Size and screen changes and the IsHide and IsDisable setters rerun
 * update_presentation, which places the button for each visual style and applies the hidden and
 * disabled looks. Layer and transparency changes are copied to both the row and the button. A
 * click raises onChartPopUpClick, or in timer mode the child-component callback.
 */
using UnityEngine;
using System.Collections.Generic;

using syvelin.Unity;
using static syvelin.Utility;

//******************************************************************************
public class syvelinGui3dEveRowChartPro : MonoBehaviour 
{
	/// <summary>
	/// Created with the component, so it exists before Awake passes the behaviour to onAwake.
	/// </summary>
	private syvelinGui3dEveRowChartProController _controller = new syvelinGui3dEveRowChartProController();
	
	//---------------------------------------------------------
	public syvelinIGui3dEveRowChartProController syvelinController
	{
		get { return _controller; }	
	}
	
	//---------------------------------------------------------
	void Awake()
	{
		useGUILayout = false;
		
		_controller.onAwake(this);
	}
	
	//---------------------------------------------------------
	void OnDestroy()
	{
		_controller.onDestroy();
	}
}

//******************************************************************************
public class syvelinGui3dEveRowChartProController : syvelinIGui3dEveRowChartProController, syvelinIGui3dBaseController
{	
	/// <summary>
	/// Base row whose item, text and events the chart row reuses; the chart button hangs under its
	/// transform.
	/// </summary>
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	
	private syvelinIGui3dButtonProController 		_chartButton;
	private IconModel 							_chartIcon;
	/// <summary>
	/// Raised with this controller when the chart button is clicked outside timer mode; a null
	/// value means no handler runs.
	/// </summary>
	private syvelinGui3dEveRowChartProEvent 		_onChartPopUpClick			= null;
	
	//this is dispatch when Row click is performed	
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
	
	/// <summary>
	/// Set in onAwake to -0.001, whereas the button's actual z is derived by update_presentation
	/// from the row's own local z.
	/// </summary>
	private float 								_zHeight;
	
	private bool				_isHide				= false;
	private bool				_isDisable			= false;
	private bool 				_isTimerMode		= false;
	
	//---------------------------------------------------------
	public syvelinGui3dEveRowChartProEvent onChartPopUpClick
	{
		get { return _onChartPopUpClick; }	
		set { _onChartPopUpClick = value; }
	}
	
	//---------------------------------------------------------
	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
	{
		get { return _onClickComponentCallback; }	
		set { _onClickComponentCallback = value; }
	}
	
	//---------------------------------------------------------
	public syvelinGui3dEveRowProController baseItemRow
	{
		get { return _baseItem; }
	}
	
	//---------------------------------------------------------
	public syvelinIGui3dItem item
	{
		get { return _baseItem.item; }
	}
	
	//---------------------------------------------------------
	public syvelinIGui3dMeshText text
	{
		get { return _baseItem.text; }
	}
	
	//---------------------------------------------------------
	public float zHeight
	{
		get { return _zHeight; }
	}
	
	//---------------------------------------------------------
	public void Update()
	{
		update_presentation();
	}
	
	//---------------------------------------------------------
	public bool IsHide
	{
		get { return _isHide; }
		set 
		{
			// Only changes are applied: the base row receives the flag, then the button layout and
			// look are redone.
			if (_isHide != value)
			{
				_isHide = value;
				_baseItem.IsHide = value;
				
				update_presentation();
			}
		}
	}
	
	//---------------------------------------------------------
	public bool IsDisable
	{
		get { return _isDisable; }
		set 
		{
			if (_isDisable != value)
			{
				_isDisable = value;
				_baseItem.IsDisable = value;
				
				update_presentation();
			}
		}
	}
	
	//---------------------------------------------------------
	public bool isTimerMode{
		get { return _isTimerMode; }
		set { _isTimerMode = value; }
	}
	
	//---------------------------------------------------------
	public void onAwake(MonoBehaviour behaviour)
	{
		// Woken first so its item exists before handlers are attached and the button is parented.
		_baseItem.onAwake(behaviour);
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;
		
		_baseItem.text.anchor = TextAnchor.MiddleLeft;		
		_baseItem.item.mesh.textureSize				= new Vector2(1f, 2f);
		Vector3 zShift = new Vector3(0f, 0f, -0.001f);
		
		//Button Chart
		_chartButton = syvelin.Unity.Gui.System.CreateButton();
		// No initial position is set here; update_presentation assigns the button's whole
		// localPosition.
		_chartButton.item.gameObject.transform.parent = _baseItem.item.transform;	
		_chartButton.text.text = string.Empty;
		// This is a plain assignment, so any earlier graphic-state handler on this button is
		// replaced by the empty one.
		_chartButton.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
		};

		_chartButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
            // Timer mode sends the click to the child-component callback instead of the chart
            // pop-up.
            if (!_isTimerMode)
            {
                if (_onChartPopUpClick != null)
                {
                    _onChartPopUpClick(this);
                }
            }
            else
            {
                //for dispatch event Click completed
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
		};

        _zHeight = zShift.z;
	}
	
	//---------------------------------------------------------
	public void onDestroy()
	{
		_baseItem.onDestroy();
	}

	//---------------------------------------------------------
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	//---------------------------------------------------------	
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{				
		// The row item and the button both take the layer of the object that changed;
		// previousLayer is not used.
		_baseItem.item.layer = _chartButton.item.layer = oObj.layer;				
	}
	
	//---------------------------------------------------------
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	//---------------------------------------------------------
	private void onTransparencyChanged(float transparency)
	{
		// Both the row and the button take the new transparency, but update_presentation later
		// sets the button's value back to 0 or 0.5 from _isDisable.
		_baseItem.item.transparency		= _chartButton.item.transparency = transparency;
	}
	
	//---------------------------------------------------------
	private void update_presentation()
	{				
		// SummaryStyle leaves the button untouched.
		switch(_baseItem.item.eVisualStyle)
		{
            case syvelinGui3dItem.EVisualStyle.RowStyle:
    			//1. CREM_Style - Button Chart
    			Vector3 components_row_size = _baseItem.item.size;
    			_chartButton.item.size = msUtility.CalculateComponentSize(components_row_size.x, 1);							
    			// In row style, x is the row width minus the button width, y is minus half the row
    			// height plus half the button height, and z is 0.001 below the row's own local z.
    			// Example: a 4 by 1 row at z 0 with a 0.5 by 0.5 button gives (3.5, -0.25,
    			// -0.001).
    			_chartButton.item.gameObject.transform.localPosition = new Vector3(components_row_size.x - _chartButton.item.size.x, (-(components_row_size.y / 2)) + (_chartButton.item.size.y / 2), (_baseItem.item.transform.localPosition.z - 0.001f));		
    			_chartButton.item.mesh.scale = msUtility.CalculateScale(_chartButton.item.size, 0.75f);
    			_chartButton.item.mesh.Update();
    			
                // The text offset and the button width go to TextOverFlowScale together with the
                // row width; the result becomes the base row's overflowScale, and the text is
                // rebuilt to use it.
                List<float> mySizeArray = new List<float>();
                mySizeArray.Add(_baseItem.text.offset.x);
                mySizeArray.Add(_chartButton.item.size.x);
                
    			//2. compute the scale factor for overflow the text label     			
    			_baseItem.overflowScale = msUtility.TextOverFlowScale(mySizeArray, _baseItem.item.size.x);
    			_baseItem.text.Update();
    			break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                //1. CREM_Style - Button Chart
                Vector3 components_row_size2 = _baseItem.item.size;
                _chartButton.item.size = components_row_size2;
                // In icon style the button fills the row. Both centring terms are 0, so it lands
                // at the row's local origin, using the same z rule.
                _chartButton.item.gameObject.transform.localPosition = new Vector3((components_row_size2.x - _chartButton.item.size.x) / 2, -(components_row_size2.y - _chartButton.item.size.y) / 2, (_baseItem.item.transform.localPosition.z - 0.001f));
                _chartButton.item.mesh.scale = msUtility.CalculateScale(_chartButton.item.size, 0.75f);
                _chartButton.item.mesh.Update();
                break;
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                break;
        }
		
		if (_isHide)			
        {
        	_chartButton.item.mesh.isTrasparent		= true;
        }
        else
        {
        	_chartButton.item.mesh.isTrasparent		= false;
        }
			
		// A disabled button gets transparency 0.5 and no input; an enabled one gets transparency 0
		// and becomes interactive.
		if (_isDisable)	
		{
			_chartButton.item.transparency 		= 0.5f;
			_chartButton.item.isInteractive 	= false;
		}		
		else
		{
			_chartButton.item.transparency 		= 0f;
			_chartButton.item.isInteractive 	= true;
		}			
    }
	
	//---------------------------------------------------------
	public void SetIcon(IconModel icon)
	{
		_chartIcon	= icon;
		
		// A null icon is kept in _chartIcon, but the button keeps its current texture settings.
		if(icon != null)
		{			
			_chartButton.item.mesh.texture 	     		= 	_chartIcon.Icon;
			_chartButton.item.mesh.textureSize    		= 	_chartIcon.IconTextureSize;
			_chartButton.item.mesh.textureOffset  		= 	_chartIcon.IconTextureOffset;
			_chartButton.item.mesh.color				= 	_chartIcon.IconTextureColor;
			_chartButton.item.mesh.Update();	
		}
	}
}
