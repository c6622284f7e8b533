/*
 * Drives a year-timer tile. Incoming JSON rebuilds the day assignments of an attached week-timer
 * calendar. Clicking the button loads that calendar into the shared year-calendar widget for
 * editing. When the user goes back, the edited days are written into the calendar, its string form
 * is sent through the parameter controller, and the widget is hidden. Clicks and data are ignored
 * until a calendar is assigned through the write-only property.
 */
using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinEdenYearTimer : MonoBehaviour
{
    /// <summary>
    /// Assigned from outside. Until then, clicks and incoming data do nothing.
    /// </summary>
    private syvelinTimerWeekCollectionCalendar _timerWeekCollectionCalendar;

    private syvelinIGui3dButtonController _background;
    private syvelinIGui3dButtonController _btn;

    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    #region Properties

    public syvelinIEdenParameterController syvelinIEdenParameterController
    {
        get { return _edenController; }
    }

    public syvelinIEdenConponentGui syvelinIEdenConponentGui
    {
        get { return _componentGui; }
    }

    public syvelinTimerWeekCollectionCalendar syvelinTimerWeekCollectionCalendar
    {
        set { _timerWeekCollectionCalendar = value; }
    }

    #endregion Properties

    private void Awake()
    {
        base.useGUILayout = false;

        _edenController.onDataCallback += syvelin_onEdenData;
        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        // The lambda forwards the click to syvelin_onClicked.
        _btn.item.selectionCallbacks.onClickedCallback += (data) =>
        {
            syvelin_onClicked(data);
        };

        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0f, 0f, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        _btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) =>
        {
            _background.item.size = newSize;
        };
        // The background stays hidden until refresh_gui applies the circle setting.
        _background.item.isActive = false;

        _componentGui.onViewCallback += (prmID, value) =>
        {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);

            refresh_gui();
        };
    }

    private void Start()
    {
        refresh_gui();
    }

    private void Update()
    {
    }

    /// <summary>
    /// Refills the shared widget on every click. The widget's label comes from this GameObject's
    /// name, and days before the current moment are excluded. The indices array maps each widget
    /// timer position to the calendar's timer key, so edits can be written back to the right timer.
    /// </summary>
    private void syvelin_onClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_componentGui.readOnly)
            return;

        if (_timerWeekCollectionCalendar == null)
            return;

        var wd = syvelinGui3dSystem.sharedYearTimerCalendarPro;

        wd.label = name;
        // The widget is shared, so timers from any previous tile are removed first.
        wd.RemoveAllTimers();
        wd.calendar.min = System.DateTime.Now;

        var colls = _timerWeekCollectionCalendar.GetTimers();
        uint[] indices = new uint[colls.Count];
        uint k = 0;
        foreach (var coll in colls)
        {
            wd.AddTimer(coll.Value);
            indices[k] = coll.Key;
            ++k;
        }

        // Assigned with = rather than +=, so only the handler from the latest click remains, along
        // with that click's indices. It clears all days, then reads each day string of each widget
        // timer. The first 4 characters are the year, the next 2 the month and the next 2 the day.
        wd.onBackCallback = (sender) =>
        {
            _timerWeekCollectionCalendar.RemoveAllDays();
            for (int i = 0; i < sender.timersCount; ++i)
            {
                var days = sender.GetTimerDays(i);
                for (int j = 0; j < days.Count; ++j)
                {
                    _timerWeekCollectionCalendar.SetTimerDay(
                        indices[i],
                     ushort.Parse(days[j].Substring(0, 4)),
                    byte.Parse(days[j].Substring(4, 2)),
                    byte.Parse(days[j].Substring(6, 2)));
                }
            }

            _edenController.SendValue(_timerWeekCollectionCalendar.ToString());
            // The widget is hidden only after the calendar has been updated and sent.
            sender.item.Show(false, true, 0f, true);
        };

        // Copies the calendar's existing days into the widget, using the same key mapping and the
        // same 4-2-2 day-string layout as the back handler.
        for (int i = 0; i < _timerWeekCollectionCalendar.TimerWeekCount; ++i)
        {
            var days = _timerWeekCollectionCalendar.GetTimerDays(indices[i]);
            for (int j = 0; j < days.Count; ++j)
            {
                wd.SetTimerDay(
                    i,
                  ushort.Parse(days[j].Substring(0, 4)),
                 byte.Parse(days[j].Substring(4, 2)),
                 byte.Parse(days[j].Substring(6, 2)));
            }
        }

        wd.SelectMonthYear(System.DateTime.Now);

        // Opens on the first timer, with a width of syvelinGui3dSystem.viewDelta.x and a height of
        // 2, centred before it is shown.
        wd.currentTimer = 0;
        wd.item.size = new Vector3(syvelinGui3dSystem.viewDelta.x, 2f, 0f);
        wd.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        wd.Update();
        wd.item.Show(true, true, 0f, true);
    }

    /// <summary>
    /// The received string is passed whole to the calendar as JSON.
    /// </summary>
    private void syvelin_onEdenData(syvelin.Eden.IFrame iFrame)
    {
        if (_timerWeekCollectionCalendar != null)
            _timerWeekCollectionCalendar.BuildDaysFromJsonData(iFrame.GetAsString());
    }

    /// <summary>
    /// Always uses graphic state 0. If the mesh has no such state, only the view-mode rules below
    /// are applied. With the circle enabled, a coloured state paints the button white and gives the
    /// background the state's RGB with the skin background's alpha.
    /// </summary>
    private void refresh_gui()
    {
        int iState = 0;
        var gState = _btn.item.mesh.GetGraphicState(iState);

        if (gState != null)
        {
            _btn.item.mesh.SetGraphicState(iState);
            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle)
            {
                if (gState.isColored)
                {
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(
                        gState.color.r,
                        gState.color.g,
                        gState.color.b,
                        syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
            }
        }

        switch (_componentGui.viewMode)
        {
            // In Hidden mode both meshes become transparent. In other modes the hide flag sets
            // transparency, and a non-interactive tile gets the disabled text colour.
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.mesh.isTrasparent =
                _background.item.mesh.isTrasparent = true;
                break;

            default:
                _btn.item.mesh.isTrasparent =
                _background.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                _btn.item.mesh.color = !_componentGui.isInteractive ? syvelinGui3dSystem.skin.textDisabledColor : _btn.item.mesh.color;
                break;
        }
    }
}
