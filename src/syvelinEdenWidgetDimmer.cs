/*
 * Drives a dimmer tile: a button mirrors the light's on/off state and intensity, and clicking it
 * opens a modal dimmer widget. Incoming switch and intensity frames update the widget's
 * controller. User changes in the widget are sent through the matching parameter controller and,
 * if a recorder is set and recording, logged with the parameter uid. The tile normally copies its
 * look from the widget's on or off switch. While either parameter is waiting for a reply, it
 * instead shows a State snapshot returned by GetState(0), which the save callback captured from
 * the button.
 */
using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;
using System;
using UnityEngine;

public class syvelinEdenWidgetDimmer : MonoBehaviour
{
    /// <summary>
    /// Snapshot of the button's look that waiting_state restores while a reply is pending.
    /// </summary>
    public class State
    {
        public bool isColored = false;
        public Texture2D texture = null;
        public Vector2 textureOffset = Vector2.zero;
        public Vector2 textureSize = Vector2.zero;
        public Color color = Color.white;
        public Color textColor = Color.white;
    }

    /// <summary>
    /// Optional. Assigned through the write-only property, and checked for null before each use.
    /// </summary>
    private syvelinIRecorder _recorder;

    private syvelinGui3dButton _background;
    private syvelinGui3dButton _btn;
    private syvelinGui3dDimmer _dimmer;
    private syvelinGui3dDimmerController _controller;

    private syvelinEdenParameterController _edenControllerSwitch = new syvelinEdenParameterController();
    private syvelinEdenParameterController _edenControllerIntensity = new syvelinEdenParameterController();

    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    #region Properties

    public syvelinIEdenParameterController syvelinIEdenParameterControllerSwitch
    {
        get { return _edenControllerSwitch; }
    }

    public syvelinIEdenParameterController syvelinIEdenParameterControllerIntensity
    {
        get { return _edenControllerIntensity; }
    }

    public syvelinIRecorder syvelinIRecorder
    {
        set { _recorder = value; }
    }

    public syvelinIEdenConponentGui syvelinIEdenConponentGui
    {
        get { return _componentGui; }
    }

    public syvelinIGui3dDimmerController syvelinIGui3dDimmerController
    {
        get { return _dimmer.syvelinController; }
    }

    #endregion Properties

