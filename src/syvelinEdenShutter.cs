/*
 * A Unity component that gives its button a popup box of options, where the box index plus one is
 * the shutter value exchanged over a single Eden parameter. Choosing an option sends the new value
 * when it changed, and if a recorder is attached and recording, logs it under the parameter's uid.
 * Incoming data sets the value and selects the matching box button. Box buttons are cloned from
 * the main button each time its mesh saves a graphic state; refresh_gui draws state value minus
 * one, or the button stays dimmed while the parameter awaits a response.
 */
using System.Xml.Serialization;

using UnityEngine;

using syvelin;
using syvelin.Unity;
using syvelin.Eden;

public class syvelinEdenShutter : MonoBehaviour {

    syvelinIRecorder _recorder;
    syvelinIGui3dButtonController _background;
    syvelinIGui3dButtonController _btn;
    syvelinIGui3dButtonsBoxController _controller;
    /// <summary>
    /// One-based: 0 means no option, and n selects box button n-1 and graphic state n-1.
    /// </summary>
    byte _value;
    syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    public syvelinIEdenParameterController syvelinIEdenParameterController {
        get { return _edenController; }
    }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui {
        get { return _componentGui; }
    }
    public syvelinIRecorder syvelinIRecorder {
        // Write-only; while it stays null, set_value records nothing.
        set { _recorder = value; }
    }

    void Awake() {
        this.useGUILayout = false;

        _edenController.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnData);

        _btn = this.GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;

        syvelinGui3dButtonsBox bb = syvelinGui3dSystem.Create3dButtonsBox();
        bb.transform.parent = this.transform;
        bb.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
        _controller = bb.syvelinController;
        _controller.onSelectCallback += syvelin_onSelected;
        _controller.onDeselectCallback += syvelin_onDeselect;
        _controller.text.text = this.name;

