/*
 * Shows one temperature setpoint for a device parameter and lets the user change it through a
 * pop-up tuner limited to 5 to 40 °C in steps of 0.5. Values from the Eden parameter controller
 * land in _value and the tuner. User changes from the plus and minus buttons or a slider release
 * go through set_value, which sends only differences and can log each value to a recorder. Awake
 * must run first to build the tuner and background, and each change ends in refresh_status.
 */
using System;
using UnityEngine;

using syvelin;
using syvelin.Unity.Gui;
using syvelin.Eden;

public class syvelinEdenThermostat : MonoBehaviour {

//
//	Members
//

    private syvelinIRecorder _recorder = null;

	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dTunerController _tuner = null;
	
	/// <summary>
	/// Last value received or sent. set_value compares against it so an unchanged value is not sent
	/// again.
	/// </summary>
	private float _value = 0.0f;

    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

//
//	Public
//
    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

    /// <summary>
    /// Optional. When set and recording, set_value logs each value with the parameter's uid.
    /// </summary>
    public syvelinIRecorder syvelinIRecorder { set { _recorder = value; } }

    public syvelinIGui3dTunerController syvelinIGui3dTunerController
    {
        get { return _tuner; }
    }

//
//	Monobehaviour
//

    void Awake() 
   {
        useGUILayout = false;

        _edenController.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnData);

        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		
		_tuner = syvelinGui3dSystem.Create3dTuner().syvelinController;
		_tuner.item.mesh.isTrasparent = true;
		_tuner.item.transform.parent = transform;
		_tuner.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
		// Releasing the slider and clicking plus or minus all feed the tuner's current value to
		// set_value.
		_tuner.tuner.item.selectionCallbacks.onUpCallback += syvelin_OnUp;

        _tuner.add.item.selectionCallbacks.onClickedCallback += syvelin_OnClickedAddSub;
        _tuner.sub.item.selectionCallbacks.onClickedCallback += syvelin_OnClickedAddSub;

		_tuner.suffix = "°C";
		_tuner.min = 5;
		_tuner.max = 40;
		_tuner.step = 0.5f;
		_tuner.value = _value;

		_tuner.Update();
		_tuner.item.isActive = false;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

