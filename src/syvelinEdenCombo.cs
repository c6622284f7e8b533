/*
 * A selector bound to an Eden parameter that holds a byte index. Each graphic state saved on the
 * button's mesh adds a button, copying that appearance, to a buttons box. Clicking the widget
 * opens the box beside the button or centered as a modal, and choosing a box button sends its id
 * as the new value. Incoming frames set _value and select the matching box button without
 * re-sending. refresh_gui uses _value directly as the graphic state index and lays out text
 * according to the view mode. Awake wires every object that the later Unity callbacks use.
 */
using System.Xml.Schema; 
using UnityEngine;

public class syvelinEdenCombo : MonoBehaviour 
{
	syvelinIRecorder						_recorder =null;
	syvelinIGui3dButtonController			_background = null;
	syvelinIGui3dButtonController			_btn = null;
	syvelinIGui3dButtonsBoxController		_controller = null;
	syvelinEdenParameterController			_edenController = new syvelinEdenParameterController();
	syvelinEdenConponentGui					_componentGui	= new syvelinEdenConponentGui();
	/// <summary>
	/// Selected index. It is used unchanged as the mesh and text graphic state index and as the box
	/// button to select.
	/// </summary>
	byte								_value = 0;
	
	// getters
	public syvelinIEdenParameterController syvelinIEdenParameterController
	{ get { return _edenController; } }
	
	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{ get { return _componentGui; } }
	
	public syvelinIRecorder syvelinIRecorder
	{ set { _recorder = value; }}	
	
	// Awake is called immediately after the script instancing
	void Awake() // automatically called by Unity API
	{		
		useGUILayout = false;

		// 'Classic' widget
		_edenController.onDataCallback += syvelin_eden_OnData;
		
		// Button 
		_btn = this.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		// Each saved graphic state triggers syvelin_OnSaveCurrentState. The state number itself is
		// not passed to CreateButton, so box buttons follow the order in which states are saved.
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
		
		// Controller
		syvelinGui3dButtonsBox controller =  syvelinGui3dSystem.Create3dButtonsBox();
		controller.transform.parent				= this.transform;
		// Parks the box one unit beyond the main camera's z until a click opens it.
		controller.transform.position			= new Vector3(0,0,syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z+1);
		_controller = controller.syvelinController;
		_controller.onSelectCallback			+= syvelin_onSelected;
		_controller.onDeselectCallback			+= syvelin_onDeselect;
		// The box is titled with this GameObject's name. The popup layout clears the title, and
		// the modal layout restores it.
		_controller.text.text = this.name;

		// set the same layer of button
		_controller.item.layer = _btn.item.layer;

		// Background
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent			= this.transform;
		_background.item.transform.localPosition	= new Vector3(0,0,0.01f);
		_background.item.isInteractive				= false;
		_background.item.mesh.color					= syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture				= syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback				+= delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize){_background.item.size = newSize;};
		_background.item.isActive					= false;

