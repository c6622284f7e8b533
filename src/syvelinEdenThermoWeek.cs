/*
 * Shows a weekly schedule editor for one device parameter. Clicking the button opens a week tuner,
 * and closing it sends the edited mode and hourly values through the Eden parameter controller.
 * Incoming frames from that controller fill _mode and _values and push them into the tuner, so
 * those two fields hold the last state received. Awake must run first, because it creates the
 * tuner and background that every later handler uses. Each data change ends in refresh_status,
 * which dims the button while a response is pending and otherwise restyles it from the manual flag
 * and the component GUI settings.
 */
using System;
using UnityEngine;

using syvelin;
using syvelin.Unity.Gui;
using syvelin.Eden;

public class syvelinEdenThermoWeek : MonoBehaviour {
//
//	Members
//

	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
    private syvelinIGui3dTunerWeekController _tunerWeek = null;

    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

	/// <summary>
	/// Last mode byte received. The tuner is in manual mode exactly when this equals the Unselected
	/// state value. It starts at 255 and changes only in syvelin_eden_OnData.
	/// </summary>
	private byte _mode = 255;
    /// <summary>
    /// Last received hourly values, one float per day-hour slot. is_data_equal compares the tuner
    /// against this array to decide whether anything needs sending.
    /// </summary>
    private float[] _values = new float[syvelinGui3dTunerWeek.WEEK_DAYS * syvelinGui3dTunerWeek.DAY_HOURS];

//
//	Public
//
    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

    public syvelinIGui3dTunerWeekController syvelinIGui3dTunerWeekController
    {
        get { return _tunerWeek; }
    }

//
//	Monobehaviour
//

    void Awake()
    {
        useGUILayout = false;

        // Every value arriving for this parameter goes through syvelin_eden_OnData.
        _edenController.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnData);

        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
        // When a graphic state is saved on the main button, the matching tuner sub-button copies
        // its look (see syvelin_OnSaveCurrentState).
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;

        _tunerWeek = syvelinGui3dSystem.Create3dTunerWeek().syvelinController;
        _tunerWeek.item.transform.parent = transform;
        _tunerWeek.item.transform.localPosition = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
        _tunerWeek.text.text = this.name;
        // Slider labels are formatted by syvelin_OnFormatSliderValue.
        _tunerWeek.SetParameters(5.0f, 40.0f, 0.5f, String.Empty, syvelin_OnFormatSliderValue);
        _tunerWeek.manual = true;
        // The tuner is built and updated here in manual mode with editing off, then hidden until
        // the button is clicked.
        _tunerWeek.edit = false;
        _tunerWeek.onModeChangeCallback += syvelin_onModeChange;
        _tunerWeek.Update();
        _tunerWeek.item.isActive = false;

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

        // A view change for a parameter updates both the hide data and the interactive data before
        // the button is restyled.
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

    void OnEnable()
    {
        refresh_status();
    }

    void OnDisable()
    {
    }

    void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        // Copies the saved graphic state's colour, texture, texture size and offset onto the tuner
        // button whose enum value equals the state index. This way the Off, On, Copy, Paste and
        // Edit buttons reuse the main button's skin.
        var graphicState = _btn.item.mesh.GetGraphicState(state);
        syvelinIGui3dButtonController controller = null;
        switch (state)
        {
            case (int)syvelinEden.Gui.EOnOffState.Off:
                controller = _tunerWeek.btnOff;
                break;
            case (int)syvelinEden.Gui.EOnOffState.On:
                controller = _tunerWeek.btnOn;
                break;
            case (int)syvelinGui3dTunerWeek.EAction.Copy:
                controller = _tunerWeek.btnCopy;
                break;
            case (int)syvelinGui3dTunerWeek.EAction.Paste:
                controller = _tunerWeek.btnPaste;
                break;
            case (int)syvelinGui3dTunerWeek.EAction.Edit:
                controller = _tunerWeek.btnEdit;
                break;
        }

