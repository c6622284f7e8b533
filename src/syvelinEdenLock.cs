/*
 * Guards a byte parameter behind a password. A click, unless the component is read-only, makes the
 * button transparent and shows a password box under a modal region. A correct entry then toggles
 * the value between 0 and 1 in Classic and Hidden modes, or opens a box of buttons to choose a
 * value from in Modal mode. A chosen value is sent through the parameter controller only when it
 * changes, and is logged to an optional recorder. Data from the controller replaces the value, and
 * redraws pass through refresh_status, which dims the button while a response is pending. The
 * choice box gets one button for each graphic state the button mesh saves.
 */
using UnityEngine;
using ArabicSupport;
using syvelin;
using syvelin.Unity.Gui;
using System.Xml.Serialization;

public class syvelinEdenLock : MonoBehaviour {
    //-------------------------------------------------------------------------------------

    #region Fields

    private syvelinIRecorder _recorder = null;

    private syvelinIGui3dButtonController _background = null;
    private syvelinIGui3dButtonController _btn = null;
    /// <summary>
    /// The password entry box. It is created in Awake, starts inactive, and is shown only after a
    /// click.
    /// </summary>
    private syvelinIGui3dTextController _textBox = null;
    /// <summary>
    /// The choice box used in Modal mode. Its buttons are added by syvelin_OnSaveCurrentState.
    /// </summary>
    private syvelinIGui3dButtonsBoxController _btnBox = null;

    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    /// <summary>
    /// The current value. It is both the mesh graphic-state index and the value sent by set_value.
    /// </summary>
    private byte _value = 0;

    /// <summary>
    /// Compared as an exact string with the text entered in _textBox.
    /// </summary>
    private string _password = string.Empty;
    #endregion
    //-------------------------------------------------------------------------------------

    #region Public properties

    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

    public syvelinIRecorder syvelinIRecorder { set { _recorder = value; } }
    public string syvelinPassword { set { _password = value; } get { return _password; } }
    #endregion

    //-------------------------------------------------------------------------------------
    #region MonoBehaviour

    private void Awake() {
        useGUILayout = false;

        // initialize
        _edenController.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnData);

        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(syvelin_OnClicked);
        _btn.item.mesh.onGraphicStateSaved += new syvelinGui3dMeshOnGraphicStateSavedCallback(syvelin_OnSaveCurrentState);

        syvelinGui3dButtonsBox btnBox = syvelinGui3dSystem.Create3dButtonsBox();
        btnBox.transform.parent = transform;
        // Places the box one world unit past the main camera's z position.
        btnBox.transform.position = new Vector3(0 , 0 , syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);

        _btnBox = btnBox.syvelinController;
        _btnBox.onSelectCallback += new syvelinButtonsBoxSelectCallback(syvelin_OnBox_Select);
        // The box title is this GameObject's name. It is set again each time the box opens.
        _btnBox.text.text = base.name;
        _btnBox.item.layer = _btn.item.layer;

        // --- password textbox ---
        _textBox = syvelinGui3dSystem.Create3dText().syvelinController;
        _textBox.item.transform.parent = transform;
        _textBox.item.transform.position = new Vector3(0 , 0 , syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);

        _textBox.onEditBeginCallback += new syvelinTextOnEditBeginCallback(syvelin_OnEditBegin);
        _textBox.onEditEndCallback += new syvelinTextOnEditEndCallback(syvelin_OnEditEnd);
        _textBox.onEditCancelCallback += new syvelinTextOnEditCancelCallback(syvelin_OnEditCancel);

        _textBox.item.gameObject.name = "_textPassword";
        _textBox.item.layer = _btn.item.layer;
        _textBox.text.text = string.Empty;
        _textBox.text.textPlaceholder = "Password ?";
        _textBox.text.editable = true;
        _textBox.text.password = true;
        _textBox.Update();
        // Starts inactive; syvelin_OnClicked activates it.
        _textBox.item.gameObject.SetActive(false);

