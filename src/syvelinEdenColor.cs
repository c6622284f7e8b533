/*
 * A color picker bound to an Eden parameter, whose value is a color packed into a uint. The 3D
 * button on this GameObject shows the current value. Clicking it opens a color controller, either
 * beside the button or centered as a modal. Picks are packed and sent through the parameter
 * controller, and incoming data frames overwrite the value and push it back into the picker. Every
 * redraw goes through refresh_status, which dims the button while a response is pending and
 * otherwise applies graphic state and view settings. Awake must run first, because it wires _btn,
 * _controller and _background, which OnEnable and Start already use.
 */
using System.Xml.Schema; 
using UnityEngine;

public delegate void syvelinColorOnChangeCallback(Color color);

public class syvelinEdenColor : MonoBehaviour 
{
	syvelinIRecorder						_recorder =null;
	syvelinIGui3dButtonController			_background = null;
	syvelinIGui3dButtonController			_btn = null;
	syvelinIGui3dColorController			_controller = null;
	syvelinEdenParameterController			_edenController = new syvelinEdenParameterController();
	syvelinEdenConponentGui					_componentGui	= new syvelinEdenConponentGui();
	/// <summary>
	/// Packed color last sent or received. set_value compares against it to skip resending an
	/// unchanged value, and its low 24 bits choose graphic state 0 or 1 in refresh_gui.
	/// </summary>
	uint								_value = 0;
	/// <summary>
	/// Real time of the last user or data interaction. syvelin_OnColorChange sends only when 1.5
	/// seconds have passed since it, which throttles continuous drags.
	/// </summary>
	float								_interactTime = 0;
	
	// getters
	public syvelinIEdenParameterController syvelinIEdenParameterController
	{ get { return _edenController; } }
	
	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{ get { return _componentGui; } }
	
	public syvelinIRecorder syvelinIRecorder
	{ set { _recorder = value; }}	
	
	public class State
	{
		public State() {}

		public bool					isColored = false;
		public Texture2D			texture = null;
		public Vector2				textureOffset = Vector2.zero;
		public Vector2				textureSize = Vector2.zero;
		public Color				color = Color.white;
		public Color				textColor = Color.white;
	};
	
	// Awake is called immediately after the script instancing
	void Awake() // automatically called by Unity API
	{		
		useGUILayout = false;

		// 'Classic' widget
		_edenController.onDataCallback += syvelin_eden_OnData;
		
		// Button 
		_btn = this.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		
		// Controller
		_controller =  syvelinGui3dSystem.Create3dColor().syvelinController;
		_controller.onChangeCallback += syvelin_OnColorChange;
		_controller.onChangeUpCallback += syvelin_OnColorChangeUp;
		_controller.onChangeDownCallback += syvelin_OnColorChangeDown;
		_controller.black.onClickedCallback += syvelin_OnChangeToBlack; 
		_controller.white.onClickedCallback += syvelin_OnChangeToWhite; 
		_controller.item.transform.parent				= this.transform;
		// Parks the picker one unit beyond the main camera's z and keeps it inactive until a click
		// opens it.
		_controller.item.transform.position				= new Vector3(0,0,syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z+1);
		_controller.item.isActive						= false;
		
		// Background
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent			= this.transform;
		_background.item.transform.localPosition	= new Vector3(0,0,0.01f);
		_background.item.isInteractive				= false;
		_background.item.mesh.color					= syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture				= syvelinGui3dSystem.skin.itemBackgroundTexture;
		// Keeps the background the same size as the button whenever the button is resized.
		_btn.item.onSizeChangedCallback				+= delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize){_background.item.size = newSize;};
		_background.item.isActive					= false;
		
