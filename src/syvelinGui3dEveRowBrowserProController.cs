/*
 * Builds a list row that adds one clickable button on top of a shared base row. The MonoBehaviour
 * wrapper creates the controller, passes itself to onAwake and forwards OnDestroy. onAwake wakes
 * the base row, subscribes to its screen, layer, size and transparency events, and parents a new
 * button under it. Size and screen events and the IsHide and IsDisable setters all lead to
 * update_presentation, which sizes and places the button for the row's visual style, applies the
 * hidden and disabled looks, and then refreshes the base row. A button click raises the
 * open-browser callback, or in timer mode the child-component callback.
 */
using UnityEngine;
using System.Collections.Generic;

using syvelin.Unity;
using static syvelin.Utility;

//******************************************************************************
public class syvelinGui3dEveRowBrowserPro : MonoBehaviour 
{
	/// <summary>
	/// Created along with the component instance, so the controller already exists when Awake calls
	/// onAwake; other code reaches it only through the syvelinController interface.
	/// </summary>
	private syvelinGui3dEveRowBrowserProController _controller = new syvelinGui3dEveRowBrowserProController();
	
	//---------------------------------------------------------
	public syvelinIGui3dEveRowBrowserProController syvelinController
	{
		get { return _controller; }	
	}
	
	//---------------------------------------------------------
	void Awake()
	{
		// Turning off useGUILayout skips Unity's OnGUI layout pass for this behaviour.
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
public class syvelinGui3dEveRowBrowserProController : syvelinIGui3dEveRowBrowserProController, syvelinIGui3dBaseController
{	
	/// <summary>
	/// Base row that owns the item, text and row visuals. Most properties here forward to it, and
	/// the browser button is parented under its transform.
	/// </summary>
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

	private syvelinIGui3dButtonProController 		_browser;
	private IconModel 							_browserIcon;
	
	/// <summary>
	/// Set once in onAwake to the button's local z offset of -0.001.
	/// </summary>
	private float 								_zHeight;
	
	//syvelinGui3dEveRowBrowserProEvent, this is dispatch when the Browser button is clicked.	
	private syvelinGui3dEveRowBrowserProEvent 		_onOpenBrowserCallback 		= null;
	
	//this is dispatch when Row click is performed	
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback 	= null;
    
	//syvelinGui3dEveRowProEvent, this is dispatch when the Row clicked is performed
	private syvelinGui3dEveRowProEvent _onClickedCallback 							= null;
	
	/// <summary>
	/// Local copies of the hide and disable flags, read by update_presentation; the setters also
	/// push them to the base row. _isTimerMode only decides which callback a click raises.
	/// </summary>
	private bool				_isHide				= false;
    private bool 				_isDisable			= false;
	private bool 				_isTimerMode		= false;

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
	public bool isFeedbackBarVisible
	{
		get { return _baseItem.isFeedbackBarVisible; }	
		set { _baseItem.isFeedbackBarVisible = value; }
	}
	
	//---------------------------------------------------------
	public bool isArrowSubMenuVisible
	{
		get { return _baseItem.isArrowSubMenuVisible; }	
		set { _baseItem.isArrowSubMenuVisible = value; }
	}
	
	//---------------------------------------------------------
	public syvelinGui3dEveRowBrowserProEvent onOpenBrowserCallback
	{
		get { return _onOpenBrowserCallback; }	
		set { _onOpenBrowserCallback = value; }
	}
	
	//---------------------------------------------------------
	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
	{
		get { return _onClickComponentCallback; }	
		set { _onClickComponentCallback = value; }
	}
	
	//---------------------------------------------------------
	public syvelinGui3dEveRowProEvent onClickedCallback
	{
		get { return _onClickedCallback; }	
		set { _onClickedCallback = value; }
	}
	
	//---------------------------------------------------------
	public void Update()
	{
		// Public relayout entry point: recomputes the button layout and states from the row's
		// current size and style.
		update_presentation();		
	}
	
	//---------------------------------------------------------
	public bool IsHide
	{
		get { return _isHide; }
		set 
		{
			// Only a real change is applied, so setting the same value twice does not trigger a
			// relayout.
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
				// The base row gets the flag before update_presentation runs, so the
				// _baseItem.Update at the end of that method sees the new value.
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
		// The base row is woken first because its item is what the handlers attach to and what the
		// button is parented under.
		_baseItem.onAwake(behaviour);
		_baseItem.item.onScreenChangedCallback 		+= onScreenChanged;
		_baseItem.item.onLayerChangedCallback 		+= onLayerChanged;
		_baseItem.item.onSizeChangedCallback 		+= onSizeChanged;
		_baseItem.item.onTransparencyCallback 		+= onTransparencyChanged;
		
		// The button sits 0.001 toward negative local z from the row so it is not on the row's
		// plane; the same value is exposed as zHeight.
		Vector3 zShift = new Vector3(0f, 0f, -0.001f);
			
		//Browser
		_browser = syvelin.Unity.Gui.System.CreateButton();
		// Parenting happens before localPosition is set, so the z offset is measured from the row.
		_browser.item.gameObject.transform.parent = _baseItem.item.transform;		
		_browser.item.gameObject.transform.localPosition = new Vector3(_browser.item.gameObject.transform.localPosition.x, _browser.item.gameObject.transform.localPosition.y, zShift.z);
		_browser.text.text = string.Empty;
		_browser.item.mesh.Update();
		_browser.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
		};
		
		_browser.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
			// In timer mode the click does not open the browser and only reports a completed click
			// through the child-component callback. Either callback may be null and is then
			// skipped.
			if (!_isTimerMode)
			{
				if (_onOpenBrowserCallback != null)
				{
					_onOpenBrowserCallback(this);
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
		// The button follows the row onto its new layer; previousLayer is not used.
		_browser.item.layer = oObj.layer;					//Button Browser				
	}
	
	//---------------------------------------------------------
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	//---------------------------------------------------------
	private void onTransparencyChanged(float transparency)
	{
        // A forwarded transparency lasts only until the next update_presentation, which resets the
        // button to 0 or 0.5 according to _isDisable.
        _browser.item.transparency = transparency;			//Button Browser
	}
	
	//---------------------------------------------------------
	private void update_presentation()
	{				
		// Each visual style lays out the button differently; SummaryStyle leaves its size and
		// position as they were.
		switch(item.eVisualStyle)
		{
            case syvelinGui3dItem.EVisualStyle.RowStyle:
    			//1. CREM_Style - Button Browser
    			Vector3 components_row_size = _baseItem.item.size;
    			Vector3 browser_local_pos = _browser.item.gameObject.transform.localPosition;
    			_browser.item.size = msUtility.CalculateComponentSize(components_row_size.x, 1);					
    			// x is the row width minus the button width, and y is minus half the row height
    			// plus half the button height. Example: a 4 by 1 row with a 0.5 by 0.5 button
    			// gives (3.5, -0.25).
    			_browser.item.gameObject.transform.localPosition = new Vector3(components_row_size.x - _browser.item.size.x, (-(components_row_size.y / 2)) + (_browser.item.size.y / 2), browser_local_pos.z);    			
    			_browser.item.mesh.scale = msUtility.CalculateScale(_browser.item.size, 0.75f);
    			
                // The list holds the text's horizontal offset and the button width.
                // TextOverFlowScale receives it together with the row width, and its result
                // becomes the base row's overflowScale before the text is rebuilt.
                List<float> mySizeArray = new List<float>();
                mySizeArray.Add(_baseItem.text.offset.x);
                mySizeArray.Add(_browser.item.size.x);	
                
    			//2. compute the scale factor for overflow the text label 		
                _baseItem.overflowScale = msUtility.TextOverFlowScale(mySizeArray, _baseItem.item.size.x);
    			_baseItem.text.Update();
    			break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                //1. CREM_Style - Button Browser
                Vector3 components_row_size2 = _baseItem.item.size;
                Vector3 browser_local_pos2 = _browser.item.gameObject.transform.localPosition;
                // The button takes the full row size and sits at x 0; y also works out to 0
                // because both halves cancel. The mesh is rebuilt here because the size changed.
                _browser.item.size = components_row_size2;
                _browser.item.mesh.scale = msUtility.CalculateScale(_browser.item.size, 0.75f);
                _browser.item.mesh.Update();
                _browser.item.gameObject.transform.localPosition = new Vector3(0, (-(components_row_size2.y / 2)) + (_browser.item.size.y / 2), browser_local_pos2.z);
                break;
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                break;
        }
						
		// A hidden row makes the button mesh transparent rather than deactivating it.
		if (_isHide)			
        {
        	_browser.item.mesh.isTrasparent			= true;
        }
        else
        {
        	_browser.item.mesh.isTrasparent			= false;
        }
			
		// A disabled button is drawn at transparency 0.5 and stops taking input; an enabled one
		// goes back to 0 and becomes interactive.
		if (_isDisable)	
		{
			_browser.item.transparency 				= 0.5f;
			_browser.item.isInteractive 			= false;
		}		
		else
		{
			_browser.item.transparency 				= 0f;
			_browser.item.isInteractive 			= true;
		}
		
		_baseItem.item.eVisualStyle					= item.eVisualStyle;
        // The base row refreshes last, after the button layout and flags are settled.
        _baseItem.Update();
    }
	
	//---------------------------------------------------------
	public void SetIcon(IconModel icon)
	{
		_browserIcon	= icon;
		
		// A null icon is still stored, but the mesh keeps its previous texture, size, offset and
		// colour.
		if(icon != null)
		{			
			_browser.item.mesh.texture 	     		= 	_browserIcon.Icon;
			_browser.item.mesh.textureSize    		= 	_browserIcon.IconTextureSize;
			_browser.item.mesh.textureOffset  		= 	_browserIcon.IconTextureOffset;
			_browser.item.mesh.color				= 	_browserIcon.IconTextureColor;
			_browser.item.mesh.Update();
		}
	}
}