        // background ---
        _background = syvelinGui3dSystem.Create3dButton().syvelinController;

        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0 , 0 , 0.01f);

        _background.item.isInteractive = false;

        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

        _btn.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback((syvelinIGui3dItem oObj , Vector3 newSize , Vector3 previousSize) => {
            _background.item.size = newSize;
        });

        _background.item.isActive = false;

        // component gui
        _componentGui.onViewCallback += new syvelinEdenConponentGuiViewCallback((uint prmID , object value) => {
            _componentGui.SetHideData(prmID , value);
            _componentGui.SetInteractiveData(prmID , value);

            refresh_status();
        });
    }

    private void Start() {
        // Sized in Start, after every Awake has run, and hidden until a correct password in Modal
        // mode.
        _btnBox.item.size = _btnBox.bestFitSize;
        _btnBox.item.isActive = false;

        refresh_gui();
    }

    private void Update() {
    }

    private void OnEnable() {
        refresh_status();
    }

    private void OnDisable() {
    }

    #endregion
    //-------------------------------------------------------------------------------------

    #region Private functions

    #region Callbacks

    private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender , int state) {
        // Each saved mesh state adds one box button that copies the button's current texture,
        // texture region and colors.
        syvelinIGui3dButtonController btn = _btnBox.CreateButton();
        btn.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
        btn.item.mesh.textureSize = _btn.item.mesh.textureSize;
        btn.item.mesh.texture = _btn.item.mesh.texture;
        btn.item.mesh.color = _btn.item.mesh.color;
        btn.text.color = _btn.text.color;
    }

    private void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn , int id) {
        // The id of the selected box button becomes the new value, truncated to a byte.
        set_value((byte)id);
    }


    private void syvelin_OnEditBegin(syvelinIGui3dTextController oText) {
        // While editing, the box moves to world z 0 and takes the skin's selection color.
        Vector3 v = oText.item.transform.position;
        v.z = 0;
        oText.item.transform.position = v;
        oText.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
        oText.Update();
    }

    private void syvelin_OnEditCancel(syvelinIGui3dTextController oText) {
        // Cancelling clears the entry but leaves the box active.
        oText.text.text = string.Empty;
        oText.Update();
    }

    private void syvelin_OnEditEnd(syvelinIGui3dTextController oText) {
        oText.item.mesh.color = syvelinGui3dSystem.backgroundColor;

        // The comparison is done before the entry is cleared. The text is emptied on both
        // outcomes.
        bool result = (oText.text.text == _password);
        oText.text.text = string.Empty;
        oText.Update();

        if (result) {
            syvelinGui3dSystem.HideModalRegion();

            _btn.item.mesh.isTrasparent = false;
            _textBox.item.gameObject.SetActive(false);

            switch (_componentGui.viewMode) {
            case syvelinEEdenConponentGuiViewMode.Hidden:
            case syvelinEEdenConponentGuiViewMode.Classic:
                // Toggles: 0 becomes 1 and any other value becomes 0, so 5 also becomes 0.
                set_value(_value == 0 ? (byte)1 : (byte)0);
                break;
            case syvelinEEdenConponentGuiViewMode.Modal:
                _btnBox.item.gameObject.SetActive(true);
                // Opens the box with the button matching the current value selected.
                _btnBox.SelectButton(_value);

                _btnBox.text.text = base.name;
                _btnBox.item.size = _btnBox.bestFitSize;

                Vector3 lossyScale = _btnBox.item.transform.lossyScale;
                Vector3 localScale = _btnBox.item.transform.localScale;
                // Dividing each local axis by the lossy one cancels the parent scale. For example,
                // a parent scale of 2 gives lossy 2 and local 1/2 = 0.5, so the world scale
                // becomes 1.
                localScale.x /= lossyScale.x;
                localScale.y /= lossyScale.y;
                localScale.z /= lossyScale.z;
                _btnBox.item.transform.localScale = localScale;
                _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

                // Requires a Renderer on the button's GameObject; its bounds center is the anchor
                // point.
                Vector3 p = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                // The half-size offsets treat the box's transform position as its upper-left
                // corner, which centers the box on the button. Aligning again keeps it on screen.
                _btnBox.item.transform.position = new Vector3(p.x - _btnBox.item.size.x * 0.5f , p.y + _btnBox.item.size.y * 0.5f , _btnBox.item.transform.position.z);
                _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

                Vector3 v = _btnBox.item.transform.position;
                v.z = 0;
                _btnBox.item.transform.position = v;

                // manager focus for modal object ---
                syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item , true , false , () => {
                    syvelin_OnLostFocus();
                });

                syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
                break;
            }
        }
        else {
            // On a wrong password the box stays open, and the same pair of stationary status
            // events as a click is sent at the text box's screen center.
            Vector3 screenPoint = syvelin.Unity.Gui.System.mainCamera.camera.WorldToScreenPoint(oText.item.bounds.center);
            Vector2 v = new Vector2(screenPoint.x , screenPoint.y);

            syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(1 , TouchPhase.Stationary , v);
            syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(0 , TouchPhase.Stationary , v);
        }
    }
    #endregion

    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData) {
        // Read-only ignores clicks entirely; no box appears.
        if (_componentGui.readOnly) {
            return;
        }

        // Only these three modes open the password box; any other view mode leaves a click without
        // effect.
        switch (_componentGui.viewMode) {
        case syvelinEEdenConponentGuiViewMode.Hidden:
        case syvelinEEdenConponentGuiViewMode.Classic:
        case syvelinEEdenConponentGuiViewMode.Modal:
            _btn.item.mesh.isTrasparent = true;
            _textBox.item.gameObject.SetActive(true);
            // The password box has a fixed size of 1 x 0.2. It is centered on the button, then
            // moved inside the screen.
            _textBox.item.size = new Vector3(1 , 0.2f , 0);

            Vector3 p = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
            _textBox.item.transform.position = new Vector3(p.x - _textBox.item.size.x * 0.5f , p.y + _textBox.item.size.y * 0.5f , _textBox.item.transform.position.z);

            _textBox.item.MoveInsideScreen();

            syvelinGui3dSystem.ShowModalRegionUnder(_textBox.item , true , true , () => {
                syvelin_OnLostFocus();
            });

            Vector3 v = syvelin.Unity.Gui.System.mainCamera.camera.WorldToScreenPoint(_textBox.item.bounds.center);
            Vector2 screenPoint = new Vector2(v.x , v.y);
            // Sends status events with first arguments 1 and then 0 at the box's screen center
            // through the main selection manager.
            syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(1 , TouchPhase.Stationary , screenPoint);
            syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(0 , TouchPhase.Stationary , screenPoint);

            break;
        }
    }

    private void syvelin_OnLostFocus() {
        // refresh_gui resets the button's transparency from isHide, which undoes the transparency
        // set when the click opened the password box.
        _textBox.item.isActive = false;
        _btnBox.item.isActive = false;

        refresh_gui();
    }

    private void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame) {
        byte value = iFrame.GetAsUChar();

        _value = value;

        refresh_status();
    }

    private void set_value(byte value) {
        // The value is sent and redrawn only on a change, so choosing the current value again
        // sends nothing.
        if (value != _value) {
            _value = value;

            _edenController.SendValue(_value);

            refresh_status();
        }

        // Records on every call while recording, including calls where the value did not change.
        if (_recorder != null && _recorder.isRecording) {
            _recorder.Add(_edenController.uid , _value.ToString());
        }
    }

    private void waiting_state() {
        Color c0 = _btn.item.mesh.color;
        Color c1 = _btn.text.color;
        // Dims mesh and text to alpha 0.25 while a response is pending.
        c0.a = c1.a = 0.25f;
        _btn.item.mesh.color = c0;
        _btn.text.color = c1;
    }

    private void refresh_gui() {
        int state = _value;

        syvelinGui3dMeshGraphicState graphicState = _btn.item.mesh.GetGraphicState(state);

        if (graphicState != null) {
            _btn.item.mesh.SetGraphicState(state);

            _background.item.isActive = _componentGui.enableCircle;

            if (_componentGui.enableCircle) {
                if (graphicState.isColored) {
                    _btn.item.mesh.color = Color.white;

                    _background.item.mesh.color = new Color(graphicState.color.r , graphicState.color.g , graphicState.color.b , syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else {
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }

        switch (_componentGui.viewMode) {
        case syvelinEEdenConponentGuiViewMode.Hidden:
            {
                // Hidden keeps the button active but makes both it and the background transparent.
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
            }
            break;
        default:
            {
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;

                // A non-interactive component also has its mesh color replaced by the skin's
                // disabled color after the graphic state was applied.
                _btn.item.isInteractive = _componentGui.isInteractive;

                if (!_componentGui.isInteractive) {
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                }
            }
            break;
        }
    }

    private void refresh_status() {
        if (_edenController.waitingResponse) {
            waiting_state();
        }
        else {
            refresh_gui();
        }
    }

    #endregion
}
