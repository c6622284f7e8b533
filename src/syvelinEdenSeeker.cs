/*
 * A Unity component that gives its button a popup box of previous/next choices. Picking one sends
 * a value of 1 on the matching prev-scene or next-scene parameter and fades the picked box button
 * out. Box buttons are cloned from the main button's look each time its mesh saves a graphic
 * state, so their order follows save order. While either parameter waits for a response,
 * waiting_state dims the button; otherwise refresh_gui draws the graphic state indexed by the last
 * chosen value, together with a background quad and the component GUI's view, hide and interactive
 * settings. Awake wires the callbacks and builds the box, so it precedes the rest.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using System.Collections;

using syvelin;
using syvelin.Unity;
using syvelin.Eden;

public class syvelinEdenSeeker : MonoBehaviour {

    syvelinIGui3dButtonController _background;
    syvelinIGui3dButtonController _btn;
    syvelinIGui3dButtonsBoxController _btnBox;
    /// <summary>
    /// Index of the last chosen box button, 0 for previous and 1 for next; refresh_gui also uses it
    /// as the graphic state index.
    /// </summary>
    byte _value;
    syvelinEdenParameterController _edenPrevScene = new syvelinEdenParameterController();
    syvelinEdenParameterController _edenNextScene = new syvelinEdenParameterController();
    syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    public syvelinIEdenParameterController syvelinIEdenParameterControllerPrev {
        get { return _edenPrevScene; }
    }
    public syvelinIEdenParameterController syvelinIEdenParameterControllerNext {
        get { return _edenNextScene; }
    }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui {
        get { return _componentGui; }
    }

    void Awake() {
        this.useGUILayout = false;

        _edenPrevScene.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_prev_OnData);
        _edenNextScene.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_next_OnData);

        _btn = this.GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
        // Each graphic state the button mesh saves adds one box button with the same texture
        // region, texture and colors.
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;

        syvelinGui3dButtonsBox bb = syvelinGui3dSystem.Create3dButtonsBox();
        bb.transform.parent = this.transform;
        // Puts the box at a world z one unit beyond the main camera's z.
        bb.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
        _btnBox = bb.syvelinController;
        _btnBox.onSelectCallback += syvelin_onSelected;
        _btnBox.onDeselectCallback += syvelin_onDeselect;
        _btnBox.text.text = this.name;

        _btnBox.item.layer = _btn.item.layer;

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
        // Sized once here and then hidden until a click shows it.
        _btnBox.item.size = _btnBox.bestFitSize;
        _btnBox.item.isActive = false;
    }
    void Update() {
    }
    void OnEnable() {
        refresh_status();
    }
    void OnDisable() {
    }
    /// ///////////////////////////////////////////////////////////////////////
    void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData) {
        if( _componentGui.readOnly ) return;

        // Clears the previous selection before the box is shown again.
        _btnBox.DeselectAll();

        // Hidden and Classic show a compact, untitled box of 0.2-sized buttons, placed half its
        // width left of and half its height above the button's renderer center: a 1 x 0.4 box over
        // a center at (2, 3) goes to (1.5, 3.2), then is pushed inside the screen.
        switch( _componentGui.viewMode ) {
            case syvelinEEdenConponentGuiViewMode.Hidden:
            case syvelinEEdenConponentGuiViewMode.Classic:
                _btn.item.mesh.isTrasparent = true;
                _btnBox.item.gameObject.SetActive(true);
                _btnBox.text.text = string.Empty;
                _btnBox.buttonSize = 0.2f;
                _btnBox.item.size = _btnBox.bestFitSize;
                Vector3 pos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                _btnBox.item.transform.position = new Vector3(pos.x - _btnBox.item.size.x * .5f, pos.y + _btnBox.item.size.y * .5f, 0);
                _btnBox.item.MoveInsideScreen();
                syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, true, new syvelinModalRegionFocusCallback(syvelin_OnLostFocus));
                break;

            case syvelinEEdenConponentGuiViewMode.Modal:
                _btnBox.item.gameObject.SetActive(true);
                _btnBox.text.text = this.name;
                _btnBox.item.size = _btnBox.bestFitSize;
                // Dividing local scale by world scale per axis gives a world scale of 1: local 1
                // under a parent scale of 0.5 has world 0.5, so local becomes 2.
                var wscale = _btnBox.item.transform.lossyScale;
                var lscale = _btnBox.item.transform.localScale;
                lscale.x /= wscale.x;
                lscale.y /= wscale.y;
                lscale.z /= wscale.z;
                _btnBox.item.transform.localScale = lscale;
                _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                Vector3 vpos = _btnBox.item.transform.position;
                vpos.z = 0;
                _btnBox.item.transform.position = vpos;
                syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, new syvelinModalRegionFocusCallback(syvelin_OnLostFocus));
                break;
        }
        // Both modes blur what lies behind the box.
        syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
    }
    /// ///////////////////////////////////////////////////////////////////////
    void syvelin_onSelected(syvelinIGui3dButtonController oBtn, int id) {
        // id is the box button's index, cast to a byte; StopAllCoroutines cancels a fade still
        // running from an earlier pick so only one runs.
        set_value((byte)id);
        StopAllCoroutines();
        // The string form of StartCoroutine needs this name to match co_fade_out exactly.
        StartCoroutine("co_fade_out", oBtn);
    }
    void syvelin_onDeselect(syvelinIGui3dButtonController oBtn, int id) {
    }
    void set_value(byte value) {
        _value = value;

        // Only indices 0 and 1 send anything, and the value sent is always 1; any other index is
        // just stored before the refresh.
        switch( _value ) {
            case 0: // SYVELIN_PARAM_SEEKER_PREV
            _edenPrevScene.SendValue((byte)1);
            break;

            case 1: // SYVELIN_PARAM_SEEKER_NEXT
            _edenNextScene.SendValue((byte)1);
            break;
        }
        refresh_status();
    }
    void syvelin_eden_prev_OnData(IFrame iFrame) {
        refresh_status();
    }
    void syvelin_eden_next_OnData(IFrame iFrame) {
        refresh_status();
    }
    /// <summary>
    /// sender and state are not read; the new button copies the mesh's current look.
    /// </summary>
    void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state) {
        var _btn_clone = _btnBox.CreateButton();
        _btn_clone.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
        _btn_clone.item.mesh.textureSize = _btn.item.mesh.textureSize;
        _btn_clone.item.mesh.texture = _btn.item.mesh.texture;
        _btn_clone.item.mesh.color = _btn.item.mesh.color;
        _btn_clone.text.color = _btn.text.color;
    }
    /// <summary>
    /// Dims the button to alpha 0.25 while a response is pending; refresh_gui brings alpha back to
    /// 1.
    /// </summary>
    void waiting_state() {
        Color mesh_color = _btn.item.mesh.color;
        mesh_color.a = 0.25f;
        _btn.item.mesh.color = mesh_color;
    }
    /// <summary>
    /// A pick leaves the box open; this lost-focus handler is what hides it.
    /// </summary>
    void syvelin_OnLostFocus() {
        _btnBox.item.isActive = false;
        refresh_gui();
    }
    void refresh_gui() {
        // The graphic state follows _value, so after picking next (1) the button draws state 1;
        // with no state stored at that index, the mesh keeps its look.
        var state = _value;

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

        // Full alpha undoes waiting_state's dimming.
        Color color = _btn.item.mesh.color;
        color.a = 1.0f;
        _btn.item.mesh.color = color;

        switch( _componentGui.viewMode ) {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
                return;
            default:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
                break;
        }

        _btn.item.isInteractive = _componentGui.isInteractive;
        if( _componentGui.isInteractive == false ) _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
    }
    /// <summary>
    /// A pending response on either parameter takes precedence, so the button stays dimmed until
    /// both have answered and a later data or view callback redraws it.
    /// </summary>
    void refresh_status() {
        if( _edenPrevScene.waitingResponse || _edenNextScene.waitingResponse )
            waiting_state();
        else refresh_gui();
    }

    /// <summary>
    /// Lowers alpha by 3 per second from 1, reaching 0 in about a third of a second, e.g. about
    /// 0.05 per frame and 20 frames at 60 fps; the last step can leave alpha slightly below zero.
    /// </summary>
    IEnumerator co_fade_out(syvelinIGui3dButtonController oBtn) {
        Color oColorMesh = oBtn.item.mesh.alphaColor;
        float alpha = 1;
        float speed = 3;
        while( alpha > 0 ) {
            alpha -= Time.deltaTime * speed;
            oColorMesh.a = alpha;
            oBtn.item.mesh.alphaColor = oColorMesh;
            yield return null;
        }
    }
}
