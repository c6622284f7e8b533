/*
 * Turns a 3D GUI button into a momentary two-state control: pressing sets the value to 1 and
 * releasing sets it to 0, swapped when reversed. In Modal view, a pop-up buttons box lets the user
 * pick a value by index. Any value that differs from the current one is sent through the parameter
 * controller, while incoming data frames overwrite the value without sending it back. Awake wires
 * the button, box, background and callbacks, and Start then sizes and hides the box and draws the
 * button. refresh_status picks a dimmed look while the controller waits for a response, or the
 * normal graphic-state drawing in refresh_gui.
 */
using UnityEngine;

public class syvelinEdenPulse : MonoBehaviour
{
    /// <summary>
    /// Non-interactive mesh placed just behind the button (z offset 0.01). It shows the tinted
    /// circle only when enableCircle is set.
    /// </summary>
    private syvelinIGui3dButtonController _background;
    /// <summary>
    /// The current value doubles as the mesh graphic-state index and the box selection index, so
    /// value 1 shows graphic state 1.
    /// </summary>
    private byte _value = 0;
    /// <summary>
    /// When true, a press sends 0 and a release sends 1 instead of the reverse.
    /// </summary>
    private bool _bReversed = false;
    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

    private syvelinIGui3dButtonController _btn;
    private syvelinIGui3dButtonsBoxController _btnBox;

    public bool syvelinReversed { get { return _bReversed; } set { _bReversed = value; } }

    void Awake()
    {
        useGUILayout = false;

        // Incoming frames go to syvelin_eden_OnData, which stores the value without sending it
        // back.
        _edenController.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnData);

        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onDownCallback += new syvelinSelectionCallbacks.syvelinOnDownCallback(syvelin_OnDown);
        _btn.item.selectionCallbacks.onUpCallback += new syvelinSelectionCallbacks.syvelinOnUpCallback(syvelin_OnUp);
        _btn.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(syvelin_OnClicked);
        // Each time the button mesh saves a graphic state, syvelin_OnSaveCurrentState adds a
        // matching entry to the box.
        _btn.item.mesh.onGraphicStateSaved += new syvelinGui3dMeshOnGraphicStateSavedCallback(syvelin_OnSaveCurrentState); //savestate

        syvelinGui3dButtonsBox oBtnBox = syvelinGui3dSystem.Create3dButtonsBox();
        oBtnBox.transform.parent = transform;
        oBtnBox.transform.position = new Vector3(0.0f, 0.0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
        _btnBox = oBtnBox.syvelinController;
        _btnBox.onSelectCallback += new syvelinButtonsBoxSelectCallback(syvelin_OnBox_Select);
        _btnBox.text.text = name;
        _btnBox.item.layer = _btn.item.layer;

        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        // Keeps the background the same size as the button, including when text-only view resizes
        // the button to its text.
        syvelinOnSizeChangedCallback oOnMeshSize = delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
        {
            _background.item.size = newSize;
        };
        _btn.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(oOnMeshSize);
        // Stays hidden until refresh_gui turns it on from enableCircle.
        _background.item.isActive = false;
        // The hide and interactive data are stored before the refresh, so refresh_gui reads the
        // new settings.
        _componentGui.onViewCallback += delegate(uint prmID, object value)
        {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };
    }

    // Use this for initialization
    void Start()
    {
        // The box is sized and then hidden; only a click in Modal view shows it again.
        _btnBox.item.size = _btnBox.bestFitSize;
        _btnBox.item.isActive = false;
        // Calls refresh_gui directly rather than refresh_status, so the first frame shows the
        // graphic state even if a response is pending.
        refresh_gui();
    }