        _controller.item.layer = _btn.item.layer;

        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = this.transform;
        _background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        _btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) => {
            _background.item.size = newSize;
        };
        _background.item.isActive = false;

        _componentGui.onViewCallback += (uint prmID, object value) => {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };
    }
    void Start() {
        _controller.item.size = _controller.bestFitSize;
        // The box stays deactivated until a click; with _value still 0, this first refresh_gui
        // asks for graphic state -1.
        _controller.item.gameObject.SetActive(false);
        refresh_gui();
    }
    void Update() {
    }
    void OnEnable() {
        refresh_status();
    }
    void OnDisable() {
    }
    void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state) {
        // Copies the main button's current texture region, texture and colors into a new box
        // button, one per saved state.
        var _btn_clone = _controller.CreateButton();
        _btn_clone.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
        _btn_clone.item.mesh.textureSize = _btn.item.mesh.textureSize;
        _btn_clone.item.mesh.texture = _btn.item.mesh.texture;
        _btn_clone.item.mesh.color = _btn.item.mesh.color;
        _btn_clone.text.color = _btn.text.color;
    }

    /// <summary>
    /// Hides the box item; lost focus is what closes the box after a pick.
    /// </summary>
    void syvelin_OnLostFocus() {
        _controller.item.isActive = false;
        refresh_gui();
    }
    void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData) {
        if( _componentGui.readOnly ) return;

        // Hidden and Classic open a compact, untitled box beside the button, pushed inside the
        // screen; Modal opens a titled box at unit world scale, centered on screen at z 0.
        switch( _componentGui.viewMode ) {
            case syvelinEEdenConponentGuiViewMode.Hidden:
            case syvelinEEdenConponentGuiViewMode.Classic:
                _btn.item.mesh.isTrasparent = true;
                _controller.item.gameObject.SetActive(true);
                _controller.text.text = string.Empty;
                _controller.buttonSize = 0.2f;
                _controller.item.size = _controller.bestFitSize;
                Vector3 pos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                _controller.item.transform.position = new Vector3(pos.x - _controller.item.size.x * .5f, pos.y + _controller.item.size.y * .5f, 0);
                _controller.item.MoveInsideScreen();
                syvelinGui3dSystem.ShowModalRegionUnder(_controller.item, true, true, new syvelinModalRegionFocusCallback(syvelin_OnLostFocus));
                break;

            case syvelinEEdenConponentGuiViewMode.Modal:
                _controller.item.gameObject.SetActive(true);
                _controller.text.text = this.name;
                _controller.item.size = _controller.bestFitSize;
                // Local scale divided by world scale cancels the parents' scale, e.g. parent 0.5
                // turns local 1 into 2.
                var wscale = _controller.item.transform.lossyScale;
                var lscale = _controller.item.transform.localScale;
                lscale.x /= wscale.x;
                lscale.y /= wscale.y;
                lscale.z /= wscale.z;
                _controller.item.transform.localScale = lscale;
                _controller.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                Vector3 vpos = _controller.item.transform.position;
                vpos.z = 0;
                _controller.item.transform.position = vpos;
                syvelinGui3dSystem.ShowModalRegionUnder(_controller.item, true, false, new syvelinModalRegionFocusCallback(syvelin_OnLostFocus));
                break;
        }
        syvelinGui3dSystem.SetBlurredBackground(_controller.item);
    }
    void syvelin_onSelected(syvelinIGui3dButtonController oBtn, int id) {
        // Box index 0 becomes value 1, leaving 0 for no selection.
        set_value((byte)(id+1));
    }
    void syvelin_onDeselect(syvelinIGui3dButtonController oBtn, int id) {
    }

    void syvelin_eden_OnData(IFrame iFrame) {
        // The incoming value is stored without comparison and mirrored into the box; SelectButton
        // gets value-1 as an int, so 0 passes -1.
        byte value = iFrame.GetAsUChar();
        _value = value;
        _controller.SelectButton(_value-1);
        refresh_status();
    }
    void set_value(byte value) {
        // Only a change is sent and redrawn, so reselecting the current option sends nothing.
        if( value != _value ) {
            _value = value;
            _edenController.SendValue(_value);
            refresh_status();
        }

        // Recording runs on every pick, changed or not, storing the value as decimal text, e.g.
        // "2".
        if( _recorder != null && _recorder.isRecording )
            _recorder.Add(_edenController.uid, _value.ToString());
    }
    /// <summary>
    /// Dims both mesh and text to alpha 0.25 while the parameter awaits a response.
    /// </summary>
    void waiting_state() {
        Color mesh_color = _btn.item.mesh.color;
        Color text_color = _btn.text.color;
        mesh_color.a =  text_color.a = 0.25f;
        _btn.item.mesh.color = mesh_color;
        _btn.text.color = text_color;
    }
    void refresh_gui() {
        // Value 2 draws graphic state 1; value 0 gives -1.
        var state = _value-1;
        Color mesh_color = _btn.item.mesh.color;
        Color text_color = _btn.text.color;
        // Full alpha undoes waiting_state before the graphic state may override the mesh color.
        mesh_color.a =  text_color.a = 1.0f;
        _btn.item.mesh.color = mesh_color;
        _btn.text.color = text_color;

        var graphicstate = _btn.item.mesh.GetGraphicState(state);
        if( graphicstate != null ) {
            _btn.item.mesh.SetGraphicState(state);
            _background.item.isActive = _componentGui.enableCircle;
            if( _componentGui.enableCircle ) {
                if( graphicstate.isColored ) {
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(graphicstate.color.r, graphicstate.color.g, graphicstate.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
            }
        }

        // Hidden mode makes both meshes transparent and returns before the interactive settings;
        // other modes take transparency from isHide.
        switch( _componentGui.viewMode ) {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
                return;
            default:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
                break;
        }

        _btn.item.isInteractive = _componentGui.isInteractive;
        // A non-interactive button takes the skin's disabled-text color on its mesh.
        if( _componentGui.isInteractive == false ) _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
    }
    /// <summary>
    /// A pending response keeps the dimmed look and skips the redraw until a later callback.
    /// </summary>
    void refresh_status() {
        if( _edenController.waitingResponse )
            waiting_state();
        else refresh_gui();
    }
}
