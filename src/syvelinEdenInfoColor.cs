/*
 * Shows a byte received through the parameter controller as a colored, non-clickable button on
 * this GameObject. Awake connects the data and view callbacks and builds a non-interactive
 * background button that takes the main button's size. Both new data and view changes go through
 * refresh_status. That method dims the button while the controller waits for a response, and
 * otherwise redraws it with refresh_gui. There the byte picks the mesh graphic state and, for
 * states 0 and 1 without a colored state, one of the two public colors.
 */
using System.Xml.Serialization;
using UnityEngine;
using ArabicSupport;

using syvelin;
using syvelin.Unity.Gui;

public class syvelinEdenInfoColor : MonoBehaviour
{
    //-------------------------------------------------------------------------------------

    #region Fields

    private syvelinIGui3dButtonController _background = null;
    private syvelinIGui3dButtonController _btn = null;

    /// <summary>
    /// Source of incoming data; its waitingResponse flag decides whether refresh_status dims or
    /// redraws.
    /// </summary>
    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    /// <summary>
    /// Last received byte, used directly as the graphic-state index; only 0 and 1 also have a
    /// fallback color below.
    /// </summary>
    private byte _value = 0;
    /// <summary>
    /// Applied only when the graphic state for the current value exists and is not colored.
    /// </summary>
    public Color syvelinColor0 = Color.white;
    public Color syvelinColor1 = Color.white;

    #endregion
    //-------------------------------------------------------------------------------------

    #region Public properties

    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

    #endregion
    //-------------------------------------------------------------------------------------

    #region MonoBehaviour

    private void Awake() {
        useGUILayout = false;

        // initialize
        _edenController.onDataCallback += new syvelinEdenParameterController.PtrOnData(syvelin_eden_OnData);

        // Needs a syvelinGui3dButton on the same GameObject; without one GetComponent returns null
        // and this line throws.
        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.isInteractive = false;

        // background ---
        _background = syvelinGui3dSystem.Create3dButton().syvelinController;

        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        // Offsets the background 0.01 along local z so it does not share the button's plane.
        _background.item.transform.localPosition = new Vector3(0, 0, 0.01f);

        _background.item.isInteractive = false;

        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

        // Keeps the background the same size as the button on every resize, even while the
        // background is hidden.
        _btn.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback((syvelinIGui3dItem oObj , Vector3 newSize , Vector3 previousSize) => {
            _background.item.size = newSize;
        });

        // Stays hidden until refresh_gui finds a graphic state and enableCircle is set.
        _background.item.isActive = false;

        // component gui
        _componentGui.onViewCallback += new syvelinEdenConponentGuiViewCallback((uint prmID , object value) => {
            // Hide and interactive data are updated before the redraw so refresh_gui reads the new
            // values.
            _componentGui.SetHideData(prmID , value);
            _componentGui.SetInteractiveData(prmID , value);

            refresh_status();
        });
    }

    private void Start() {
        // The first paint ignores the waiting flag and uses the initial value 0.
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

    private void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame) {
        byte value = iFrame.GetAsUChar();

        _value = value;

        refresh_status();
    }

    /// <summary>
    /// Sets alpha to 0.25 on both mesh and text and keeps their RGB. refresh_gui resets the text
    /// alpha to 1, but resets the mesh color only on the branches that assign it.
    /// </summary>
    private void waiting_state() {
        Color c0 = _btn.item.mesh.color;
        Color c1 = _btn.text.color;
        c1.a = c0.a = 0.25f;
        _btn.item.mesh.color = c0;
        _btn.text.color = c1;
    }

    private void refresh_gui() {
        // Example: value 2 with an existing, uncolored state 2 applies that state but keeps the
        // current mesh color, because the fallback switch covers only 0 and 1.
        int state = _value;

        Color textColor = _btn.text.color;
        textColor.a = 1f;
        _btn.text.color = textColor;

        syvelinGui3dMeshGraphicState graphicState = _btn.item.mesh.GetGraphicState(state);

        if (graphicState != null) {
            _btn.item.mesh.SetGraphicState(state);

            // With the circle enabled and a colored state, the button turns white and the
            // background takes the state's RGB with the skin's background alpha. For example,
            // state color (1,0,0) and skin alpha 0.5 give (1,0,0,0.5).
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

            if (!graphicState.isColored) {
                switch (state) {
                case 0:
                    _btn.item.mesh.color = syvelinColor0;
                    break;
                case 1:
                    _btn.item.mesh.color = syvelinColor1;
                    break;
                }
            }
        }

        // Hidden deactivates the button whatever isHide is; every other mode shows it unless
        // isHide is set. The background's activity is set only above.
        switch (_componentGui.viewMode) {
        case syvelinEEdenConponentGuiViewMode.Hidden:
            {
                _btn.item.isActive = false;
            }
            break;
        default:
            {
                _btn.item.isActive = !_componentGui.isHide;
            }
            break;
        }
    }

    private void refresh_status() {
        // While waiting, only alpha is dimmed; no graphic state is applied until the controller
        // stops waiting.
        if (_edenController.waitingResponse) {
            waiting_state();
        }
        else {
            refresh_gui();
        }
    }

    #endregion
}
