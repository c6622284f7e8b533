/*
 * Shows a parameter as a 3D chart built from JSON, laid over a syvelinGui3dButton on the same
 * GameObject. Awake takes the button controller, creates the chart as a child at the local origin
 * and keeps its size matched to the button. It also forwards the button's selection notifications
 * to a syvelinSelectable on the parent. Each data frame rebuilds the chart, and each data or view
 * change calls refresh_status. That call leaves the display untouched while a response is pending,
 * and otherwise resets the button's graphic state and visibility. demo_ramdom fills the chart with
 * random column data.
 */
using UnityEngine;

using syvelin;
using syvelin.Unity;
using syvelin.Eden;

public class syvelinEdenChart : MonoBehaviour
{
    private syvelinIGui3dButtonController _btn;
    private syvelinIGui3dChartController _chart;
    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

    public syvelinIGui3dChartController syvelinIGui3dChartController { get { return _chart; } }

    // Use this for initialization
    void Awake()
    {
        useGUILayout = false;
        _edenController.onDataCallback += syvelin_eden_OnData;


        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.isInteractive = false;
        _btn.item.onSizeChangedCallback += syvelin_on_button_size;
        _btn.item.mesh.isTrasparent = true;


        _chart = syvelinGui3dSystem.Create3dChart().syvelinController;

        _chart.item.transform.parent = transform;

        _chart.item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        // A press that turns into a drag is not treated as a click on the chart.
        _chart.item.selectionCallbacks.lostClickIfDragged = true;

        // The button notifies upward. The handler below passes each notification one level
        // further, to the parent object's syvelinSelectable, when that object has one with a
        // handler attached.
        _btn.item.selectable.parentNotify = true;
        _btn.item.selectable.onChildrenNotify += delegate(syvelinSelectionManager.SelectionData oData)
        {
            GameObject oParentGo = transform.parent.gameObject;

            if (oParentGo != null)
            {
                syvelinSelectable oParentSelectable = oParentGo.GetComponent<syvelinSelectable>();

                if (oParentSelectable != null && oParentSelectable.onChildrenNotify != null)
                {
                    oParentSelectable.onChildrenNotify(oData);
                }
            }
        };

        // A view update first updates the hide and interactive state, then refreshes so visibility
        // reflects them.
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

    void Destroy()
    {

    }


    private void syvelin_on_button_size(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        _chart.item.size = newSize;
    }

    private void syvelin_eden_OnData(IFrame iFrame)
    {
        try
        {
            // The frame text is handed to the chart as JSON. A failed build is logged, and the
            // status is still refreshed afterwards.
            _chart.BuildFromJsonData(iFrame.GetAsString());
        }
        catch (System.Exception ex)
        {
            Console.WriteLine(ex);
        }
        refresh_status();
    }

    void waiting_state()
    {
    }

    void refresh_gui()
    {
        // Graphic state 0 is restored first. Then the Hidden view mode always deactivates the
        // button, and any other mode shows it unless isHide is set.
        _btn.item.mesh.SetGraphicState(0);

        switch (_componentGui.viewMode)
        {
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

    void refresh_status()
    {
        // Unlike the bar graph, nothing changes while a response is pending, not even visibility.
        if (_edenController.waitingResponse)
        {
            waiting_state();
        }
        else
        {
            refresh_gui();
        }
    }

    private void demo_ramdom(int bars = 7)
    {
        int[] rows = new int[bars];
        float[] columns = new float[bars];
        float[] widths = new float[bars];

        float[] percentages = new float[0];
        Color[] colors = new Color[0];
        // Each column and its gap take an equal share of the unit width, so 7 bars give 1/14,
        // about 0.071.
        float column = (1.0f / (bars * 2.0f));

        // Row values are stored in flat arrays. Bar b's three rows sit at indices 3b to 3b+2, with
        // nCounter holding the start index of the current bar.
        int nCounter = 0;
        for (int b = 0; b < bars; b++)
        {
            columns[b] = widths[b] = column;
            rows[b] = 3;

            System.Array.Resize(ref percentages, percentages.Length + rows[b]);
            System.Array.Resize(ref colors, percentages.Length + rows[b]);

            for (int r = 0; r < rows[b]; r++)
            {
                Color color = Color.black;
                // Rows 0, 1 and 2 are coloured green, orange and red.
                switch (r)
                {
                    case 0:
                        color = Color.green;
                        break;

                    case 1:
                        color = new Color(1.0f, 0.5f, 0.0f, 1.0f);
                        break;

                    case 2:
                        color = Color.red;
                        break;

                    case 3:
                        color = Color.green;
                        break;
                }

                // Each row gets a random value between 0.05 and 0.4 and its colour at 80 %
                // opacity.
                percentages[nCounter + r] = syvelinMathUtility.CreateRandom(0.05f, 0.4f);
                colors[nCounter + r] = color;
                colors[nCounter + r].a = 0.8f;
            }

            nCounter += rows[b];
        }




        // The value range is 0 to 1, matching the random row values.
        _chart.min = 0;
        _chart.max = 1.0f;
        _chart.meshChart.eType = EChartType.Column;
        _chart.meshChart.SetColumn(bars, rows, columns, widths, percentages, colors);
        // Multiplying black by zero gives a fully transparent background.
        _chart.backgroundColor = Color.black * 0.0f;
        _chart.meshChart.Update();
        _chart.Update();

    }
}
