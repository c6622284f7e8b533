/*
 * Turns this GameObject's 3D button into a link that opens a URL with Application.OpenURL when
 * clicked, unless the component GUI is read-only. Pressing sets the mesh alpha to 0.5 and
 * releasing sets it back to 1, whatever the read-only flag is. Awake also builds a background
 * button that follows the button's size. refresh_gui runs on Start, on OnEnable and on each view
 * callback. It applies graphic state 0, shows the background only with enableCircle, and sets
 * transparency and interactivity from the component GUI.
 */
using UnityEngine;
using ArabicSupport;
using syvelin;
using syvelin.Unity.Gui;
using System.Xml.Serialization;

public class syvelinEdenOpenBrowser : MonoBehaviour {
    //-------------------------------------------------------------------------------------

    #region Fields

    private syvelinIGui3dButtonController _background = null;
    private syvelinIGui3dButtonController _btn = null;

    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    /// <summary>
    /// Empty until it is assigned through syvelinUrl. The value is passed to OpenURL as it is.
    /// </summary>
    private string m_url = string.Empty;
    #endregion
    //-------------------------------------------------------------------------------------

    #region Public properties

    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

    public string syvelinUrl { get { return m_url; } set { m_url = value; } }

    #endregion

    //-------------------------------------------------------------------------------------
    #region MonoBehaviour

    private void Awake() {
        useGUILayout = false;

        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.onClickedCallback += new syvelinButtonOnClickedCallback((oBtn) => {
            // The read-only check applies only to the click; the press and release alpha changes
            // still happen.
            if (_componentGui.readOnly) { return; }

            Application.OpenURL(m_url);
        });

        _btn.onDownCallback += new syvelinButtonOnDownCallback((oBtn) => {
            // Only alpha changes, so the RGB set by refresh_gui stays.
            Color c = oBtn.item.mesh.color;
            c.a = 0.5f;
            oBtn.item.mesh.color = c;
        });

        _btn.onUpCallback += new syvelinButtonOnUpCallback((oBtn) => {
            Color c = oBtn.item.mesh.color;
            c.a = 1f;
            oBtn.item.mesh.color = c;
        });

        // background ---
        _background = syvelinGui3dSystem.Create3dButton().syvelinController;

        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0 , 0 , 0.01f);

        _background.item.isInteractive = false;

        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

        // Mirrors every button resize onto the background.
        _btn.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback((syvelinIGui3dItem oObj , Vector3 newSize , Vector3 previousSize) => {
            _background.item.size = newSize;
        });

        _background.item.isActive = false;

        // component gui
        _componentGui.onViewCallback += new syvelinEdenConponentGuiViewCallback((uint prmID , object value) => {
            _componentGui.SetHideData(prmID , value);
            _componentGui.SetInteractiveData(prmID , value);

            refresh_gui();
        });
    }

    private void Start() {
        refresh_gui();
    }

    private void Update() {
    }

    private void OnEnable() {
        refresh_gui();
    }

    #endregion
    //-------------------------------------------------------------------------------------

    #region Private functions

    private void refresh_gui() {
        // No value is received here, so graphic state 0 is always used.
        int state = 0;

        syvelinGui3dMeshGraphicState graphicState = _btn.item.mesh.GetGraphicState(state);

        if (graphicState != null) {
            _btn.item.mesh.SetGraphicState(state);

            _background.item.isActive = _componentGui.enableCircle;

            if (_componentGui.enableCircle) {
                if (graphicState.isColored) {
                    _btn.item.mesh.color = Color.white;

                    // The state's RGB is combined with the skin's background alpha. For example,
                    // (0,0,1) and 0.5 give (0,0,1,0.5).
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
                // Hidden makes both meshes transparent but leaves them active and leaves
                // interactivity unchanged.
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
            }
            break;
        default:
            {
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;

                // Turning interactivity off also replaces the mesh color with the skin's disabled
                // color, overriding any color set by the graphic state above.
                _btn.item.isInteractive = _componentGui.isInteractive;

                if (!_componentGui.isInteractive) {
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                }
            }
            break;
        }
    }

    #endregion
}