    // Update is called once per frame
    void Update()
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
        // Copies the button's current texture region, texture, mesh color and text color, so the
        // new box entry looks like the state just saved.
        syvelinIGui3dButtonController oBtn = _btnBox.CreateButton();
        oBtn.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
        oBtn.item.mesh.textureSize = _btn.item.mesh.textureSize;
        oBtn.item.mesh.texture = _btn.item.mesh.texture;
        oBtn.item.mesh.color = _btn.item.mesh.color;
        oBtn.text.color = _btn.text.color;
    }

    /// <summary>
    /// Modal is not listed, so in Modal view press and release change nothing and only box
    /// selection sets the value.
    /// </summary>
    void syvelin_OnDown(syvelinSelectionManager.SelectionData oData)
    {
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
            case syvelinEEdenConponentGuiViewMode.TextOnly:
            case syvelinEEdenConponentGuiViewMode.Classic:            
                // Example: not reversed, a press sends 1; reversed, a press sends 0.
                set_value(_bReversed ? (byte)0 : (byte)1);
                break;
        }
    }

    void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
    {
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
            case syvelinEEdenConponentGuiViewMode.TextOnly:
            case syvelinEEdenConponentGuiViewMode.Classic:
                set_value(_bReversed ? (byte)1 : (byte)0);
                break;
        }
    }

    void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
    {
        // The selected box index becomes the value, so picking entry 2 selects graphic state 2.
        set_value((byte)id);
    }

    void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Only clicks are blocked here; press and release still reach set_value through
        // syvelin_OnDown and syvelin_OnUp.
        if (_componentGui.readOnly)
            return;

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Modal:
                {
                    _btnBox.item.isActive = true;
                    _btnBox.SelectButton(_value);
                    _btnBox.text.text = name;

                    _btnBox.item.size = _btnBox.bestFitSize;
                    // Dividing local scale by lossy scale brings the box's world scale to 1.
                    // Example: parent scale 2 and local 1 give lossy 2, so the new local scale is
                    // 0.5 and the world scale is 1.
                    Vector3 oScaler = _btnBox.item.transform.lossyScale;
                    Vector3 oScaler2 = _btnBox.item.transform.localScale;
                    oScaler2.x /= oScaler.x;
                    oScaler2.y /= oScaler.y;
                    oScaler2.z /= oScaler.z;
                    _btnBox.item.transform.localScale = oScaler2;
                    _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

                    // Despite its name, oSize holds the center of the button's renderer bounds.
                    // The box is moved half its width left and half its height up from that point,
                    // then realigned to the screen.
                    Vector3 oSize = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                    _btnBox.item.transform.position = new Vector3(oSize.x - (_btnBox.item.size.x * 0.5f), oSize.y + (_btnBox.item.size.y * 0.5f), 0);
                    _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    // Clicking outside the modal region calls syvelin_OnLostFocus, which hides the
                    // box and redraws.
                    syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, new syvelinModalRegionFocusCallback(syvelin_OnLostFocus));
                    break;
                }
        }

        // Applied on every click that is not read-only, in any view mode.
        syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
    }

    void syvelin_OnLostFocus()
    {
        _btnBox.item.isActive = false;
        refresh_gui();
    }

    void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
    {
        // The frame is read as one unsigned char, so values range from 0 to 255.
        byte nNewValue = (byte)iFrame.GetAsUChar();
        _value = nNewValue;
        // The box selection is kept in step; nothing is sent, so received values are not echoed
        // back.
        _btnBox.SelectButton(_value);
        refresh_status();
    }

    void set_value(byte value)
    {
        // Values equal to the current one are dropped, so a repeated press sends nothing.
        if (value != _value)
        {
            _value = value;
            _edenController.SendValue(_value);
            refresh_status();
        }
    }

    void waiting_state()
    {
        // Drops mesh and text alpha to 0.25 and keeps their RGB.
        Color oColorMesh = _btn.item.mesh.color;
        Color oColorText = _btn.text.color;
        oColorMesh.a = oColorText.a = 0.25f;
        _btn.item.mesh.color = oColorMesh;
        _btn.text.color = oColorText;
    }

    void refresh_gui()
    {
        // With no saved state for this value, the mesh and background keep their current look and
        // only the view-mode rules below apply.
        syvelinGui3dMeshGraphicState graphicState = _btn.item.mesh.GetGraphicState(_value);
        if (graphicState != null)
        {
            _btn.item.mesh.SetGraphicState(_value);

            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle)
            {
                if (graphicState.isColored)
                {
                    // For a colored state, the color moves to the background circle (keeping the
                    // skin's background alpha) and the button mesh turns white.
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(graphicState.color.r, graphicState.color.g, graphicState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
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
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent =  true;
                break;
            case syvelinEEdenConponentGuiViewMode.TextOnly:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
                // The button shrinks to its text bounds, and the background follows through the
                // size callback.
                _btn.item.size = _btn.text.textBounds.size;
                if (graphicState != null)
                    _btn.text.color = graphicState.color;
                // A transparency of 1 hides the text and 0 shows it.
                _btn.text.transparency = _componentGui.isHide ? 1 : 0;
                _btn.item.isInteractive = _componentGui.isInteractive;
                // The disabled color overrides the state color set just above.
                if (!_componentGui.isInteractive)
                    _btn.text.color = syvelinGui3dSystem.skin.textDisabledColor;
                _btn.text.Update();
                break;
                
            default:
                _btn.text.text = string.Empty;
                _btn.text.Update();
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if(!_componentGui.isInteractive)
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                break;
        }
    }

    void refresh_status()
    {
        // While a response is pending, refresh_gui is skipped, so the graphic state is not updated
        // until the next refresh after the wait ends.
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