		// ComponentGUI
		_componentGui.onViewCallback += delegate(uint prmID, object value)
		{
			_componentGui.SetHideData(prmID,value);			
			_componentGui.SetInteractiveData(prmID,value);
			refresh_status();
		};
	}
		
	// Use this for initialization
	void Start () // automatically called by Unity API
	{
        // Controller
        _controller.item.size = _controller.bestFitSize;
        _controller.item.isActive = false;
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
	
	void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
	{
		syvelinIGui3dButtonController btn = _controller.CreateButton();
		btn.item.mesh.textureOffset  = _btn.item.mesh.textureOffset;
		btn.item.mesh.textureSize	 = _btn.item.mesh.textureSize;
		btn.item.mesh.texture		 = _btn.item.mesh.texture;
		btn.item.mesh.color			 = _btn.item.mesh.color;
		// The new box button copies the mesh texture region, texture and color, and the text
		// color, as they are at the moment the state is saved.
		btn.text.color				 = _btn.text.color;
	}
	
	void syvelin_OnLostFocus()
	{
		_controller.item.isActive = false;
		refresh_gui();
	}

	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if(_componentGui.readOnly)
			return;

		switch(_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Classic:
			case syvelinEEdenConponentGuiViewMode.Hidden:
			case syvelinEEdenConponentGuiViewMode.ClassicWithText:
			{
				// The button mesh turns transparent while the box is open. The redraw in
				// syvelin_OnLostFocus sets it back from the view-mode rules.
				_btn.item.mesh.isTrasparent = true;
				_controller.item.isActive = true;
				_controller.text.text = string.Empty;
				_controller.buttonSize		= 0.2f;
				// More than six buttons are reflowed with ReorderButtons(6), and only then is the
				// size recomputed. For example, eight buttons are reordered before bestFitSize is
				// read.
				if(_controller.buttonsCount>6)
					_controller.ReorderButtons(6);
				_controller.item.size = _controller.bestFitSize;
				Vector3 pos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
				_controller.item.transform.position = new Vector3(pos.x - _controller.item.size.x*0.5f,pos.y + _controller.item.size.y*0.5f,0);
				_controller.item.MoveInsideScreen();
				syvelinGui3dSystem.ShowModalRegionUnder(_controller.item,true,true,syvelin_OnLostFocus);

			}
			break;
			case syvelinEEdenConponentGuiViewMode.Modal:
			{
				_controller.item.isActive = true;
				_controller.text.text = this.name;				
				if(_controller.buttonsCount>6)
					_controller.ReorderButtons(6);
				_controller.item.size = _controller.bestFitSize;
				// Same scale normalization as the color picker: dividing by lossy scale leaves the
				// box at world scale 1.
				Vector3 parentScale	= _controller.item.transform.lossyScale;
				Vector3 scale = _controller.item.transform.localScale;
				scale.x /= parentScale.x;
				scale.y /= parentScale.y;
				scale.z /= parentScale.z;
				_controller.item.transform.localScale = scale;

				_controller.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				Vector3 pos = _controller.item.transform.position; pos.z = 0;
				_controller.item.transform.position = pos;
				syvelinGui3dSystem.ShowModalRegionUnder(_controller.item,true,false,syvelin_OnLostFocus);
			}
			break;
			default:
			break;
		}
		
		// Runs for every view mode after the switch, including unlisted modes where the box was
		// not opened.
		syvelinGui3dSystem.SetBlurredBackground(_controller.item);
	}
	
	void syvelin_onSelected(syvelinIGui3dButtonController oBtn,int id)
	{
		// The byte cast keeps only the low 8 bits of the button id.
		set_value((byte)id);
	}
	
	void syvelin_onDeselect(syvelinIGui3dButtonController oBtn,int id)
	{
	}
	
	void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
	{
		byte v = iFrame.GetAsUChar();
		_value = v;
		// The select callback is detached while SelectButton runs. Otherwise selecting the
		// received index would call set_value and send the value straight back.
		_controller.onSelectCallback -= syvelin_onSelected;
		_controller.SelectButton(_value);
		_controller.onSelectCallback += syvelin_onSelected;
		refresh_status();
	}
	
	void set_value(byte value) 
	{ 
		// set a new value and send it 
		if(_edenController.withoutCache==true)
		{
			_value = value;
			_edenController.SendValue(_value);
			refresh_status();
		}	
		else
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
		// Both button mesh and text drop to alpha 0.25 while a response is pending.
		meshColor.a = textColor.a = 0.25f;
		_btn.item.mesh.color	= meshColor;
		_btn.text.color			= textColor;
	}
	
	void refresh_gui()
	{
		// The stored index picks both the mesh and the text graphic state. An index with no
		// defined state leaves that part unchanged.
		int state = _value;
		syvelinGui3dMeshGraphicState meshState = _btn.item.mesh.GetGraphicState(state);
		if(meshState!=null)
		{
			// Mesh
			_btn.item.mesh.SetGraphicState(state);
			
			// Background
			_background.item.isActive	= _componentGui.enableCircle;
			if(_componentGui.enableCircle==true)
			{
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
				
		// Text
		if(_componentGui.viewMode ==syvelinEEdenConponentGuiViewMode.ClassicWithText)
		{
			syvelinGui3dMeshTextGraphicState textMeshState = _btn.text.GetGraphicState(state);
			if(textMeshState!=null)
			{
				// Left-anchors the label and offsets it by the button width, so the text sits
				// beside the icon instead of over it.
				_btn.text.anchor = TextAnchor.MiddleLeft;
				_btn.text.offset = new Vector3(_btn.item.size.x,0,0);
				_btn.text.color	= textMeshState.color;
				_btn.text.text = textMeshState.text;
				_btn.text.Update();
				_btn.Update();
			}
		}
		else
		if(_componentGui.viewMode ==syvelinEEdenConponentGuiViewMode.TextOnly)
		{
			// The text-only mode hides the mesh completely and makes it unclickable, so only the
			// state's text is shown.
			_btn.item.transparency = 1;
			_btn.item.isInteractive = false;			

			syvelinGui3dMeshTextGraphicState textMeshState = _btn.text.GetGraphicState(state);
			if(textMeshState!=null)
			{
				_btn.text.anchor = TextAnchor.UpperLeft;
				_btn.text.color	= textMeshState.color;
				_btn.text.text = textMeshState.text;
				_btn.text.transparency = 0;
				_btn.text.Update();
			}
		}
		else
		{
			// no Text
			_btn.text.text = string.Empty;
			_btn.text.Update();
		}
		
		// guicomponent
		switch(_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Hidden:
				// Hidden view mode makes both meshes transparent and blanks the text, whatever
				// isHide says.
				_btn.item.mesh.isTrasparent				=  _background.item.mesh.isTrasparent =  true;
				
				// no text
				_btn.text.text = string.Empty; 
				_btn.text.Update();
				break;
			case syvelinEEdenConponentGuiViewMode.TextOnly:
				// only text can be visible
				_btn.text.transparency					= _componentGui.isHide ? 1 : 0;
				_btn.text.Update();
				break;
			default:
				_btn.item.mesh.isTrasparent				= _background.item.mesh.isTrasparent			= _componentGui.isHide;
				_btn.text.transparency					= _componentGui.isHide ? 1 : 0;
							
				// isInteractive
				_btn.item.isInteractive					= _componentGui.isInteractive;
				if(_componentGui.isInteractive==false)
				{
					// The chained assignment gives both the mesh and the text the skin's disabled
					// color before the text is rebuilt.
					Color color = _btn.item.mesh.color=_btn.text.color=syvelinGui3dSystem.skin.textDisabledColor;
					_btn.text.color						= color;
					_btn.text.Update();
				}
				break;
		}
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
