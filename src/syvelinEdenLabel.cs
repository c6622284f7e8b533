/*
 * Shows a static text button that has no parameter link and reacts only to view-callback changes
 * from its component GUI. Both Start and the callback run refresh_gui. That method applies text
 * graphic state 0, deactivates the button in Hidden mode, and otherwise shows or hides the text
 * through its transparency.
 */
using UnityEngine;
using ArabicSupport;
using syvelin;
using syvelin.Unity.Gui;
using System.Xml.Serialization;

public class syvelinEdenLabel : MonoBehaviour
{
    //-------------------------------------------------------------------------------------

    #region Fields

    private syvelinIGui3dButtonController _btn = null;

    /// <summary>
    /// Its view callback updates the hide and interactive data before each redraw.
    /// </summary>
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    #endregion
    //-------------------------------------------------------------------------------------

    #region Public properties

    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

    #endregion
    //-------------------------------------------------------------------------------------

    #region MonoBehaviour

    private void Awake() {
        useGUILayout = false;

        // initialize
        _btn = GetComponent<syvelinGui3dButton>().syvelinController;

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

    #endregion
    //-------------------------------------------------------------------------------------

    #region Private functions

    private void refresh_gui() {
        // The state is fixed at 0 because this component never receives a value.
        int state = 0;

        syvelinGui3dMeshTextGraphicState textGraphicState = _btn.text.GetGraphicState(state);

        if (textGraphicState != null) {
            _btn.text.SetGraphicState(state);
        }

        switch (_componentGui.viewMode) {
        case syvelinEEdenConponentGuiViewMode.Hidden:
            {
                // Nothing in this file reactivates the button once Hidden has deactivated it.
                _btn.item.isActive = false;
            }
            break;
        default:
            {
                // Hiding keeps the button active and only makes the text fully transparent: 1 when
                // hidden and 0 otherwise.
                _btn.text.transparency = _componentGui.isHide ? 1 : 0;
            }
            break;
        }
    }

    #endregion
}