    /// <summary>
    /// Connects data, click and save-state callbacks, creates the hidden dimmer widget in front of
    /// the camera on the button's layer, and creates the background behind the button.
    /// </summary>
    private void Awake()
    {
        base.useGUILayout = false;

        _edenControllerSwitch.onDataCallback += syvelin_eden_switch_OnData;
        _edenControllerIntensity.onDataCallback += syvelin_eden_intensity_OnData;

        _btn = GetComponent<syvelinGui3dButton>();
        _btn.syvelinController.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

        _componentGui.onSaveCurrentStateCallback += syvelin_OnSaveCurrentState;

        _dimmer = syvelinGui3dSystem.Create3dDimmer();
        _dimmer.transform.parent = transform;
        _dimmer.transform.position = new Vector3(0f, 0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1f);
        _controller = _dimmer.syvelinController;
        _controller.onSwitchChanged += syvelin_OnSwitchChanged;
        _controller.onIntensityChangedEnd += syvelin_OnIntensityEnd;
        _controller.item.layer = _btn.syvelinController.item.layer;
        // The intensity starts at zero until the first intensity frame arrives.
        _controller.intensity.value = 0f;
        _controller.Update();
        _dimmer.gameObject.SetActive(false);

        _background = syvelinGui3dSystem.Create3dButton();
        _background.name = "_background";
        _background.transform.parent = transform;
        _background.transform.localPosition = new Vector3(0f, 0f, 0.01f);
        var _oCtrl = _background.syvelinController;
        _oCtrl.item.isInteractive = false;
        _oCtrl.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _oCtrl.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        _btn.syvelinController.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) =>
        {
            _oCtrl.item.size = newSize;
        };
        // With the Quadera skin the background circle is hidden for good.
        if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera)
            _background.syvelinController.item.isActive = false;

        // The hide and interactive flags are updated before refresh_status so that the redraw uses
        // them.
        _componentGui.onViewCallback += (prmID, value) =>
        {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);

            refresh_status();
        };
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Redraws on every enable, so the tile reflects frames that arrived while it was disabled.
    /// </summary>
    private void OnEnable()
    {
        refresh_status();
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Unlike the thermostat tile, clicking here opens the widget without checking read-only or the
    /// view mode.
    /// </summary>
    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        syvelin_show_widget();
        syvelinGui3dSystem.SetBlurredBackground(_controller.item);
    }

    /// <summary>
    /// The sent value is read from the controller's selectedSwitch, not from the callback argument.
    /// </summary>
    private void syvelin_OnSwitchChanged(Byte value)
    {
        _edenControllerSwitch.SendValue(_controller.selectedSwitch);
        refresh_status();

        if (_recorder != null && _recorder.isRecording)
            _recorder.Add(_edenControllerSwitch.uid, _controller.selectedSwitch.ToString());
    }

    /// <summary>
    /// Fires only when an intensity change ends, so one value is sent for each gesture rather than
    /// one per step.
    /// </summary>
    private void syvelin_OnIntensityEnd(float value)
    {
        _edenControllerIntensity.SendValue(value);
        refresh_status();

        if (_recorder != null && _recorder.isRecording)
            _recorder.Add(_edenControllerIntensity.uid, value.ToString());
    }

    /// <summary>
    /// Setting selectedSwitch here is followed by a refresh, so the button shows the new off or on
    /// look.
    /// </summary>
    private void syvelin_eden_switch_OnData(IFrame iFrame)
    {
        Byte value = iFrame.GetAsUChar();
        _controller.selectedSwitch = value;
        refresh_status();
    }

    private void syvelin_eden_intensity_OnData(IFrame iFrame)
    {
        float value = iFrame.GetAsFloat();
        _controller.intensity.value = value;
        refresh_status();
    }

    /// <summary>
    /// Captures the button's current texture region, texture, mesh colour and text colour.
    /// isColored keeps its default of false.
    /// </summary>
    private State syvelin_OnSaveCurrentState(int id)
    {
        return new State
        {
            textureOffset = _btn.syvelinController.item.mesh.textureOffset,
            textureSize = _btn.syvelinController.item.mesh.textureSize,
            texture = _btn.syvelinController.item.mesh.texture,
            color = _btn.syvelinController.item.mesh.color,
            textColor = _btn.syvelinController.text.color,
        };
    }

    /// <summary>
    /// Showing activates the widget, cancels the parents' scaling by dividing the local scale by
    /// the world scale, centres it, lifts it to z = 0 and opens a modal region whose focus loss
    /// hides it again.
    /// </summary>
    private void syvelin_show_widget(bool bShow = true)
    {
        if (bShow)
        {
            _dimmer.gameObject.SetActive(bShow);

            var localScale = _controller.item.transform.lossyScale;

            var newScale = _controller.item.transform.localScale;
            newScale.x /= localScale.x;
            newScale.y /= localScale.y;
            newScale.z /= localScale.z;

            _controller.item.transform.localScale = newScale;

            // align first...
            _controller.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

            // ... but move above all
            var pos = _controller.item.transform.position;
            pos.z = 0f;
            _controller.item.transform.position = pos;

            syvelinGui3dSystem.ShowModalRegionUnder(_controller.item, true, false, syvelin_OnLostFocus);
        }
        else
            _dimmer.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Called by the modal region. Redraws with refresh_gui directly, even if a reply is still
    /// pending.
    /// </summary>
    private void syvelin_OnLostFocus()
    {
        syvelin_show_widget(false);
        refresh_gui();
    }

    /// <summary>
    /// Restores the saved snapshot when one exists. With the Eve skin it also tints the background:
    /// a coloured snapshot gets a white button and the snapshot's RGB with the skin background's
    /// alpha. The view-mode rules below run whether or not a snapshot was found.
    /// </summary>
    private void waiting_state()
    {
        var state = (State)_componentGui.GetState(0);
        if (state != null)
        {
            _btn.syvelinController.item.mesh.textureOffset = state.textureOffset;
            _btn.syvelinController.item.mesh.textureSize = state.textureSize;
            _btn.syvelinController.item.mesh.texture = state.texture;
            _btn.syvelinController.item.mesh.color = state.color;
            _btn.syvelinController.text.color = state.textColor;
            _btn.syvelinController.text.Update();
            if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Eve)
            {
                if (state.isColored)
                {
                    _btn.syvelinController.item.mesh.color = Color.white;
                    _background.syvelinController.item.mesh.color = new Color(
                        state.color.r,
                        state.color.g,
                        state.color.b,
                        syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                    _background.syvelinController.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
            }
        }

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.syvelinController.item.mesh.isTrasparent =
                _background.syvelinController.item.mesh.isTrasparent = true;
                break;

            default:
                _btn.syvelinController.item.mesh.isTrasparent =
                _background.syvelinController.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.syvelinController.item.isInteractive = _componentGui.isInteractive;
                _btn.syvelinController.item.mesh.color = !_componentGui.isInteractive ? syvelinGui3dSystem.skin.textDisabledColor : _btn.syvelinController.item.mesh.color;
                break;
        }
    }

    /// <summary>
    /// A switch value of 0 copies the off button's look and shows "Off". Any other value copies the
    /// on button's look and shows the widget's intensity text, whatever the dimmer has formatted
    /// there.
    /// </summary>
    private void refresh_gui()
    {
        syvelinIGui3dButtonController oUsedSwitch = null;
        string strUsedText = string.Empty;

        if (_controller.selectedSwitch == 0)
        {
            oUsedSwitch = _controller.switchOff;
            strUsedText = "Off";
        }
        else
        {
            oUsedSwitch = _controller.switchOn;
            strUsedText = _controller.intensity.text.text;
        }

        _btn.syvelinController.item.mesh.textureOffset = oUsedSwitch.item.mesh.textureOffset;
        _btn.syvelinController.item.mesh.textureSize = oUsedSwitch.item.mesh.textureSize;
        _btn.syvelinController.item.mesh.texture = oUsedSwitch.item.mesh.texture;
        _btn.syvelinController.item.mesh.color = oUsedSwitch.item.mesh.color;
        _btn.syvelinController.text.text = strUsedText;
        _btn.syvelinController.text.Update();

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.syvelinController.item.mesh.isTrasparent =
                _background.syvelinController.item.mesh.isTrasparent = true;
                break;

            default:
                _btn.syvelinController.item.mesh.isTrasparent =
                _background.syvelinController.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.syvelinController.item.isInteractive = _componentGui.isInteractive;
                _btn.syvelinController.item.mesh.color = !_componentGui.isInteractive ? syvelinGui3dSystem.skin.textDisabledColor : _btn.syvelinController.item.mesh.color;
                break;
        }
    }

    /// <summary>
    /// Either pending reply, switch or intensity, puts the tile into its waiting look.
    /// </summary>
    private void refresh_status()
    {
        if (_edenControllerSwitch.waitingResponse || _edenControllerIntensity.waitingResponse)
            waiting_state();
        else
            refresh_gui();
    }
}
