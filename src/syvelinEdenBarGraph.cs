/*
 * Shows a numeric parameter value as a 3D bar graph laid over a syvelinGui3dButton on the same
 * GameObject. Awake takes the button's controller, creates the bar graph as a child at the local
 * origin and keeps its size matched to the button. Incoming data frames are reduced to a float for
 * the bar. Each data or view change runs refresh_status, which copies the button text colour to
 * the bar and sets the button's visibility from the view mode.
 */
using UnityEngine;

using syvelin;
using syvelin.Unity;
using syvelin.Eden;

public class syvelinEdenBarGraph : MonoBehaviour
{
    private syvelinIGui3dButtonController _btn;
    private syvelinIGui3dBarGraphController _bar;
    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }
    public syvelinIGui3dBarGraphController syvelinIGui3dBarGraphController { get { return _bar; } }

    // Use this for initialization
    void Awake()
    {
        useGUILayout = false;
        _edenController.onDataCallback += syvelin_eden_OnData;


        // Requires a syvelinGui3dButton on this GameObject. The button is made non-interactive and
        // transparent so it serves as a frame for the bar.
        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.isInteractive = false;
        _btn.item.onSizeChangedCallback += syvelin_on_button_size;
        _btn.item.mesh.isTrasparent = true;


        _bar = syvelinGui3dSystem.Create3dBarGraph().syvelinController;
        _bar.item.isInteractive = false;

        _bar.item.transform.parent = transform;

        _bar.item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        // A view update for a parameter first updates the hide and interactive state, then
        // refreshes so visibility follows them.
        _componentGui.onViewCallback += delegate (uint prmID, object value)
        {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };

        
    }

    // Use this for initialization
    void Start()
    {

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

    private void syvelin_on_button_size(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        _bar.item.size = newSize;
    }

    private void syvelin_eden_OnData(IFrame iFrame)
    {
        // Keeps only the first space-separated token: " 42.5 mV " trims to "42.5 mV", the first
        // space is at index 4, leaving "42.5" and a bar value of 42.5. float.TryParse uses the
        // current culture, so the decimal separator depends on the device locale.
        string strText = iFrame.GetAsString();

        strText = strText.Trim(new char[] { ' ' });

        int nIndex = strText.IndexOf(' ');
        if (nIndex > -1)
        {
            strText = strText.Substring(0, nIndex);
        }

        float fValue = 0.0f;
        if (float.TryParse(strText, out fValue))
        {
            _bar.value = fValue;
        }
        else
        {
            // Text that does not parse sets the bar to 0.
            _bar.value = 0.0f;
        }

        refresh_status();
    }

    void waiting_state()
    {
    }

    void refresh_gui()
    {

    }

    void refresh_status()
    {
        // While a response is pending the colours are left alone, but the visibility switch below
        // still runs.
        if (_edenController.waitingResponse)
        {
            waiting_state();
        }
        else
        {
            // Takes the colour of the button text's graphic state 0 and applies it to both the bar
            // text and the button text.
            syvelinGui3dMeshTextGraphicState oStd = _btn.text.GetGraphicState(0);

            syvelinIGui3dMeshText oText = _btn.text;
            Color color = oStd.color;

            _bar.text.color = color;
            oText.color = color;

            switch (_componentGui.viewMode)
            {
                case syvelinEEdenConponentGuiViewMode.TextOnly:
                    break;
                case syvelinEEdenConponentGuiViewMode.Classic:
                    break;

                case syvelinEEdenConponentGuiViewMode.Modal:
                    break;

                // The graphic state is reset only for view modes not listed above.
                default:
                    {
                        _btn.item.mesh.SetGraphicState(0);
                    }
                    break;
            }

        }

        switch (_componentGui.viewMode)
        {
            // Hidden always deactivates the button; any other mode shows it unless isHide is set.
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
}
