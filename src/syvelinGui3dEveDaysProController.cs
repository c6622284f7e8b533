/*
 * Builds a row of seven day buttons, Monday first, on top of a base button controller and keeps
 * them selected either one at a time or as a set. onAwake must run first: it wakes the base, hooks
 * its layer and transparency events, creates and labels the children from the culture's day names,
 * and marks today's day. Each click runs a per-day delegate that either toggles that day in
 * _selectedDayList (edit mode) or moves the single selection through selectedDay, then raises the
 * callbacks. Update lays the buttons out again every frame from the base item's current size.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dEveDaysProController : syvelinIGui3dEveDaysProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// _base supplies the item, text and lifecycle that this controller exposes; the day buttons
    /// hang under its transform and it serves as a flat black backdrop behind them.
    /// </summary>
    syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    /// <summary>
    /// Day indexes here run 0 = Monday through 6 = Sunday, unlike DayOfWeek and
    /// AbbreviatedDayNames, which both start at Sunday.
    /// </summary>
    syvelinIGui3dButtonProController _monday;
    syvelinIGui3dButtonProController _tuesday;
    syvelinIGui3dButtonProController _wednesday;
    syvelinIGui3dButtonProController _thursday;
    syvelinIGui3dButtonProController _friday;
    syvelinIGui3dButtonProController _saturday;
    syvelinIGui3dButtonProController _sunday;
    /// <summary>
    /// Single selected index 0..6; initialised from today's date in onAwake.
    /// </summary>
    int _selectedDay;
    /// <summary>
    /// Switches clicks between toggling days in _selectedDayList and moving the single selection.
    /// </summary>
    bool _editMode;
    syvelinGui3dEveDaysChangeProEvent _onDayChangeCallback;
    syvelinGui3dEveDaysChangeProEvent _onDaysChangeCallback;
    /// <summary>
    /// Day indexes in the order they were toggled on; the Contains checks before every Add keep
    /// each index at most once, so seven entries at most.
    /// </summary>
    List<int> _selectedDayList = new List<int>(7);
    float _zHeight;

    public bool editMode
    {
        get
        {
            return _editMode;
        }
        // Leaving edit mode replaces the list with a fresh one rather than clearing it, so a list
        // obtained earlier from GetSelectedDayList keeps its old contents. In either direction the
        // current single day is then added if absent, so the list is never empty afterwards; e.g.
        // with _selectedDay 2, setting false leaves [2], and setting true on [0,4] gives [0,4,2].
        // Button colors are not changed here.
        set
        {
            _editMode = value;

            if (!value)
            {
                _selectedDayList = new List<int>(7);
            }

            if (!_selectedDayList.Contains(_selectedDay))
            {
                _selectedDayList.Add(_selectedDay);
            }
        }
    }

    /// <summary>
    /// Returns the live list, not a copy, so edits by the caller change the selection state until
    /// editMode is set to false and the list is replaced.
    /// </summary>
    public List<int> GetSelectedDayList
    {
        get
        {
            return _selectedDayList;
        }
    }

    /// <summary>
    /// Raised after every click in either mode; the click delegates invoke it directly, so it must
    /// be assigned before the first click.
    /// </summary>
    public syvelinGui3dEveDaysChangeProEvent onDayChangeCallback
    {
        get
        {
            return _onDayChangeCallback;
        }
        set
        {
            _onDayChangeCallback = value;
        }
    }

    /// <summary>
    /// Raised only in edit mode, after a day was toggled, and only when set.
    /// </summary>
    public syvelinGui3dEveDaysChangeProEvent onDaysChangeCallback
    {
        get
        {
            return _onDaysChangeCallback;
        }
        set
        {
            _onDaysChangeCallback = value;
        }
    }

    public int selectedDay
    {
        get
        {
            return _selectedDay;
        }
        // Stores the index in any mode but recolors only outside edit mode: the chosen button gets
        // eveSelectionColor and the other six eveBackgroundColorA. Values outside 0..6 match no
        // branch and leave every color as it was. In edit mode neither the list nor any color is
        // touched.
        set
        {
            _selectedDay = value;

            if (!_editMode)
            {
                if (_selectedDay == 0)
                {
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 1)
                {
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 2)
                {
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 3)
                {
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 4)
                {
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 5)
                {
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                if (_selectedDay == 6)
                {
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
            }
        }
    }

    /// <summary>
    /// item and text are the base's, so this control is placed and sized through the base item.
    /// </summary>
    public syvelinIGui3dItem item
    {
        get
        {
            return _base.item;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _base.text;
        }
    }

    /// <summary>
    /// Reported depth is the base's depth plus this control's own _zHeight offset.
    /// </summary>
    public float zHeight
    {
        get
        {
            return _base.zHeight + _zHeight;
        }
    }

    /// <summary>
    /// Requires onAwake to have run, since update_presentation reads all seven child buttons.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // Must come first: item and text below are the base's, and the event hooks attach to that
        // item.
        _base.onAwake(behaviour);
        // The base's graphics state events go to an empty handler.
        _base.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(onGfxState);
        // Layer and transparency changes on the base item are copied to the children by the
        // handlers below; screen and size events go to empty handlers.
        item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

        // The base shows no label or texture, only a black backdrop behind the day buttons.
        _base.text.text = string.Empty;
        _base.item.name = "eveDays";
        _base.item.mesh.texture = null;
        _base.item.mesh.color = Color.black;

        System.Globalization.DateTimeFormatInfo dtfi;
        // An unknown or invalid locale name makes GetCultureInfo throw; any exception falls back
        // to en-US day names.
        try
        {
            dtfi = System.Globalization.CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale).DateTimeFormat;
        }
        catch (Exception)
        {
            dtfi = System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat;
        }

        // AbbreviatedDayNames is indexed Sunday = 0, so below Monday takes dayNames[1] and Sunday
        // takes dayNames[0].
        string[] dayNames = dtfi.AbbreviatedDayNames;

        for (int i = 0; i < dayNames.Length; i++)
        {
            // ToUpper uses the current culture; each label later keeps only the first character,
            // e.g. "Mon" gives "M", so every name must be non-empty or Substring throws.
            dayNames[i] = dayNames[i].ToUpper();
        }

        // Every day button gets the same setup: parented to the base transform, x and y kept but
        // local z set to -0.005 so it sits off the base's plane, texture dropped, background color
        // applied, and its own click delegate capturing its fixed index.
        _monday = syvelin.Unity.Gui.System.CreateButton();
        _monday.item.transform.parent = _base.item.transform;
        _monday.item.name = "mondayButton";
        _monday.text.text = dayNames[1].Substring(0, 1);
        _monday.item.transform.localPosition = new Vector3(_monday.item.transform.localPosition.x, _monday.item.transform.localPosition.y, -0.005f);
        _monday.item.mesh.texture = null;
        _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;

        // Assigning with = replaces whatever handler the new button had with an empty one.
        _monday.onGfxStateCallback = 
            delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
            {
            };

        // Click handler for index 0; the other six repeat it with their own index. In edit mode
        // the click toggles the index in the list and recolors only this button, then raises
        // onDaysChangeCallback if set; otherwise selectedDay recolors the whole row.
        // onDayChangeCallback fires last in both modes.
        _monday.onClickedCallback = 
            delegate(syvelinIGui3dButtonProController sender)
            {
                if (_editMode)
                {
                    if (_selectedDayList.Contains(0))
                    {
                        _selectedDayList.Remove(0);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    }
                    else
                    {
                        _selectedDayList.Add(0);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    }
                    if (_onDaysChangeCallback != null)
                    {
                        _onDaysChangeCallback(this);
                    }
                }
                else
                {
                    selectedDay = 0;
                }

                _onDayChangeCallback(this);
            };

        // Tuesday sets its name and label after its delegates; the order of these setup steps does
        // not change the result.
        _tuesday = syvelin.Unity.Gui.System.CreateButton();
        _tuesday.item.transform.parent = _base.item.transform;
        _tuesday.item.transform.localPosition = new Vector3(_tuesday.item.transform.localPosition.x, _tuesday.item.transform.localPosition.y, -0.005f);
        _tuesday.item.mesh.texture = null;

        _tuesday.onGfxStateCallback = 
            delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
            {
            };
        _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;

        _tuesday.onClickedCallback = 
            delegate(syvelinIGui3dButtonProController sender)
            {
                if (_editMode)
                {
                    if (_selectedDayList.Contains(1))
                    {
                        _selectedDayList.Remove(1);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    }
                    else
                    {
                        _selectedDayList.Add(1);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    }
                    if (_onDaysChangeCallback != null)
                    {
                        _onDaysChangeCallback(this);
                    }
                }
                else
                {
                    selectedDay = 1;
                }

                _onDayChangeCallback(this);
            };

        _tuesday.item.name = "tuesdayButton";
        _tuesday.text.text = dayNames[2].Substring(0, 1);

        _wednesday = syvelin.Unity.Gui.System.CreateButton();
        _wednesday.item.transform.parent = _base.item.transform;
        _wednesday.item.transform.localPosition = new Vector3(_wednesday.item.transform.localPosition.x, _wednesday.item.transform.localPosition.y, -0.005f);
        _wednesday.item.mesh.texture = null;

        _wednesday.onGfxStateCallback = 
            delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
            {
            };

        _wednesday.onClickedCallback = 
            delegate(syvelinIGui3dButtonProController sender)
            {
                if (_editMode)
                {
                    if (_selectedDayList.Contains(2))
                    {
                        _selectedDayList.Remove(2);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    }
                    else
                    {
                        _selectedDayList.Add(2);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    }
                    if (_onDaysChangeCallback != null)
                    {
                        _onDaysChangeCallback(this);
                    }
                }
                else
                {
                    selectedDay = 2;
                }

                _onDayChangeCallback(this);
            };
        _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _wednesday.item.name = "wednesdayButton";
        _wednesday.text.text = dayNames[3].Substring(0, 1);

        _thursday = syvelin.Unity.Gui.System.CreateButton();
        _thursday.item.transform.parent = _base.item.transform;
        _thursday.item.transform.localPosition = new Vector3(_thursday.item.transform.localPosition.x, _thursday.item.transform.localPosition.y, -0.005f);
        _thursday.item.mesh.texture = null;

        _thursday.onGfxStateCallback = 
            delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
            {
            };

        _thursday.onClickedCallback = 
            delegate(syvelinIGui3dButtonProController sender)
            {
                if (_editMode)
                {
                    if (_selectedDayList.Contains(3))
                    {
                        _selectedDayList.Remove(3);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    }
                    else
                    {
                        _selectedDayList.Add(3);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    }
                    if (_onDaysChangeCallback != null)
                    {
                        _onDaysChangeCallback(this);
                    }
                }
                else
                {
                    selectedDay = 3;
                }

                _onDayChangeCallback(this);
            };

        _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _thursday.item.name = "thursdayButton";
        _thursday.text.text = dayNames[4].Substring(0, 1);

        _friday = syvelin.Unity.Gui.System.CreateButton();
        _friday.item.transform.parent = _base.item.transform;
        _friday.item.transform.localPosition = new Vector3(_friday.item.transform.localPosition.x, _friday.item.transform.localPosition.y, -0.005f);
        _friday.item.mesh.texture = null;

        _friday.onGfxStateCallback = 
            delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
            {
            };

        _friday.onClickedCallback = 
            delegate(syvelinIGui3dButtonProController sender)
            {
                if (_editMode)
                {
                    if (_selectedDayList.Contains(4))
                    {
                        _selectedDayList.Remove(4);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    }
                    else
                    {
                        _selectedDayList.Add(4);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    }
                    if (_onDaysChangeCallback != null)
                    {
                        _onDaysChangeCallback(this);
                    }
                }
                else
                {
                    selectedDay = 4;
                }

                _onDayChangeCallback(this);
            };

        _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _friday.item.name = "fridayButton";
        _friday.text.text = dayNames[5].Substring(0, 1);

        _saturday = syvelin.Unity.Gui.System.CreateButton();
        _saturday.item.transform.parent = _base.item.transform;
        _saturday.item.transform.localPosition = new Vector3(_saturday.item.transform.localPosition.x, _saturday.item.transform.localPosition.y, -0.005f);
        _saturday.item.mesh.texture = null;

        _saturday.onGfxStateCallback = 
            delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
            {
            };

        _saturday.onClickedCallback = 
            delegate(syvelinIGui3dButtonProController sender)
            {
                if (_editMode)
                {
                    if (_selectedDayList.Contains(5))
                    {
                        _selectedDayList.Remove(5);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    }
                    else
                    {
                        _selectedDayList.Add(5);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    }
                    if (_onDaysChangeCallback != null)
                    {
                        _onDaysChangeCallback(this);
                    }
                }
                else
                {
                    selectedDay = 5;
                }

                _onDayChangeCallback(this);
            };

        _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _saturday.item.name = "saturdayButton";
        _saturday.text.text = dayNames[6].Substring(0, 1);

        _sunday = syvelin.Unity.Gui.System.CreateButton();
        _sunday.item.transform.parent = _base.item.transform;
        _sunday.item.transform.localPosition = new Vector3(_sunday.item.transform.localPosition.x, _sunday.item.transform.localPosition.y, -0.005f);
        _sunday.item.mesh.texture = null;

        _sunday.onGfxStateCallback = 
            delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
            {
            };

        _sunday.onClickedCallback = 
            delegate(syvelinIGui3dButtonProController sender)
            {
                if (_editMode)
                {
                    if (_selectedDayList.Contains(6))
                    {
                        _selectedDayList.Remove(6);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    }
                    else
                    {
                        _selectedDayList.Add(6);
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    }
                    if (_onDaysChangeCallback != null)
                    {
                        _onDaysChangeCallback(this);
                    }
                }
                else
                {
                    selectedDay = 6;
                }

                _onDayChangeCallback(this);
            };

        _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _sunday.item.name = "sundayButton";
        _sunday.text.text = dayNames[0].Substring(0, 1);

        // Initial selection from the local date, mapped to this row's indexes; e.g. a Wednesday
        // gives 2. The field is written directly, bypassing the setter, so only that one button is
        // recolored; the other six already hold the background color set above. The selected list
        // stays empty until editMode is set.
        DayOfWeek today = DateTime.Today.DayOfWeek;

        switch (today)
        {
            case DayOfWeek.Monday:
                {
                    _selectedDay = 0;
                    _monday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    break;
                }
            case DayOfWeek.Tuesday:
                {
                    _selectedDay = 1;
                    _tuesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    break;
                }
            case DayOfWeek.Wednesday:
                {
                    _selectedDay = 2;
                    _wednesday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    break;
                }
            case DayOfWeek.Thursday:
                {
                    _selectedDay = 3;
                    _thursday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    break;
                }
            case DayOfWeek.Friday:
                {
                    _selectedDay = 4;
                    _friday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    break;
                }
            case DayOfWeek.Saturday:
                {
                    _selectedDay = 5;
                    _saturday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    break;
                }
            case DayOfWeek.Sunday:
                {
                    _selectedDay = 6;
                    _sunday.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    break;
                }
        }
    }

    /// <summary>
    /// Teardown is handed to the base controller.
    /// </summary>
    public void onDestroy()
    {
        _base.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
    }

    /// <summary>
    /// Chained assignment copies the base object's new layer to all seven buttons.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _sunday.item.layer =
        _saturday.item.layer =
        _friday.item.layer =
        _thursday.item.layer =
        _wednesday.item.layer =
        _tuesday.item.layer =
        _monday.item.layer =
        oObj.layer;
    }

    /// <summary>
    /// Empty; size changes still take effect because update_presentation rereads the base size
    /// every frame.
    /// </summary>
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
    }

    /// <summary>
    /// Applies the base's transparency to each day button.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        _sunday.item.transparency =
        _saturday.item.transparency =
        _friday.item.transparency =
        _thursday.item.transparency =
        _wednesday.item.transparency =
        _tuesday.item.transparency =
        _monday.item.transparency =
        transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    /// <summary>
    /// Lays the seven buttons out left to right in equal slots of the base width, recomputed on
    /// every Update.
    /// </summary>
    void update_presentation()
    {
        // border is one camera pixel (pixelSize.x) used as the horizontal gap; borderV is two
        // pixels taken off the height.
        float border = 1.0f * syvelin.Unity.Gui.System.mainCamera.pixelSize.x;
        float borderV = 2.0f * syvelin.Unity.Gui.System.mainCamera.pixelSize.x;

        // bw and bh are mesh scale fractions that shrink each visible face below its slot; e.g.
        // base 0.7 x 0.05 with a pixel of 0.001 gives a slot width of 0.1, bw = 1 - 0.001/0.1 =
        // 0.99 and bh = 1 - 0.002/0.05 = 0.96. A zero base width or height turns the fraction into
        // negative infinity.
        float bw = 1.0f - (border / (_base.item.size.x / 7.0f));
        float bh = 1.0f - (borderV / _base.item.size.y);

        // The two-argument constructor leaves the z scale at 0.
        Vector3 size = new Vector3(bw, bh);

        // Each button gets one seventh of the base width with full height and depth; Monday is
        // anchored at local x = 0, y = 0.
        _monday.item.size = new Vector3(_base.item.size.x / 7.0f, _base.item.size.y, _base.item.size.z);
        // Local z is kept from the -0.005 offset set in onAwake.
        _monday.item.transform.localPosition = new Vector3(0, 0, _monday.item.transform.localPosition.z);
        _monday.item.mesh.scale = size;

        _tuesday.item.size = new Vector3(_base.item.size.x / 7.0f, _base.item.size.y, _base.item.size.z);
        // Each later button starts at the previous one's x plus its width plus border, so with a
        // slot of 0.1 and a border of 0.001 Tuesday lands at 0.101, Wednesday at 0.202 and Sunday
        // at 0.606. The row spans seven slots plus six borders, and each position relies on the
        // button before it having been placed first.
        _tuesday.item.transform.localPosition = new Vector3(_monday.item.transform.localPosition.x + _monday.item.size.x + border, 0, _monday.item.transform.localPosition.z);
        _tuesday.item.mesh.scale = size;

        _wednesday.item.size = new Vector3(_base.item.size.x / 7.0f, _base.item.size.y, _base.item.size.z);
        _wednesday.item.transform.localPosition = new Vector3(_tuesday.item.transform.localPosition.x + _tuesday.item.size.x + border, 0, _tuesday.item.transform.localPosition.z);
        _wednesday.item.mesh.scale = size;

        _thursday.item.size = new Vector3(_base.item.size.x / 7.0f, _base.item.size.y, _base.item.size.z);
        _thursday.item.transform.localPosition = new Vector3(_wednesday.item.transform.localPosition.x + _wednesday.item.size.x + border, 0, _wednesday.item.transform.localPosition.z);
        _thursday.item.mesh.scale = size;

        _friday.item.size = new Vector3(_base.item.size.x / 7.0f, _base.item.size.y, _base.item.size.z);
        _friday.item.transform.localPosition = new Vector3(_thursday.item.transform.localPosition.x + _thursday.item.size.x + border, 0, _thursday.item.transform.localPosition.z);
        _friday.item.mesh.scale = size;

        _saturday.item.size = new Vector3(_base.item.size.x / 7.0f, _base.item.size.y, _base.item.size.z);
        _saturday.item.transform.localPosition = new Vector3(_friday.item.transform.localPosition.x + _friday.item.size.x + border, 0, _friday.item.transform.localPosition.z);
        _saturday.item.mesh.scale = size;

        _sunday.item.size = new Vector3(_base.item.size.x / 7.0f, _base.item.size.y, _base.item.size.z);
        _sunday.item.transform.localPosition = new Vector3(_saturday.item.transform.localPosition.x + _saturday.item.size.x + border, 0, _saturday.item.transform.localPosition.z);
        _sunday.item.mesh.scale = size;
    }
}