        controller.item.mesh.color = graphicState.color;
        controller.item.mesh.texture = graphicState.texture;
        controller.item.mesh.textureSize = graphicState.textureSize;
        controller.item.mesh.textureOffset = graphicState.textureOffset;
    }

    String syvelin_OnFormatSliderValue(float val)
    {
        // One decimal place, so 21.5 shows as "21.5" and 7 as "7.0".
        return val.ToString("F1");
    }

    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Read-only components never open the tuner.
        if (_componentGui.readOnly)
            return;

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
            case syvelinEEdenConponentGuiViewMode.Classic:
            case syvelinEEdenConponentGuiViewMode.Modal:
                var camWorldViewDelta = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;

                _tunerWeek.item.isActive = true;

                // Dividing the local scale by the world scale cancels the parents' scaling, so the
                // tuner ends at world scale 1. For example, a local scale of 1 under a parent
                // scaled 2 gives a lossy scale of 2 and a new local scale of 0.5.
                var _tunerScale = _tunerWeek.item.transform.lossyScale;
                var _tunerLScale = _tunerWeek.item.transform.localScale;
                _tunerLScale.x /= _tunerScale.x;
                _tunerLScale.y /= _tunerScale.y;
                _tunerLScale.z /= _tunerScale.z;

                _tunerWeek.item.transform.localScale = _tunerLScale;

                // The tuner spans the camera's visible width minus 0.1 and is 1.5 high, so a view
                // 10 units wide gives a width of 9.9.
                _tunerWeek.item.size = new Vector3(camWorldViewDelta.x - 0.1f, 1.5f, 0.0f);
                _tunerWeek.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

                var _hourPos = _tunerWeek.item.transform.position;
                // Depth is forced to 0 after centring, replacing the depth set in Awake.
                _hourPos.z = 0;
                _tunerWeek.item.transform.position = _hourPos;
                _tunerWeek.Update();
                _tunerWeek.SelectToday();

                // Closing the modal region calls syvelin_OnLostFocus, which is where edits get
                // sent.
                syvelinGui3dSystem.ShowModalRegionUnder(_tunerWeek.item, true, false, syvelin_OnLostFocus);
                break;
        }
        // This runs for every view mode, including modes the switch leaves unhandled.
        syvelinGui3dSystem.SetBlurredBackground(_tunerWeek.item);
	}

	private void syvelin_OnLostFocus() {
        // Editing is switched off and the tuner hidden before sending. refresh_gui runs last, so
        // the button reflects the manual flag that was just sent.
        _tunerWeek.edit = false;
        _tunerWeek.item.isActive = false;
        send_all_data();
        refresh_gui();
	}

    private void syvelin_onModeChange(int state)
    {
        // Only bit 0 of the state matters: 3 selects the Manual graphic state and 2 selects Auto.
        if ((state & 0x1) == 0x1)
            _btn.item.mesh.SetGraphicState((int)syvelinGui3dTunerWeek.EMode.Manual);
        else
            _btn.item.mesh.SetGraphicState((int)syvelinGui3dTunerWeek.EMode.Auto);
    }

	private void syvelin_eden_OnData(IFrame iFrame) {

        switch (iFrame.typeValue)
        {
            case EValue.UChar:
				// A single-byte frame carries only the mode, so the stored hourly values stay as
				// they were.
				_mode = iFrame.GetAsUChar();
				_tunerWeek.manual = (_mode == (int) syvelinEden.Gui.ESelectableState.Unselected) ? true : false;
                break;
            case EValue.BinaryData:
               
				// A binary frame holds the mode in its first byte, followed by the hourly floats.
				// These are copied byte for byte into _values starting from the next byte, so a
				// frame of dataSize bytes supplies dataSize - 1 bytes of floats.
				_mode = iFrame.bufferPtr[iFrame.dataPtrIndex];
				_tunerWeek.manual = (_mode == (int) syvelinEden.Gui.ESelectableState.Unselected) ? true : false;

				System.Buffer.BlockCopy(iFrame.bufferPtr, 
				                        (int) (iFrame.dataPtrIndex + 1), 
				                        _values, 
				                        0, 
				                        (int) (iFrame.dataSize - 1) 
				                        );

				_tunerWeek.SetData(_values);

                    break;
        }

        refresh_status();
    }

    void send_all_data()
    {
        // Nothing is sent while the tuner still matches the last received mode and values.
        if (!is_data_equal())
        {
            // The frame is one mode byte plus four bytes per slot. With N = WEEK_DAYS * DAY_HOURS
            // slots it is 4N + 1 bytes, the same layout syvelin_eden_OnData reads.
            var weekData = new byte[syvelinGui3dTunerWeek.WEEK_DAYS * syvelinGui3dTunerWeek.DAY_HOURS * sizeof(float) + 1];
            weekData[0] = (byte) ((_tunerWeek.manual) ? syvelinEden.Gui.ESelectableState.Unselected : syvelinEden.Gui.ESelectableState.Selected);

            Buffer.BlockCopy(_tunerWeek.hoursWeekValues, 0, weekData, 1, syvelinGui3dTunerWeek.WEEK_DAYS * syvelinGui3dTunerWeek.DAY_HOURS * sizeof(float));
            // _mode and _values are not updated here, so they keep the last received state until
            // the controller delivers new data.
            _edenController.SendValue(weekData);
            refresh_status();
        }
    }

    bool is_data_equal()
    {
        var mode = (_tunerWeek.manual) ? syvelinEden.Gui.ESelectableState.Unselected : syvelinEden.Gui.ESelectableState.Selected;
        // The tuner's manual flag is mapped onto the same enum as _mode (Unselected for manual)
        // before the two are compared.
        if (mode != (syvelinEden.Gui.ESelectableState) _mode) return false;

        var hoursValues = _tunerWeek.hoursWeekValues;
        for (var i = 0; i < _values.Length; ++i) if (_values[i] != hoursValues[i]) return false;
        return true;
    }

    private void waiting_state()
    {
        var pColor = _btn.item.mesh.color;
        var pTextColor = _btn.text.color;
        // While a response is awaited, the button and its label drop to alpha 0.25 and keep their
        // colour.
        pColor.a = pTextColor.a = 0.25f;

        _btn.item.mesh.color = pColor;
        _btn.text.color = pTextColor;
    }

    private void refresh_gui()
    {
        // The graphic state index comes from the manual flag: Unselected when manual, Selected
        // otherwise. If the button has no such state saved, its colouring is left alone.
        var mode = (int) ((_tunerWeek.manual) ? syvelinEden.Gui.ESelectableState.Unselected : syvelinEden.Gui.ESelectableState.Selected);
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

        // Hidden mode makes both meshes transparent. Other modes follow the component's hide and
        // interactive settings, and a non-interactive button takes the disabled text colour.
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

    private void refresh_status()
    {
        // The waiting look takes priority over the normal one for as long as the controller
        // reports a pending response.
        if (_edenController.waitingResponse) waiting_state();
	    else refresh_gui();
	}
}
