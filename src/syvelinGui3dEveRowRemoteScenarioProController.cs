/*
 * Builds a list row whose single button drives a scene-recorder state and blinks while in Play.
 * The MonoBehaviour wrapper forwards Awake and OnDestroy to the controller, restarts or stops
 * blinking in OnEnable, and owns co_Blink, which the controller starts by name on that same
 * behaviour. onAwake wakes the base row, hooks its events, and parents a star-icon button that has
 * a long-press handler. Short clicks switch between Stop and Play, and long presses move into or
 * out of Recording. Each change is reported through onValueChangeCallback before
 * manager_of_remote_scenario_gfx sets the blink or colour. update_presentation lays out the button
 * for each visual style.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using syvelin.Eden;
using syvelin.Unity;
using static syvelin.Utility;

//******************************************************************************
public class syvelinGui3dEveRowRemoteScenarioPro : MonoBehaviour 
{
	/// <summary>
	/// Created with the component, so onAwake can receive this behaviour; the controller later uses
	/// it to start and stop co_Blink.
	/// </summary>
	private syvelinGui3dEveRowRemoteScenarioProController _controller = new syvelinGui3dEveRowRemoteScenarioProController();
	
	//---------------------------------------------------------
	public syvelinIGui3dEveRowRemoteScenarioProController syvelinController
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
    void OnEnable()
    {
        // On enable, blinking restarts only when the button is active and the state is Play.
        // StopAllCoroutines runs first in every branch, so this path never stacks a second blink
        // loop on a running one.
        if (_controller.isRemoteScenarioGfxActive)
        {
            if (_controller.GetValue() == ESceneRecorderState.Play)
            {
                StopAllCoroutines();
                StartCoroutine("co_Blink");
            }
            else
            {
                StopAllCoroutines();
            }
        }
        else
        {
            StopAllCoroutines();
        }
    }
	
	//---------------------------------------------------------
	void OnDestroy()
	{
		_controller.onDestroy();
	}

    IEnumerator co_Blink()
    {
        // cl starts from the current colour; the loop steps down its byte alpha.
        Color32 cl = (Color32)(_controller.remoteScenarioMesh.color);
        
        while (true)
        {
            // When the mesh alpha reads exactly 0, the working alpha jumps back to 255.
            if (_controller.remoteScenarioMesh.color.a == 0f) cl.a = 255;

            // Every 0.04 s the alpha drops by 10: 255 becomes 245, and so on down to 5. The next
            // byte subtraction wraps 5 - 10 to 251, so the fade restarts near opaque. The loop
            // runs until StopAllCoroutines ends it.
            _controller.remoteScenarioMesh.color = new Color32(cl.r, cl.g, cl.b, cl.a -= 10);
            yield return new WaitForSeconds(0.04f);
        }
    }
}

//******************************************************************************
public class syvelinGui3dEveRowRemoteScenarioProController : syvelinIGui3dEveRowRemoteScenarioProController, syvelinIGui3dBaseController
{	
	/// <summary>
	/// Base row that supplies the item, text and events; the scenario button is parented under its
	/// transform.
	/// </summary>
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

	/// <summary>
	/// The behaviour passed to onAwake. Coroutines are stopped and started on it, and
	/// StartCoroutine by name finds co_Blink only if this behaviour declares it.
	/// </summary>
	private MonoBehaviour 						_behaviour;		
	private syvelinIGui3dButtonProController 		_remoteScenario;
	
	private float 								_zHeight;
	
	/// <summary>
	/// Starts at the enum's default value and is changed by clicks, long presses and SetValue.
	/// </summary>
	private ESceneRecorderState 				_scenarioState = new ESceneRecorderState();
	/// <summary>
	/// Starts as an empty model, so GetIcon returns a non-null object until SetIcon stores
	/// something else, including null.
	/// </summary>
	private IconModel 							_iconScenario = new IconModel();
	
	//syvelinGui3dEveRowRemoteScenarioProEvent, this is dispatch when the Row value change.
	private syvelinGui3dEveRowRemoteScenarioProEvent _onValueChangeCallback 	= null;
	
	//this is dispatch when Row click is performed	
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback 		= null;
    
	//syvelinGui3dEveRowProEvent, this is dispatch when the Row clicked is performed
	private syvelinGui3dEveRowProEvent _onClickedCallback 							= null;
	
	private bool				_isHide				= false;
	private bool				_isDisable			= false;
	private bool 				_isTimerMode		= false;

	//---------------------------------------------------------
	public syvelinIGui3dMesh remoteScenarioMesh
	{
		// Exposed for the wrapper's co_Blink, which animates this mesh's alpha.
		get { return _remoteScenario.item.mesh; }
	}
	
	//---------------------------------------------------------
	public bool isRemoteScenarioGfxActive
	{
		// Read by OnEnable to decide whether blinking may restart.
		get { return _remoteScenario.item.isActive; }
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
	public syvelinGui3dEveRowRemoteScenarioProEvent onValueChangeCallback
	{
		get { return _onValueChangeCallback; }	
		set { _onValueChangeCallback = value; }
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
		update_presentation();		
	}
	
	//---------------------------------------------------------
	public bool IsHide
	{
		get { return _isHide; }
		set 
		{
			// Only changes are applied: the flag goes to the base row, then the button layout and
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
		// Stored before anything else because manager_of_remote_scenario_gfx needs it to control
		// coroutines.
		_behaviour = behaviour;
		
		_baseItem.onAwake(behaviour);
		_baseItem.item.onScreenChangedCallback 		+= onScreenChanged;
		_baseItem.item.onLayerChangedCallback 		+= onLayerChanged;
		_baseItem.item.onSizeChangedCallback 		+= onSizeChanged;
		_baseItem.item.onTransparencyCallback 		+= onTransparencyChanged;
		
		// The button is offset 0.001 toward negative local z from the row, and the same value is
		// exposed as zHeight; later layouts keep whatever z the button already has.
		Vector3 zShift = new Vector3(0f, 0f, -0.001f);
			
		//Button Remote Scenario
		_remoteScenario = syvelin.Unity.Gui.System.CreateButton();
		_remoteScenario.item.gameObject.transform.parent = _baseItem.item.transform;		
		_remoteScenario.item.gameObject.transform.localPosition = new Vector3(_remoteScenario.item.gameObject.transform.localPosition.x, _remoteScenario.item.gameObject.transform.localPosition.y, zShift.z);
        _remoteScenario.text.text = string.Empty;
        _remoteScenario.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        // The button starts on the skin's shared icon sheet. The x and y of the "star" entry give
        // the texture size, and z and w give the offset.
        Vector4 info = syvelin.Unity.Gui.System.skin.eveIcons.Get("star");
        _remoteScenario.item.mesh.textureSize = new Vector2(info.x, info.y);
        _remoteScenario.item.mesh.textureOffset = new Vector2(info.z, info.w);
        _remoteScenario.item.mesh.color = Color.white;
		// The button is not a toggle, and longDown is turned on for the long-press handler
		// assigned below.
		_remoteScenario.toggle		= false;
		_remoteScenario.longDown	= true;
		
		_remoteScenario.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
		};
        // This is an assignment, not an addition, so it replaces any earlier click handler.
        _remoteScenario.onClickedCallback = delegate(syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                // Short click: Play or Recording goes to Stop, and Stop or StopAndSave goes to
                // Play. Any other value keeps its state but still refreshes the graphics. The
                // listener is notified after the state changes.
                switch (_scenarioState)
                {
                    case ESceneRecorderState.Play:
                    case ESceneRecorderState.Recording:
                        _scenarioState = ESceneRecorderState.Stop;
                        if (_onValueChangeCallback != null)
                        {
                            _onValueChangeCallback(this, _scenarioState);
                        }
                        break;
                    case ESceneRecorderState.Stop:
                    case ESceneRecorderState.StopAndSave:
                        _scenarioState = ESceneRecorderState.Play;
                        if (_onValueChangeCallback != null)
                        {
                            _onValueChangeCallback(this, _scenarioState);
                        }
                        break;
                }
                manager_of_remote_scenario_gfx();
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
        _remoteScenario.onLongDownCallback = delegate(syvelinIGui3dButtonProController sender)
        {
            // Long presses are ignored entirely in timer mode.
            if (!_isTimerMode)
            {
                // Long press: Recording goes to StopAndSave, Play goes to Stop, and Stop or
                // StopAndSave goes to Recording. Example: from Stop, one long press gives
                // Recording (red), and a second gives StopAndSave (white).
                switch (_scenarioState)
                {
                    case ESceneRecorderState.Recording:
                        _scenarioState = ESceneRecorderState.StopAndSave;
                        if (_onValueChangeCallback != null)
                        {
                            _onValueChangeCallback(this, _scenarioState);
                        }
                        break;
                    case ESceneRecorderState.Play:
                        _scenarioState = ESceneRecorderState.Stop;
                        if (_onValueChangeCallback != null)
                        {
                            _onValueChangeCallback(this, _scenarioState);
                        }
                        break;
                    case ESceneRecorderState.Stop:
                    case ESceneRecorderState.StopAndSave:
                        _scenarioState = ESceneRecorderState.Recording;
                        if (_onValueChangeCallback != null)
                        {
                            _onValueChangeCallback(this, _scenarioState);
                        }
                        break;
                }
                manager_of_remote_scenario_gfx();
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
		// Only the button follows the row's new layer here.
		_remoteScenario.item.layer = oObj.layer;				//Button Remote Scenario
	}
	
	//---------------------------------------------------------
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	//---------------------------------------------------------
	private void onTransparencyChanged(float transparency)
	{
		// This value holds only until the next update_presentation resets it from _isDisable.
		_remoteScenario.item.transparency		= transparency;	//Button Remote Scenario
	}
	
	//---------------------------------------------------------
	private void update_presentation()
	{				
		// Row style right-places the button. Icon and summary styles give it the full row size at
		// x and y 0.
		switch(item.eVisualStyle)
		{
            case syvelinGui3dItem.EVisualStyle.RowStyle:

                //1. CREM_Style - Button Remote Scenario
                Vector3 components_row_size3 = _baseItem.item.size;
                _remoteScenario.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                _remoteScenario.item.mesh.scale = msUtility.CalculateScale(_remoteScenario.item.size, 0.75f);
                _remoteScenario.item.mesh.Update();
                Vector3 remote_scenario_local_pos3 = _remoteScenario.item.gameObject.transform.localPosition;
                // x is the row width minus the button width, y is minus half the row height plus
                // half the button height, and z is kept. Example: a 4 by 1 row with a 0.5 by 0.5
                // button gives (3.5, -0.25).
                _remoteScenario.item.gameObject.transform.localPosition = new Vector3(components_row_size3.x - _remoteScenario.item.size.x, (-(components_row_size3.y / 2)) + (_remoteScenario.item.size.y / 2), remote_scenario_local_pos3.z);

                // The text offset and the button width go with the row width to TextOverFlowScale;
                // its result is set as the base row's overflowScale, and the text is rebuilt.
                List<float> mySizeArray = new List<float>();
                mySizeArray.Add(_baseItem.text.offset.x);
                mySizeArray.Add(_remoteScenario.item.size.x);

                //2. compute the scale factor for overflow the text label     
                _baseItem.overflowScale = msUtility.TextOverFlowScale(mySizeArray, _baseItem.item.size.x);
                _baseItem.text.Update();
                break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:

                //1. CREM_Style - Button Remote Scenario
                Vector3 components_row_size2 = _baseItem.item.size;
                // The button fills the row; both the x and y terms cancel to 0.
                _remoteScenario.item.size = components_row_size2;
                _remoteScenario.item.mesh.scale = msUtility.CalculateScale(_remoteScenario.item.size, 0.75f);
                _remoteScenario.item.mesh.Update();
                Vector3 remote_scenario_local_pos2 = _remoteScenario.item.gameObject.transform.localPosition;
                _remoteScenario.item.gameObject.transform.localPosition = new Vector3((components_row_size2.x - _remoteScenario.item.size.x) / 2, (-(components_row_size2.y / 2)) + (_remoteScenario.item.size.y / 2), remote_scenario_local_pos2.z);
                break;
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:

                //1. CREM_Style - Button Remote Scenario
                Vector3 components_row_size = _baseItem.item.size;
                // Summary style repeats the icon layout: full row size at x and y 0.
                _remoteScenario.item.size = components_row_size;
                _remoteScenario.item.mesh.scale = msUtility.CalculateScale(_remoteScenario.item.size, 0.75f);
                _remoteScenario.item.mesh.Update();
                Vector3 remote_scenario_local_pos = _remoteScenario.item.gameObject.transform.localPosition;
                _remoteScenario.item.gameObject.transform.localPosition = new Vector3((components_row_size.x - _remoteScenario.item.size.x) / 2, (-(components_row_size.y / 2)) + (_remoteScenario.item.size.y / 2), remote_scenario_local_pos.z);
                break;
        }

        // A hidden row makes the button mesh transparent instead of deactivating it, so isActive
        // is unaffected.
        if (_isHide)			
        {
        	_remoteScenario.item.mesh.isTrasparent	= true;
        }
        else
        {
        	_remoteScenario.item.mesh.isTrasparent	= false;
        }
            
		// A disabled button gets transparency 0.5 and no input; an enabled one gets 0 and becomes
		// interactive.
		if (_isDisable)	
		{
			_remoteScenario.item.transparency 		= 0.5f;
			_remoteScenario.item.isInteractive 		= false;
		}		
		else
		{
			_remoteScenario.item.transparency 		= 0f;
			_remoteScenario.item.isInteractive 		= true;
		}
            
		_baseItem.item.eVisualStyle 				= item.eVisualStyle;
        // The base row is refreshed last.
        _baseItem.Update();
    }
	
	//---------------------------------------------------------
	public ESceneRecorderState GetValue()
	{                
		return _scenarioState;
	}
	
	//---------------------------------------------------------
	public void SetValue(ESceneRecorderState eNewValue)
	{
		// Sets the state without raising onValueChangeCallback, then updates the blink and colour.
		_scenarioState = eNewValue;
		
		manager_of_remote_scenario_gfx();
	}
	
	//---------------------------------------------------------
	public void SetIcon(IconModel icon)
	{
		_iconScenario	= icon;
		
		// A null icon is stored, so GetIcon then returns null, but the mesh keeps its current
		// texture. Colour is left to manager_of_remote_scenario_gfx.
		if(icon != null)
		{
			_remoteScenario.item.mesh.texture 	     = 	_iconScenario.Icon;
			_remoteScenario.item.mesh.textureSize    = 	_iconScenario.IconTextureSize;
			_remoteScenario.item.mesh.textureOffset  = 	_iconScenario.IconTextureOffset;
			_remoteScenario.item.mesh.Update();
		}
	}

    //---------------------------------------------------------
    public IconModel GetIcon()
    {
        return _iconScenario;
    }
	
	//---------------------------------------------------------
	void manager_of_remote_scenario_gfx()
	{                
		// In Play, any running blink is stopped and a fresh one starts only if the row item is
		// active. Other states stop blinking and set a solid colour.
		if (_scenarioState == ESceneRecorderState.Play)
		{
			_behaviour.StopAllCoroutines();
            if (_baseItem.item.isActive)
            {
                _behaviour.StartCoroutine("co_Blink");
            }
		}
		else
		{	
            //changed color to first 
            Color32 cl = (Color32)(_remoteScenario.item.mesh.color);            
            _behaviour.StopAllCoroutines();
			_remoteScenario.item.mesh.color = new Color32(cl.r, cl.g, cl.b, 255);
            
            //color
            if (_scenarioState == ESceneRecorderState.Recording)
    		{				
                // Recording shows red; Stop and StopAndSave show white.
                _remoteScenario.item.mesh.color = Color.red;
    		}
            else
            {
                _remoteScenario.item.mesh.color = Color.white;
            }
            _remoteScenario.item.mesh.Update();
		}
	}

    public void DisableAllInteraction(bool value)
    {
        // Passing true turns off input on both the row and the button, and false turns it back on.
        // The next update_presentation resets the button from _isDisable.
        item.isInteractive 							= !value;
        _remoteScenario.item.isInteractive			= !value;
    }
}