        // The background follows the button's size, so the optional circle behind it matches the
        // button.
        _btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) => {
			_background.item.size = newSize;			
		};
		_background.item.isActive = false;

        _componentGui.onViewCallback += (prmID, value) => {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };
	}

    // Use this for initialization
    void Start() {
        refresh_gui();
    }

    // Update is called once per frame
    void Update() {
        
    }
	
	void OnEnable() {
        refresh_status();
    }
	
	void OnDisable() 
	{
	}
	
	//
	//	Private
	//
	private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state) {
		var graphicState = _btn.item.mesh.GetGraphicState(state);
		syvelinIGui3dButtonController controller = null;
		// The Hot state styles the minus button and the Cold state the plus button. Other states
		// have no matching button and are ignored.
		switch (state)
		{
			case (int) syvelinEden.Gui.EHotColdState.Hot:
				controller = _tuner.sub; break;
			case (int) syvelinEden.Gui.EHotColdState.Cold:
				controller = _tuner.add; break;
        }

        if (controller != null)
        {
            // The label is cleared so only the copied texture shows.
            controller.text.text = String.Empty;
            controller.text.Update();
            controller.item.mesh.color = graphicState.color;
            controller.item.mesh.texture = graphicState.texture;
            controller.item.mesh.textureSize = graphicState.textureSize;
            controller.item.mesh.textureOffset = graphicState.textureOffset;
        }
	}

	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData) {

        if (_componentGui.readOnly)
            return;
		switch (_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Hidden:
			case syvelinEEdenConponentGuiViewMode.Classic:
				// Classic and Hidden modes hide the button and open a small 1 by 0.2 tuner
				// anchored at the button. With the button's centre at (2, 1), the tuner's position
				// becomes (1.5, 1.1, 0). It is then moved back inside the screen if it spills
				// over.
				_btn.item.mesh.isTrasparent = true;
				_tuner.item.isActive = true;
				
				_tuner.item.size = new Vector3(1.0f, 0.2f, 0.0f);
				var btnPos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
				_tuner.item.transform.position = new Vector3(btnPos.x - _tuner.item.size.x * 0.5f, btnPos.y + _tuner.item.size.y * 0.5f, 0.0f);
					
				_tuner.Update();
				_tuner.item.MoveInsideScreen();
				
				syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, true, syvelin_OnLostFocus);
				break;
			// Modal mode opens a larger 1.5 by 0.5 tuner, cancels parent scaling so its world
			// scale is 1, centres it on screen and flattens its depth to 0.
			case syvelinEEdenConponentGuiViewMode.Modal:	
				_tuner.item.isActive = true;
			
				_tuner.item.size = new Vector3(1.5f, 0.5f, 0.0f);
				_tuner.Update();

                var _tunerScale = _tuner.item.transform.lossyScale;
                var _tunerLScale = _tuner.item.transform.localScale;
                _tunerLScale.x /= _tunerScale.x;
                _tunerLScale.y /= _tunerScale.y;
                _tunerLScale.z /= _tunerScale.z;

                _tuner.item.transform.localScale = _tunerLScale;

                _tuner.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				var _pos = _tuner.item.transform.position;
				_pos.z = 0;
				_tuner.item.transform.position = _pos;
					
				syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, false, syvelin_OnLostFocus);
				break;
		}

        // The blur is applied for every view mode, including modes where the tuner is not opened.
        syvelinGui3dSystem.SetBlurredBackground(_tuner.tuner.item);
	}
	
	void syvelin_OnLostFocus() {
		// Closing sends nothing, because changes were already sent through set_value as they
		// happened.
		_tuner.item.isActive = false;
        refresh_gui();
	}

	void syvelin_OnClickedAddSub(syvelinSelectionManager.SelectionData oData) {
        set_value(_tuner.value);
    }
	
	void syvelin_OnUp(syvelinSelectionManager.SelectionData oData) {
        set_value(_tuner.value);
    }

	private void syvelin_eden_OnData(IFrame iFrame) {

		// Incoming values update both _value and the tuner without being sent back, so a later
		// set_value with the same number is not resent.
		var val = iFrame.GetAsFloat();

		_value = val;
		_tuner.value = val;

        refresh_status();
    }

    void set_value(float value)
    {
        // A value equal to _value is neither sent nor refreshed. For example, a click that leaves
        // the tuner at 21.5 when 21.5 was last stored does nothing here.
        if (value != _value)
        {
            _value = value;
            _edenController.SendValue(_value);

            refresh_status();
        }

        // The recorder entry is added whether or not the value changed.
        if (_recorder != null && _recorder.isRecording) _recorder.Add(_edenController.uid, _value.ToString());
    }

    private void waiting_state()
    {
        // While a response is awaited, the button and its label drop to alpha 0.25 and keep their
        // colour.
        var pColor = _btn.item.mesh.color;
        var pTextColor = _btn.text.color;
        pColor.a = pTextColor.a = 0.25f;

        _btn.item.mesh.color = pColor;
        _btn.text.color = pTextColor;
    }

    private void refresh_gui()
    {
        // Full alpha is restored first, undoing the 0.25 set by waiting_state.
        var pColor = _btn.item.mesh.color;
        var pTextColor = _btn.text.color;
        pColor.a = pTextColor.a = 1.0f;
        _btn.item.mesh.color = pColor;
        _btn.text.color = pTextColor;

        // The button always shows the Off graphic state. If none was saved, its colouring is left
        // alone.
        var mode = (int)syvelinEden.Gui.EOnOffState.Off;
        var graphicState = _btn.item.mesh.GetGraphicState(mode);
        if (graphicState != null)
        {
            _btn.item.mesh.SetGraphicState(mode);
            _background.item.isActive = _componentGui.enableCircle;

            if (_componentGui.enableCircle)
            {
                // With the circle on, a coloured state moves its colour to the background at the
                // skin's background alpha and leaves the button white.
                if (graphicState.isColored)
                {
                    _btn.item.mesh.color = UnityEngine.Color.white;
                    _background.item.mesh.color = new UnityEngine.Color(graphicState.color.r,
                                                                         graphicState.color.g, 
                                                                         graphicState.color.b,
                                                                         syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
            }
        }

        // Hidden mode makes both meshes transparent. Other modes follow the hide and interactive
        // settings and grey out a non-interactive button.
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
                break;
            default:
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;

                if (!_componentGui.isInteractive)
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                break;
        }
    }
	
	private void refresh_status() {
        if (_edenController.waitingResponse) waiting_state();
	    else refresh_gui();
	}
}
