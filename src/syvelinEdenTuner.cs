/*
 * Binds one float parameter of the attached syvelinEdenParameterController to a 3D tuner popup
 * that opens from the syvelinGui3dButton on the same GameObject. Awake builds the tuner and a
 * background button and wires their callbacks. Values then travel two ways. Incoming frames
 * overwrite _value without echoing. User edits (add/sub clicks, releasing the slider, or live
 * changes when enabled) go through set_value, which sends only changed values and feeds any
 * recorder. refresh_status decides between the dimmed waiting look and refresh_gui, which applies
 * graphic state 0, the background circle and the per-view-mode visibility.
 */
using UnityEngine;
using syvelin.Eden;

public class syvelinEdenTuner : MonoBehaviour
{
    //-------------------------------------------------------------------------
    //  public
    //-------------------------------------------------------------------------
    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }
    /// <summary>
    /// Write-only; set_value adds an entry only while an assigned recorder reports isRecording.
    /// </summary>
    public syvelinIRecorder syvelinIRecorder { set { _recorder = value; } }
    public syvelinIGui3dTunerController syvelinIGui3dTunerController { get { return _tuner; } }

    //-------------------------------------------------------------------------
    //  private
    //-------------------------------------------------------------------------
    private syvelinIRecorder _recorder;
    /// <summary>
    /// Owns the parameter exchange: incoming frames reach syvelin_eden_OnData through
    /// onDataCallback, outgoing edits leave through SendValue, and waitingResponse drives
    /// refresh_status.
    /// </summary>
    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    //-------------------------------------------------------------------------
    //
    //-------------------------------------------------------------------------
    private syvelinIGui3dButtonController _background;
    private syvelinIGui3dButtonController _btn;
    private syvelinIGui3dTunerController _tuner;
    /// <summary>
    /// Last value known from either side; set_value compares against it so an unchanged value is
    /// not sent again.
    /// </summary>
    private float _value;

    //-------------------------------------------------------------------------
    //  public
    //-------------------------------------------------------------------------
    
    private void _on_change(float value)
    {
        set_value(value);
    }

    /// <summary>
    /// Uses _tuner, so it must run after Awake. With true, every value change on the tuner is
    /// committed at once instead of only on release or add/sub clicks.
    /// </summary>
    public void syvelinSetUpdateOnChange(bool bUpdateOnChange)
    {
        if (bUpdateOnChange)
        {
            _tuner.tuner.onChangedCallback += _on_change;
        }
        else
        {
            _tuner.tuner.onChangedCallback -= _on_change;
        }
    }

    //-------------------------------------------------------------------------
    //  private
    //-------------------------------------------------------------------------
    private void Awake()
    {
        // This component draws nothing through OnGUI, so Unity's OnGUI layout pass is turned off.
        useGUILayout = false;

        _edenController.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnData);

        // Requires a syvelinGui3dButton on the same GameObject; without one GetComponent returns
        // null and the next line throws.
        syvelinGui3dButton oBtn = GetComponent<syvelinGui3dButton>();
        _btn = oBtn.syvelinController;
        
        // Each graphic state saved on the button mesh is offered to syvelin_OnSaveCurrentState,
        // which copies states 1 and 3 onto the tuner's sub and add buttons.
        _btn.item.mesh.onGraphicStateSaved += new syvelinGui3dMeshOnGraphicStateSavedCallback(syvelin_OnSaveCurrentState);
        _btn.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(syvelin_OnClicked);

        syvelinGui3dTuner oTuner = syvelinGui3dSystem.Create3dTuner();
        _tuner = oTuner.syvelinController;

        _tuner.item.mesh.isTrasparent = true;
        _tuner.item.transform.parent = transform;
        // The tuner starts one unit in front of the main camera's z; syvelin_OnClicked moves it
        // again before each showing.
        _tuner.item.transform.position = new Vector3(0.0f, 0.0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
        // Releasing the slider commits the tuner's current value.
        _tuner.tuner.item.selectionCallbacks.onUpCallback += new syvelinSelectionCallbacks.syvelinOnUpCallback(syvelin_OnUp);
        
        // Add and sub share one handler, which commits whatever _tuner.value holds when the click
        // arrives.
        _tuner.add.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(syvelin_OnClickedAddSub);
        _tuner.sub.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(syvelin_OnClickedAddSub);

        _tuner.suffix = string.Empty;
        // Range -1000 to 1000 in steps of 0.1. The initial value is _value, which is still 0 here
        // because no frame has arrived yet.
        _tuner.min = -1000.0f;
        _tuner.max = 1000.0f;
        _tuner.step = 0.1f;
        _tuner.value = _value;
        _tuner.Update();

        // Hidden until a click; the KeepOpened branch of refresh_gui turns it on for good.
        _tuner.item.isActive = false;

        // Reuses oBtn for a second, freshly created button that serves as a non-interactive
        // backdrop 0.01 behind the tuner button.
        oBtn = syvelinGui3dSystem.Create3dButton();
        _background = oBtn.syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

        // Keeps the backdrop the same size as the button whenever the button is resized.
        _btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
        {
            _background.item.size = newSize;
        };

        // refresh_gui shows the backdrop only when enableCircle is set.
        _background.item.isActive = false;

        // A view change updates the hide and interactive data for that parameter id first, so the
        // refresh that follows sees them.
        _componentGui.onViewCallback += delegate(uint prmID, object value)
        {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };
    }    

    //-------------------------------------------------------------------------

    private void Start()
    {
        refresh_gui();
    }

    //-------------------------------------------------------------------------

    private void Update()
    {
    }

    //-------------------------------------------------------------------------

    private void OnEnable()
    {
        // OnEnable runs after Awake but before Start, so the controllers already exist when this
        // first refresh happens.
        refresh_status();
    }

    //-------------------------------------------------------------------------

    private void OnDisable()
    {
    }
        
    //-------------------------------------------------------------------------

    private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        syvelinGui3dMeshGraphicState oGraphicState = _btn.item.mesh.GetGraphicState(state);

        syvelinIGui3dButtonController oButton = null;

        switch (state)
        {
            // Example: saving state 3 clears the add button's caption and copies that state's
            // color, texture, textureSize and textureOffset onto it, so it shows only the graphic.
            // States other than 1 and 3 are ignored.
            case 1: oButton = _tuner.sub; break;
            case 3: oButton = _tuner.add; break;
        }

        if (oButton != null)
        {
            oButton.text.text = string.Empty;
            oButton.text.Update();
            oButton.item.mesh.color = oGraphicState.color;
            oButton.item.mesh.texture = oGraphicState.texture;
            oButton.item.mesh.textureSize = oGraphicState.textureSize;
            oButton.item.mesh.textureOffset = oGraphicState.textureOffset;
        }
    }

    //-------------------------------------------------------------------------

    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Clicks on a readOnly parameter do nothing, not even the blurred background below.
        if (_componentGui.readOnly) return;

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Classic:
            case syvelinEEdenConponentGuiViewMode.Hidden:
                {
                    _btn.item.mesh.isTrasparent = true;
                    _tuner.item.isActive = true;
                    // The button mesh turns transparent and the tuner takes its place.
                    _tuner.item.size = new Vector3(1.0f, 0.2f, 0)
;
                    Vector3 vCenter = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                    // Shifts the tuner by half its size from the button renderer's bounds center.
                    // For the 1 x 0.2 size this is 0.5 left and 0.1 up, at z 0. MoveInsideScreen
                    // then pulls it back if it lands off-screen.
                    _tuner.item.transform.position = new Vector3(vCenter.x - (_tuner.item.size.x * 0.5f), vCenter.y + (_tuner.item.size.y * 0.5f), 0.0f);
                    _tuner.Update();
                    _tuner.item.MoveInsideScreen();
                    // The modal region closes through syvelin_OnLostFocus.
                    syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, true, syvelin_OnLostFocus);
                }
                break;

            case syvelinEEdenConponentGuiViewMode.Modal:
                {
                    _tuner.item.isActive = true;
                    _tuner.item.size = new Vector3(1.5f, 0.5f, 0);
                    _tuner.Update();
                    Vector3 vScale = _tuner.item.transform.lossyScale;
                    Vector3 vLocalScale = _tuner.item.transform.localScale;
                    // Dividing the local scale by the lossy scale cancels the parents' scaling.
                    // Example: a local scale of 1 under a parent scale of 2 becomes 0.5, giving a
                    // world scale near 1 before the tuner is centred on screen.
                    vLocalScale.x = vLocalScale.x / vScale.x;
                    vLocalScale.y = vLocalScale.y / vScale.y;
                    vLocalScale.z = vLocalScale.z / vScale.z;
                    _tuner.item.transform.localScale = vLocalScale;
                    _tuner.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    // Centring can leave a depth offset, so z is reset to 0 after alignment.
                    Vector3 vPosition = _tuner.item.transform.position; vPosition.z = 0.0f; _tuner.item.transform.position = vPosition;                    
                    syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, false, syvelin_OnLostFocus);
                }
                break;

            // Nothing to open, because refresh_gui already keeps the tuner visible in this mode.
            case syvelinEEdenConponentGuiViewMode.KeepOpened:
                {
                }
                break;
        }

        // Applied in every view mode that gets past the readOnly check, including KeepOpened.
        syvelinGui3dSystem.SetBlurredBackground(_tuner.tuner.item);
    }
    //-------------------------------------------------------------------------

    private void syvelin_OnLostFocus()
    {
        _tuner.item.isActive = false;

        refresh_gui();
    }
    //-------------------------------------------------------------------------

    private void syvelin_OnClickedAddSub(syvelinSelectionManager.SelectionData oData)
    {
        set_value(_tuner.value);
    }

    //-------------------------------------------------------------------------

    private void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
    {
        set_value(_tuner.value);
    }

    //-------------------------------------------------------------------------

    private void syvelin_eden_OnData(IFrame iFrame)
    {
        // The incoming value is stored without calling set_value, so it is neither sent back nor
        // recorded. The tuner's value is set without a _tuner.Update() call.
        float f = iFrame.GetAsFloat();
        
        _value = f;

        _tuner.value = f;
        
        refresh_status();
    }

    //-------------------------------------------------------------------------

    private void set_value(float value)
    {
        // Exact float comparison: only a different value is sent, followed by a refresh so a
        // pending response dims the button.
        if (value != _value)
        {
            _value = value;
            _edenController.SendValue(_value);
            refresh_status();
        }

        // Recording happens on every commit, even when the value did not change, using
        // float.ToString() for the current value.
        if (_recorder != null && _recorder.isRecording)
        {
            _recorder.Add(_edenController.uid, _value.ToString());
        }
    }

    //-------------------------------------------------------------------------

    private void waiting_state()
    {
        // Dims both mesh and caption to alpha 0.25 while the controller awaits a response;
        // refresh_gui restores alpha 1.
        Color c = _btn.item.mesh.color; Color ct = _btn.text.color; c.a = ct.a = 0.25f; _btn.item.mesh.color = c; _btn.text.color = ct;
    }
    //-------------------------------------------------------------------------

    private void refresh_gui()
    {
        Color c = _btn.item.mesh.color; Color ct = _btn.text.color; c.a = ct.a = 1.0f; _btn.item.mesh.color = c; _btn.text.color = ct;

        // The tuner button always shows graphic state 0, whatever the value.
        int state = 0;

        syvelinGui3dMeshGraphicState oGraphicState = _btn.item.mesh.GetGraphicState(state);

        // Null means no state 0 was saved, so the graphic and backdrop setup are skipped and only
        // the view-mode rules below apply.
        if (oGraphicState != null)
        {
            _btn.item.mesh.SetGraphicState(state);

            _background.item.isActive = _componentGui.enableCircle;

            if (_componentGui.enableCircle)
            {
                // With a colored state, the button becomes white and the backdrop takes the
                // state's RGB with the skin backdrop's alpha.
                if (oGraphicState.isColored)
                {
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(oGraphicState.color.r, oGraphicState.color.g, oGraphicState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                {
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
                break;

            // The tuner permanently replaces the button at the button's size. Transparency is 1
            // when hidden and 0 otherwise; a non-interactive tuner overrides this to 0.5.
            case syvelinEEdenConponentGuiViewMode.KeepOpened:
                _btn.item.isInteractive = false;
                _background.item.isActive = false;
                _btn.item.mesh.isTrasparent = true;
                _tuner.item.isActive = true;
                _tuner.item.size = _btn.item.size;
                _tuner.Update();
                _tuner.item.transparency = _componentGui.isHide ? 1 : 0;               
                _tuner.item.isInteractive = _componentGui.isInteractive;
                if (!_componentGui.isInteractive) _tuner.item.transparency = 0.5f;
                break;

            default:
                // Non-interactive buttons get the skin's disabled text color, replacing any color
                // chosen above.
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if (!_componentGui.isInteractive) _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                break;
        }
    }

    //-------------------------------------------------------------------------

    private void refresh_status()
    {
        if (_edenController.waitingResponse)
        {
            waiting_state();
        }
        else
        {
            refresh_gui();
        }
    }
}
