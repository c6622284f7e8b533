/*
 * Binds one byte parameter of a syvelinEdenParameterController to a syvelinGui3dButton on the same
 * GameObject. In Classic and Hidden modes a click toggles the value between 0 and 1; in Modal mode
 * it opens a button box whose selected id becomes the value. The value also picks the button's
 * graphic state, and while it is 1 a coroutine pulses the button's alpha. Incoming frames only
 * update _value and the display. User choices go through set_value, which sends changed values to
 * the controller.
 */
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using syvelin.Eden;

public class syvelinEdenVRScenario : MonoBehaviour
{
    //-------------------------------------------------------------------------
    //  public
    //-------------------------------------------------------------------------  
    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }
    
    //-------------------------------------------------------------------------
    //  private
    //-------------------------------------------------------------------------
    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    //-------------------------------------------------------------------------
    //
    //-------------------------------------------------------------------------
    private syvelinIGui3dButtonController _background;
    private syvelinIGui3dButtonController _btn;
    private syvelinIGui3dButtonsBoxController _btnBox;
    /// <summary>
    /// Doubles as the graphic state index in refresh_gui; 0, 1 and 2 have distinct handling there.
    /// </summary>
    private byte _value;

    //-------------------------------------------------------------------------
    //  private
    //-------------------------------------------------------------------------
    private void Awake()
    {
        useGUILayout = false;

        _edenController.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnData);
         
        // Requires a syvelinGui3dButton on the same GameObject; without one GetComponent returns
        // null and the next line throws.
        syvelinGui3dButton oBtn = GetComponent<syvelinGui3dButton>();
        _btn = oBtn.syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(syvelin_OnClicked);
        // Every graphic state saved on the button adds one entry to the button box through
        // syvelin_OnSaveCurrentState.
        _btn.item.mesh.onGraphicStateSaved += new syvelinGui3dMeshOnGraphicStateSavedCallback(syvelin_OnSaveCurrentState);


        // The box starts one unit in front of the main camera's z, carries this GameObject's name
        // as its title and uses the button's layer.
        syvelinGui3dButtonsBox oBtnBox = syvelinGui3dSystem.Create3dButtonsBox();
        oBtnBox.transform.parent = transform;
        oBtnBox.transform.position = new Vector3(0.0f, 0.0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
        _btnBox = oBtnBox.syvelinController;
        _btnBox.onSelectCallback += new syvelinButtonsBoxSelectCallback(syvelin_OnBox_Select);
        _btnBox.text.text = name;
        _btnBox.item.layer = _btn.item.layer;

        // Reuses oBtn for a freshly created backdrop 0.01 behind the button. It is non-interactive
        // and resized whenever the button resizes.
        oBtn = syvelinGui3dSystem.Create3dButton();
        _background = oBtn.syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

        _btn.item.onSizeChangedCallback += delegate (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
        {
            _background.item.size = newSize;
        };

        _background.item.isActive = false;

        // Hide and interactive data are updated before the refresh so refresh_gui reads the new
        // state.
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
        // Start runs after Awake, so the box is fitted to the buttons added by the states saved so
        // far and then stays hidden until a Modal click.
        _btnBox.item.size = _btnBox.bestFitSize;
        _btnBox.item.isActive = false;

        refresh_gui();
    }
    //-------------------------------------------------------------------------

    private void Update()
    {

    }
    //-------------------------------------------------------------------------

    private void OnEnable()
    {
        refresh_status();
    }
    //-------------------------------------------------------------------------

    private void OnDisable()
    {
    }

    //-------------------------------------------------------------------------

    private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        // The new box entry copies the button mesh's current texture, texture size, offset and
        // color and the caption color; the state argument itself is not read.
        syvelinIGui3dButtonController oBtnItem = _btnBox.CreateButton();
        oBtnItem.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
        oBtnItem.item.mesh.textureSize = _btn.item.mesh.textureSize;
        oBtnItem.item.mesh.texture = _btn.item.mesh.texture;
        oBtnItem.item.mesh.color = _btn.item.mesh.color;
        oBtnItem.text.color = _btn.text.color;
    }

    //-------------------------------------------------------------------------

    private void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
    {
        // The id is cast to byte, which keeps only its low 8 bits: 256 would become 0.
        set_value((byte)id);

        // Every coroutine on this component stops before the chosen entry fades out, including any
        // pulse started by the set_value call above.
        StopAllCoroutines();
        StartCoroutine("co_fade_out", oBtn);
    }

    //-------------------------------------------------------------------------

    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_componentGui.readOnly) return;

        // Clears the previous selection so a reopened box shows none.
        _btnBox.DeselectAll();

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
            // Toggle: 0 becomes 1 and any other value becomes 0, so 2 also goes to 0.
            case syvelinEEdenConponentGuiViewMode.Classic: set_value(_value == 0 ? (byte)1 : (byte)0); break;
                
            case syvelinEEdenConponentGuiViewMode.Modal:
                _btnBox.item.gameObject.SetActive(true);
                _btnBox.text.text = name;
                _btnBox.item.size = _btnBox.bestFitSize;
                Vector3 vScale = _btnBox.item.transform.lossyScale;
                Vector3 vLocalScale = _btnBox.item.transform.localScale;
                // Dividing by the lossy scale cancels parent scaling, e.g. local 1 under a parent
                // scale of 2 becomes 0.5.
                vLocalScale.x = vLocalScale.x / vScale.x;
                vLocalScale.y = vLocalScale.y / vScale.y;
                vLocalScale.z = vLocalScale.z / vScale.z;
                _btnBox.item.transform.localScale = vLocalScale;
                _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                Vector3 vCenter = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                // The box is moved by half its size from the button renderer's center, but the
                // alignment that follows recentres it on screen.
                _btnBox.item.transform.position = new Vector3(vCenter.x - (_btnBox.item.size.x * 0.5f), vCenter.y + (_btnBox.item.size.y * 0.5f), 0.0f);
                _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                // Closing the modal region calls syvelin_OnLostFocus, which hides the box.
                syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, syvelin_OnLostFocus);
                break;
        }

        // Applied after every accepted click, also for the plain toggle in Classic and Hidden
        // modes.
        syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
    }

    //-------------------------------------------------------------------------

    private void syvelin_OnLostFocus()
    {
        _btnBox.item.isActive = false;

        refresh_gui();
    }

    //-------------------------------------------------------------------------

    private void syvelin_eden_OnData(IFrame iFrame)
    {
        // Stored without calling set_value, so the received byte is not sent back.
        byte value = iFrame.GetAsUChar();
                
        _value = value;

        refresh_status();
    }

    //-------------------------------------------------------------------------

    private void set_value(byte value)
    {
        // Only a changed value is sent; unlike the tuner, nothing is recorded here.
        if (value != _value)
        {
            _value = value;
            _edenController.SendValue(_value);
            refresh_status();
        }
    }

    //-------------------------------------------------------------------------

    private void waiting_state()
    {
        // Only the mesh is dimmed to alpha 0.25, not the caption.
        Color c = _btn.item.mesh.color; c.a = 0.25f; _btn.item.mesh.color = c;
    }
    //-------------------------------------------------------------------------

    private void refresh_gui()
    {
        // The value selects the graphic state, e.g. value 1 shows state 1. A missing state leaves
        // the mesh as it is.
        int state = _value;

        syvelinGui3dMeshGraphicState oGraphicState = _btn.item.mesh.GetGraphicState(state);

        if (oGraphicState != null)
        {
            _btn.item.mesh.SetGraphicState(state);

            _background.item.isActive = _componentGui.enableCircle;

            if (_componentGui.enableCircle)
            {
                if (oGraphicState.isColored)
                {
                    // With a colored state, the button turns white and the backdrop takes the
                    // state's RGB with the skin backdrop's alpha.
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(oGraphicState.color.r, oGraphicState.color.g, oGraphicState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                {
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }

        // Restores full alpha, which also undoes the waiting dim.
        Color oColorBg = _btn.item.mesh.color; oColorBg.a = 1.0f; _btn.item.mesh.color = oColorBg;

        // Unity cannot start coroutines on an inactive GameObject, so the value-driven animation
        // runs only while the button is active in the hierarchy.
        if (_btn.item.isActiveInHierarchy)
        switch (_value)
        {
            // 0 stops every coroutine, 1 starts the pulse at speed 2, and 2 leaves any running
            // animation alone.
            case 0: StopAllCoroutines(); break;            
            case 1: StartCoroutine("co_pulse_alpha", 2); break;
            case 2: break;
        }

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
                break;

            default:
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                // Non-interactive buttons get the skin's disabled text color.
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

    //-------------------------------------------------------------------------
    #region Reference
    //-------------------------------------------------------------------------

    //-------------------------------------------------------------------------
    //  Coroutines
    //-------------------------------------------------------------------------
    private IEnumerator co_pulse_alpha(float speed)
    {
        // Starts from the mesh's current alpha and runs until _value drops to 0.
        Color oColorMesh = _btn.item.mesh.color;
        float alpha = oColorMesh.a;

        bool bSwap = false;

        while (_value > 0)
        {
            // Bounces alpha between 0 and 1. At speed 2 one sweep takes about half a second.
            if (alpha >= 1.0f) { alpha = 1.0f; bSwap = true; } else if (alpha <= 0.0f) { alpha = 0.0f; bSwap = false; }

            if (bSwap)
                alpha -= (Time.deltaTime * speed);
            else
                alpha += (Time.deltaTime * speed);

            oColorMesh.a = alpha;
            _btn.item.mesh.color = oColorMesh;

            yield return null;
        }
    }

    IEnumerator co_fade_out(syvelinIGui3dButtonController oBtn)
    {
        // Fades the selected box entry from alpha 1 to 0 at 3 per second, so about a third of a
        // second.
        Color oColorMesh = oBtn.item.mesh.alphaColor;
        float alpha = 1.0f;
        float speed = 3.0f;

        while (alpha > 0.0f)
        {
            alpha -= (Time.deltaTime * speed);

            oColorMesh.a = alpha;
            oBtn.item.mesh.alphaColor = oColorMesh;
            
            yield return null;
        }
    }

    //-------------------------------------------------------------------------
    #endregion
    //-------------------------------------------------------------------------
}