		// ComponentGUI
		_componentGui.onViewCallback += delegate(uint prmID, object value)
		{
			// Re-evaluates the hide and interactive rules for the reporting parameter id before
			// redrawing with the new flags.
			_componentGui.SetHideData(prmID,value);			
			_componentGui.SetInteractiveData(prmID,value);
			refresh_status();
		};
	}
		
	// Use this for initialization
	void Start () // automatically called by Unity API
	{
		refresh_gui();
	}
	
	// Update is called once per frame
	void Update () // automatically called by Unity API
	{
	}
		
	void OnEnable()
	{
		refresh_status();
	}
	
	void OnDisable()
	{
	}	
		
	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if(_componentGui.readOnly)
			return;

		switch(_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Hidden:
			case syvelinEEdenConponentGuiViewMode.Classic:
			{
				_controller.item.gameObject.SetActive(true);
				// Dividing local scale by lossy scale cancels the parent's scaling, so the picker
				// ends with world scale 1. For example, local 1 under a parent scaled 2 gives
				// lossy 2 and a new local of 0.5; a second click leaves it at 0.5.
				Vector3 parentScale	= _controller.item.transform.lossyScale;
				Vector3 scale = _controller.item.transform.localScale;
				scale.x /= parentScale.x;
				scale.y /= parentScale.y;
				scale.z /= parentScale.z;
				_controller.item.transform.localScale = scale;
				
				Vector3 pos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
				// Moves the picker half its width left and half its height up from the button's
				// rendered center, at z 0. MoveInsideScreen then pulls it back if it overflows the
				// screen.
				_controller.item.transform.position = new Vector3(pos.x - _controller.item.size.x*0.5f,pos.y + _controller.item.size.y*0.5f,0);
				_controller.item.MoveInsideScreen();

				// Clicking in the modal region outside the picker calls syvelin_OnLostFocus, which
				// hides the picker again.
				syvelinGui3dSystem.ShowModalRegionUnder(_controller.item,true,true,syvelin_OnLostFocus);
			}
			break;
			case syvelinEEdenConponentGuiViewMode.Modal:
			{
				_controller.item.gameObject.SetActive(true);
				Vector3 parentScale	= _controller.item.transform.lossyScale;
				Vector3 scale = _controller.item.transform.localScale;
				scale.x /= parentScale.x;
				scale.y /= parentScale.y;
				scale.z /= parentScale.z;
				_controller.item.transform.localScale = scale;
				
				_controller.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				// AlignToScreen centers the picker; z is then flattened to 0, as in the popup
				// case.
				Vector3 pos = _controller.item.transform.position; pos.z = 0;
				_controller.item.transform.position = pos;
				syvelinGui3dSystem.ShowModalRegionUnder(_controller.item,true,false,syvelin_OnLostFocus);
			}
			break;
			default:
			break;
		}
	}

	void syvelin_OnLostFocus()
	{
		_controller.item.isActive = false;
		refresh_gui();
	}
	
	void syvelin_OnChangeToBlack(syvelinIGui3dButtonController oBtn)
	{
		// Stamping the time makes syvelin_OnColorChange ignore picker change events for the next
		// 1.5 seconds.
		_interactTime = Time.realtimeSinceStartup;
		set_value(syvelinMathUtility.ColorUint32FromColor(Color.black));
	}

	void syvelin_OnChangeToWhite(syvelinIGui3dButtonController oBtn)
	{
		_interactTime = Time.realtimeSinceStartup;
		set_value(syvelinMathUtility.ColorUint32FromColor(Color.white));
	}
			
	/// <summary>
	/// Releasing the drag always sends the final color, regardless of the 1.5 second throttle.
	/// </summary>
	void syvelin_OnColorChangeUp(Color color)
	{
		set_value(syvelinMathUtility.ColorUint32FromColor(color));		
		_interactTime = Time.realtimeSinceStartup;		
	}
	
	void syvelin_OnColorChangeDown(Color color)
	{
		// Starting a drag resets the timer, so change events during the first 1.5 seconds of the
		// drag are not sent.
		_interactTime = Time.realtimeSinceStartup;		
	}
	
	void syvelin_OnColorChange(Color color)
	{
		// Throttle example: with the last interaction at 10.0, a change at 11.0 is dropped, while
		// one at 11.6 is sent and restarts the window.
		if(Time.realtimeSinceStartup - _interactTime>=1.5f)
		{
			set_value(syvelinMathUtility.ColorUint32FromColor(color));
			_interactTime = Time.realtimeSinceStartup;		
		}
	}
	
	void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
	{
		// Resetting the timer keeps drag events in the next 1.5 seconds from immediately sending a
		// value over the one just received.
		_interactTime = Time.realtimeSinceStartup;		
		uint v = iFrame.GetAsUInt();
		_value = v;
		Color color = syvelinMathUtility.ColorFromUint32(_value);
		// Alpha is forced opaque for display only; _value keeps the received bits unchanged.
		color.a = 1;
		_controller.SetColor(color);
		refresh_status();
	}	
	
	/// <summary>
	/// Sends and redraws only when the value differs, but records to an active recorder even for
	/// repeated values.
	/// </summary>
	void set_value(uint value)
	{
		// set a new value and send it 
		if(value!=_value)
		{
			_value = value;
			_edenController.SendValue(_value);
			refresh_status();
		}
		
		// record changes
		if(_recorder!=null)
			if(_recorder.isRecording==true)
				_recorder.Add(_edenController.uid,_value.ToString());		
	}
	
	void waiting_state()
	{
		Color meshColor = _btn.item.mesh.color, textColor = _btn.text.color;
		// Both button mesh and text drop to alpha 0.25 while the parameter controller waits for a
		// response.
		meshColor.a = textColor.a = 0.25f;
		_btn.item.mesh.color	= meshColor;
		_btn.text.color			= textColor;
	}
	
	void refresh_gui()
	{
		int state=0;
		// Any bit set in the low 24 bits selects state 1. For example, 0xFF000000 gives 0 and
		// 0x00000100 gives 1.
		state = ((_value & 0x00FFFFFF) >0) ? 1:0;
				
		syvelinGui3dMeshGraphicState meshState = _btn.item.mesh.GetGraphicState(state);
		// When the mesh has no graphic state for this index, the mesh and background are left as
		// they are.
		if(meshState!=null)
		{
			// Mesh 
			_btn.item.mesh.SetGraphicState(state);
			
			// Background
			_background.item.isActive	= _componentGui.enableCircle;
			if(_componentGui.enableCircle==true)
			{
				// For a colored state, the button mesh is drawn white and the background takes the
				// state's RGB with the skin background's alpha.
				if(meshState.isColored==true)
				{
					_btn.item.mesh.color				= Color.white;
					_background.item.mesh.color			= new Color(meshState.color.r,meshState.color.g,meshState.color.b,syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color			= syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}

		// guicomponent
		if(_componentGui.viewMode != syvelinEEdenConponentGuiViewMode.Hidden)
		{
			_btn.item.mesh.isTrasparent			= _background.item.mesh.isTrasparent	= _componentGui.isHide;
			
			// isInteractive
			_btn.item.isInteractive				= _componentGui.isInteractive;
			// A disabled widget overrides the mesh color with the skin's disabled text color,
			// replacing any state color set above.
			if(_componentGui.isInteractive==false)
				_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
		}
		else
			_btn.item.mesh.isTrasparent			=  _background.item.mesh.isTrasparent			=  true;

	}
	
	void refresh_status()
	{
		if(_edenController.waitingResponse==true)
		{
			waiting_state();
		}
		else
		{
			refresh_gui();
		}		
	}
}
