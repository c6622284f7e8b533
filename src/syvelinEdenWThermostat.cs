/*
 * Drives a thermostat tile: a button shows the current temperature, and clicking it opens a modal
 * climate widget where the set point can be changed. Each of the nine parameter controllers
 * delivers incoming frames to its own handler, which updates the button or one part of the widget.
 * Set-point edits made in the widget are sent back through the set-point controller. After a
 * change, refresh_status checks whether any bound parameter is still waiting for a reply. If so,
 * waiting_state dims the button; otherwise refresh_gui applies the normal graphic state. The
 * component GUI settings (read-only, view mode, hide, interactive, circle) decide whether the
 * button reacts to clicks and how the button and its background are drawn.
 */
using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinEdenWThermostat : MonoBehaviour
{
    private syvelinIGui3dButtonController _background;
    private syvelinIGui3dButtonController _btn;
    private syvelinIGui3dClimaController _widget;

    /// <summary>
    /// Index of the graphic state that refresh_gui looks up on the button mesh.
    /// </summary>
    private byte _guiState;
    /// <summary>
    /// Last set point received or sent. A widget event whose value equals it sends nothing.
    /// </summary>
    private float _setPointValue = 0.0f;

    private syvelinEdenParameterController _edenTemperature = new syvelinEdenParameterController();
    private syvelinEdenParameterController _edenSetPoint = new syvelinEdenParameterController();
    private syvelinEdenParameterController _edenTimedThermostat = new syvelinEdenParameterController();
    private syvelinEdenParameterController _edenSeason = new syvelinEdenParameterController();
    private syvelinEdenParameterController _edenFanSpeed = new syvelinEdenParameterController();
    private syvelinEdenParameterController _edenMode = new syvelinEdenParameterController();
    private syvelinEdenParameterController _edenWorkStatus = new syvelinEdenParameterController();
    private syvelinEdenParameterController _edenSpeed = new syvelinEdenParameterController();
    private syvelinEdenParameterController _edenHumidity = new syvelinEdenParameterController();

    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    #region Properties

    public syvelinEdenParameterController edenTemperature { get { return _edenTemperature; } }
    public syvelinEdenParameterController edenSetPoint { get { return _edenSetPoint; } }
    public syvelinEdenParameterController edenTimedThermostat { get { return _edenTimedThermostat; } }
    public syvelinEdenParameterController edenSeason { get { return _edenSeason; } }
    public syvelinEdenParameterController edenFanSpeed { get { return _edenFanSpeed; } }
    public syvelinEdenParameterController edenMode { get { return _edenMode; } }
    public syvelinEdenParameterController edenWorkStatus { get { return _edenWorkStatus; } }
    public syvelinEdenParameterController edenSpeed { get { return _edenSpeed; } }
    public syvelinEdenParameterController edenHumidity { get { return _edenHumidity; } }

    public syvelinIEdenConponentGui syvelinIEdenConponentGui
    {
        get { return _componentGui; }
    }

    public syvelinIGui3dClimaController widget
    {
        get { return _widget; }
    }

    #endregion Properties

    /// <summary>
    /// Hooks each parameter controller to its handler before any data can arrive. It then sets up
    /// the button text, the hidden climate widget and the hidden background circle.
    /// </summary>
    private void Awake()
    {
        base.useGUILayout = false;

        _edenTemperature.onDataCallback += syvelin_eden_OnDataTemperature;
        _edenSetPoint.onDataCallback += syvelin_eden_OnDataSetPoint;
        _edenTimedThermostat.onDataCallback += syvelin_eden_OnDataTimedThermostat;
        _edenSeason.onDataCallback += syvelin_eden_OnDataSeason;
        _edenFanSpeed.onDataCallback += syvelin_eden_OnDataFanSpeed;
        _edenMode.onDataCallback += syvelin_eden_OnDataMode;
        _edenWorkStatus.onDataCallback += syvelin_eden_OnDataWorkStatus;
        _edenSpeed.onDataCallback += syvelin_eden_OnDataSpeed;
        _edenHumidity.onDataCallback += syvelin_eden_OnDataHumidity;

        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.onClickedCallback += syvelin_onButtonClicked;
        _btn.text.fontSize = syvelinGui3dSystem.fontSize * 1.5f;
        _btn.text.offset = Vector3.zero;
        _btn.text.anchor = TextAnchor.MiddleCenter;
        _btn.text.Update();

        _widget = syvelinGui3dSystem.Create3dClima().syvelinController;
        _widget.item.transform.parent = transform;
        // The widget is placed one unit in front of the main camera along z and kept inactive
        // until the button is clicked.
        _widget.item.transform.position = new Vector3(0f, 0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1f);
        _widget.setPoint.suffix = "°C";
        // The set point is limited to 5–40 °C in steps of 0.5. The plus, minus and tuner-release
        // events all go through the same change check.
        _widget.setPoint.min = 5;
        _widget.setPoint.max = 40;
        _widget.setPoint.step = 0.5f;
        _widget.setPoint.add.item.selectionCallbacks.onClickedCallback += syvelin_OnSetPointChanged;
        _widget.setPoint.sub.item.selectionCallbacks.onClickedCallback += syvelin_OnSetPointChanged;
        _widget.setPoint.tuner.item.selectionCallbacks.onUpCallback += syvelin_OnSetPointChanged;
        _widget.Update();
        _widget.item.isActive = false;

        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        // The small positive local z keeps the background just behind the button. The size
        // callback below keeps it the same size as the button.
        _background.item.transform.localPosition = new Vector3(0f, 0f, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        _btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) =>
        {
            _background.item.size = newSize;
        };
        _background.item.isActive = false;

        // When view data for a parameter arrives, the hide and interactive flags are updated
        // first, so that the following refresh draws with the new values.
        _componentGui.onViewCallback += (prmID, value) =>
        {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);

            refresh_status();
        };
    }

    private void Start()
    {
        refresh_gui();
    }

    /// <summary>
    /// Shows or hides the widget. Hiding only deactivates it. Showing also rescales, recentres and
    /// lifts the widget to z = 0, then opens a modal region. Losing focus from that region hides
    /// the widget and refreshes the button.
    /// </summary>
    private void syvelin_show_widget(bool bShow = true)
    {
        _widget.item.isActive = bShow;
        if (bShow)
        {
            // Despite its name, this holds the world (lossy) scale.
            var localScale = _widget.item.transform.lossyScale;

            var newScale = _widget.item.transform.localScale;
            // Dividing the local scale by the world scale cancels the parents' scaling. For
            // example, a parent at scale 0.5 gives a lossy scale of 0.5 with a local scale of 1,
            // so the local scale becomes 2 and the world scale becomes 1.
            newScale.x /= localScale.x;
            newScale.y /= localScale.y;
            newScale.z /= localScale.z;

            _widget.item.transform.localScale = newScale;

            _widget.item.size = new Vector3(1.5f, 1.5f, 0f);

            // align first...
            _widget.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

            // ... but move above all
            var pos = _widget.item.transform.position;
            pos.z = 0f;
            _widget.item.transform.position = pos;

            // update for event exactness
            _widget.Update();

            syvelinGui3dSystem.ShowModalRegionUnder(_widget.item, true, false, syvelin_on_lost_focus);
        }
        // Runs for both showing and hiding, so the blurred background follows the widget's current
        // state.
        syvelinGui3dSystem.SetBlurredBackground(_widget.item);
    }

    private void syvelin_on_lost_focus()
    {
        syvelin_show_widget(false);
        refresh_gui();
    }

    private void syvelin_onButtonClicked(syvelinIGui3dButtonController oBtn)
    {
        // A read-only tile never opens the widget. Only the three listed view modes open it; any
        // other mode is ignored.
        if (_componentGui.readOnly)
            return;
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
            case syvelinEEdenConponentGuiViewMode.Classic:
            case syvelinEEdenConponentGuiViewMode.Modal:
                syvelin_show_widget(true);
            break;
        }
    }

    /// <summary>
    /// The button shows at most the first two characters plus a degree sign, so "21.5" becomes
    /// "21°" and "5" becomes "5°". "n.d." is shown unchanged, and an empty value clears the text.
    /// The widget shows the full value followed by " °C".
    /// </summary>
    private void syvelin_eden_OnDataTemperature(IFrame iFrame)
    {
        _btn.text.anchor = TextAnchor.MiddleCenter;
        string temp = iFrame.GetAsString();

        if (string.IsNullOrEmpty(temp))
            _btn.text.text = string.Empty;
        else
        {
            if (temp != "n.d.")
                _btn.text.text = temp.Substring(0, System.Math.Min(2, temp.Length)) + "°";
            else
                _btn.text.text = temp;
        }

        _btn.text.Update();

        _widget.temperature.text.text = string.IsNullOrEmpty(temp) ? string.Empty : temp + " °C";
        _widget.temperature.text.Update();
    }

    /// <summary>
    /// Sends only when the widget value differs from the cached one, then caches the new value so a
    /// repeated event with the same value is ignored.
    /// </summary>
    private void syvelin_OnSetPointChanged(syvelinSelectionManager.SelectionData oData)
    {
        if (_widget.setPoint.value != _setPointValue)
        {
            _setPointValue = _widget.setPoint.value;
            _edenSetPoint.SendValue(_setPointValue);

            refresh_status();
        }
    }

    /// <summary>
    /// Stores the received value before writing it to the widget, so the cache and the widget agree
    /// and a later widget event with this value sends nothing.
    /// </summary>
    private void syvelin_eden_OnDataSetPoint(IFrame iFrame)
    {
        _setPointValue = iFrame.GetAsFloat();
        _widget.setPoint.value = _setPointValue;
        _widget.setPoint.Update();

        refresh_status();
    }

    /// <summary>
    /// The first data byte is a flag: when it equals the Unselected state, the weekly set-point
    /// schedule is marked manual. For binary frames, the bytes after that flag are copied as
    /// floats. For example, a dataSize of 29 gives (29-1)/4 = 7 floats, copied from 28 bytes
    /// starting at dataPtrIndex + 1. Integer division drops any leftover bytes.
    /// </summary>
    private void syvelin_eden_OnDataTimedThermostat(IFrame iFrame)
    {
        _widget.setPointWeek.manual = iFrame.bufferPtr[iFrame.dataPtrIndex] == (int)syvelinEden.Gui.ESelectableState.Unselected;
        if (iFrame.typeValue == EValue.BinaryData)
        {
            float[] values = new float[(iFrame.dataSize - 1) / sizeof(float)];
            System.Buffer.BlockCopy(iFrame.bufferPtr, (int)(iFrame.dataPtrIndex + 1), values, 0, values.Length * sizeof(float));
            _widget.setPointWeek.SetData(values);
        }
    }

    /// <summary>
    /// The received byte selects the matching season button by index. The fan speed and mode
    /// handlers below work the same way.
    /// </summary>
    private void syvelin_eden_OnDataSeason(IFrame iFrame)
    {
        _widget.season.SelectButton(iFrame.GetAsUChar());
    }

    private void syvelin_eden_OnDataFanSpeed(IFrame iFrame)
    {
        _widget.fanSpeed.SelectButton(iFrame.GetAsUChar());
    }

    private void syvelin_eden_OnDataMode(IFrame iFrame)
    {
        _widget.mode.SelectButton(iFrame.GetAsUChar());
    }

    private void syvelin_eden_OnDataWorkStatus(IFrame iFrame)
    {
        _widget.workStatus.text.text = iFrame.GetAsObject().ToString();
        _widget.workStatus.text.Update();
    }

    private void syvelin_eden_OnDataSpeed(IFrame iFrame)
    {
        // Float frames are used as they are. Any other frame type is read as an unsigned byte and
        // widened to float.
        _widget.speedPoint.value = iFrame.typeValue == EValue.Float ? iFrame.GetAsFloat() : iFrame.GetAsUChar();
        _widget.speedPoint.Update();
    }

    private void syvelin_eden_OnDataHumidity(IFrame iFrame)
    {
        // The humidity field is activated only when the first humidity frame arrives.
        _widget.humidity.item.isActive = true;
        _widget.humidity.text.text = iFrame.GetAsObject() + " %";
        _widget.humidity.text.Update();
    }

    /// <summary>
    /// Checks the parameters in a fixed order and returns the first one that has a positive uid and
    /// is waiting for a reply. Parameters without a positive uid never count. Returns null when
    /// none is waiting.
    /// </summary>
    private syvelinEdenParameterController get_waiting_response()
    {
        if (_edenTemperature.uid > 0 && _edenTemperature.waitingResponse)
            return _edenTemperature;

        if (_edenSetPoint.uid > 0 && _edenSetPoint.waitingResponse)
            return _edenSetPoint;

        if (_edenTimedThermostat.uid > 0 && _edenTimedThermostat.waitingResponse)
            return _edenTimedThermostat;

        if (_edenSeason.uid > 0 && _edenSeason.waitingResponse)
            return _edenSeason;

        if (_edenFanSpeed.uid > 0 && _edenFanSpeed.waitingResponse)
            return _edenFanSpeed;

        if (_edenMode.uid > 0 && _edenMode.waitingResponse)
            return _edenMode;

        if (_edenWorkStatus.uid > 0 && _edenWorkStatus.waitingResponse)
            return _edenWorkStatus;

        if (_edenSpeed.uid > 0 && _edenSpeed.waitingResponse)
            return _edenSpeed;

        if (_edenHumidity.uid > 0 && _edenHumidity.waitingResponse)
            return _edenHumidity;

        return null;
    }

    /// <summary>
    /// Lowers the button's alpha to 0.25 to show that a reply is pending, then applies the
    /// view-mode rules. When the tile is not interactive, the disabled text colour replaces the
    /// dimmed colour.
    /// </summary>
    private void waiting_state()
    {
        Color c = _btn.item.mesh.color;
        c.a = 0.25f;
        _btn.item.mesh.color = c;

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                // In Hidden mode both meshes are made transparent. The interactive flag and colour
                // are left unchanged.
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
                break;

            default:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                _btn.item.mesh.color = !_componentGui.isInteractive ? syvelinGui3dSystem.skin.textDisabledColor : _btn.item.mesh.color;
                break;
        }
    }

    /// <summary>
    /// Applies the graphic state _guiState. If the mesh has no such state, that step is skipped,
    /// but the view-mode rules still run. With the circle enabled, a coloured state paints the
    /// button white and gives the background the state's RGB with the skin background's alpha.
    /// </summary>
    private void refresh_gui()
    {
        var newState = _guiState;
        var graphStat = _btn.item.mesh.GetGraphicState(newState);
        if (graphStat != null)
        {
            _btn.item.mesh.SetGraphicState(newState);
            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle)
            {
                if (graphStat.isColored)
                {
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(
                        graphStat.color.r,
                        graphStat.color.g,
                        graphStat.color.b,
                        syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
            }
        }

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.mesh.isTrasparent =
                _background.item.mesh.isTrasparent = true;
                break;

            default:
                _btn.item.mesh.isTrasparent =
                _background.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                _btn.item.mesh.color = !_componentGui.isInteractive ? syvelinGui3dSystem.skin.textDisabledColor : _btn.item.mesh.color;
                break;
        }
    }

    /// <summary>
    /// Entry point after any data, set-point or view change: while any parameter is waiting the
    /// dimmed look is shown, otherwise the normal look.
    /// </summary>
    private void refresh_status()
    {
        if (get_waiting_response() != null)
            waiting_state();
        else
            refresh_gui();
    }
}
