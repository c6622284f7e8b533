/*
 * Builds and drives a weekly chronothermostat widget: a day selector row at the top, a list of 24
 * hour sliders for the shown day, and a bottom bar with an on/off switch and edit, copy and paste
 * buttons. onAwake must run first, because it creates every child control that the setters and
 * other methods touch. The full week lives in chrValues as seven 24-hour arrays. It moves in and
 * out as a flat 168-value array through SetValue and GetTemperaturesValue, and the sliders mirror
 * only currentDay. User actions are reported through the three callback properties, and
 * update_presentation lays out the children again on each Update, resize or screen change.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using syvelin.Unity.Gui;

#endregion

/// <summary>
/// Implements both controller interfaces by wrapping a button controller for its own item, text and
/// base depth, and hanging the child controls under that item.
/// </summary>
public class syvelinGui3dEveChronothermostatProController : syvelinIGui3dEveChronothermostatProController, syvelinIGui3dBaseController
{
    #region Attributes

    /// <summary>
    /// Inner button controller that supplies this widget's root item, text and base depth; every
    /// child control is parented under its item.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dEveDaysProController _days;
    private syvelinIGui3dButtonProController _containerSwitch;
    private syvelinIGui3dButtonProController _copyButton;
    private syvelinIGui3dButtonProController _pasteButton;
    private syvelinIGui3dButtonProController _editButton;
    private syvelinIGui3dButtonProController _switch;
    private syvelinIGui3dListProController _list;
    /// <summary>
    /// Hours per day; also the number of sliders and the stride per day in the flat layout, where
    /// day d, hour h sits at index d * 24 + h.
    /// </summary>
    private const int MAX_NUMBER_OF_HOURS = 24;
    /// <summary>
    /// Stored week, one 24-value array per day, indexed 0 to 6. It starts empty and the first
    /// SetValue(float[]) call pads it to seven days. RefreshSliders, the edit button and
    /// GetTemperaturesValue index it directly, so they depend on that call having happened.
    /// </summary>
    private List<float[]> chrValues = new List<float[]>(7);
    /// <summary>
    /// On/off state shown by the switch; changed by a switch click or by SetValue(bool).
    /// </summary>
    private bool switchState;
    /// <summary>
    /// Day whose values the sliders show; SetValue writes to the sliders only for this day, and
    /// slider events report it.
    /// </summary>
    private int currentDay;
    private syvelinGui3dEveChronothermostatTemperaturesChangeProEvent _onTemperaturesChangeCallback;
    private syvelinGui3dEveChronothermostatTemperatureChangeProEvent _onTemperatureChangeCallback;
    private syvelinGui3dEveChronothermostatStateChangeProEvent _onStateChangeCallback;

    #region Temperature

    /// <summary>
    /// Slider range and step, applied to the sliders when onAwake creates them and again whenever
    /// one of the three setters runs.
    /// </summary>
    private float _valueMin;
    private float _valueMax = 1;
    private float _valueStep = 0.1f;

    #endregion
    #region Icon

    private IconModel _iconEdit = new IconModel();
    private IconModel _iconCopy = new IconModel();
    private IconModel _iconPaste = new IconModel();
    private IconModel _iconSwitch = new IconModel();

    #endregion

    /// <summary>
    /// Depth used by the child controls, added to the base depth in zHeight; set at the end of
    /// onAwake.
    /// </summary>
    private float _zHeight;

    #endregion
    #region Properties

    /// <summary>
    /// Each callback is a single stored delegate, so assigning one replaces any earlier handler;
    /// every call site checks it for null before invoking.
    /// </summary>
    public syvelinGui3dEveChronothermostatTemperaturesChangeProEvent onTemperaturesChangeCallback
    {
        get
        {
            return _onTemperaturesChangeCallback;
        }
        set
        {
            _onTemperaturesChangeCallback = value;
        }
    }

    public syvelinGui3dEveChronothermostatTemperatureChangeProEvent onTemperatureChangeCallback
    {
        get
        {
            return _onTemperatureChangeCallback;
        }
        set
        {
            _onTemperatureChangeCallback = value;
        }
    }

    public syvelinGui3dEveChronothermostatStateChangeProEvent onStateChangeCallback
    {
        get
        {
            return _onStateChangeCallback;
        }
        set
        {
            _onStateChangeCallback = value;
        }
    }

    public float valueMin
    {
        get
        {
            return _valueMin;
        }
        set
        {
            _valueMin = value;
            // Before onAwake has built the list, only the stored value changes. Afterwards all
            // three limits are applied again to every slider, so setting min, max and step in any
            // order leaves each slider with the latest three values.
            if (_list != null && _list.children.Count > 0)
            {
                foreach (var item in _list.children)
                {
                    ((item as syvelinIGui3dEveChronothermostatSliderProController).Slider).min = _valueMin;
                    ((item as syvelinIGui3dEveChronothermostatSliderProController).Slider).max = _valueMax;
                    ((item as syvelinIGui3dEveChronothermostatSliderProController).Slider).step = _valueStep;
                }
            }
        }
    }

    public float valueMax
    {
        get
        {
            return _valueMax;
        }
        set
        {
            _valueMax = value;
            if (_list != null && _list.children.Count > 0)
            {
                foreach (var item in _list.children)
                {
                    ((item as syvelinIGui3dEveChronothermostatSliderProController).Slider).min = _valueMin;
                    ((item as syvelinIGui3dEveChronothermostatSliderProController).Slider).max = _valueMax;
                    ((item as syvelinIGui3dEveChronothermostatSliderProController).Slider).step = _valueStep;
                }
            }
        }
    }
    public float valueStep
    {
        get
        {
            return _valueStep;
        }
        set
        {
            _valueStep = value;
            if (_list != null && _list.children.Count > 0)
            {
                foreach (var item in _list.children)
                {
                    ((item as syvelinIGui3dEveChronothermostatSliderProController).Slider).min = _valueMin;
                    ((item as syvelinIGui3dEveChronothermostatSliderProController).Slider).max = _valueMax;
                    ((item as syvelinIGui3dEveChronothermostatSliderProController).Slider).step = _valueStep;
                }
            }
        }
    }

    #region syvelinIGui3dBaseController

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

    public float zHeight
    {
        get
        {
            // After onAwake, _zHeight is the base depth minus 0.006, so a base depth of 0 makes
            // this return -0.006.
            return _base.zHeight + _zHeight;
        }
    }
    #endregion

    /// <summary>
    /// Caption kept in the base text; onAwake clears it to empty.
    /// </summary>
    public string label
    {
        get
        {
            return _base.text.text;
        }
        set
        {
            _base.text.text = value;
        }
    }

    #endregion
    #region Callback - syvelinIGui3dBaseController

    /// <summary>
    /// Forwards the frame update to the base controller, then recomputes the whole child layout, so
    /// layout runs on every call and not only on resize.
    /// </summary>
    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    /// <summary>
    /// Must run once before any member that touches the child controls. It subscribes to the base
    /// item's events, creates the days row, the bar buttons and the 24 hour sliders, and records
    /// the final depth.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        _base.text.text = string.Empty;
        _base.item.name = "eveChronothermostat";

        // Running depth: it starts two steps of 0.001 below the base depth, drops by 0.001 after
        // each of the four bar controls, and ends up in _zHeight.
        Vector3 coordi = Vector3.zero;
        coordi.z = _base.zHeight - 0.001f;
        coordi.z -= 0.001f;

        #region Day
        _days = msFactory.CreateDay();
        _days.item.transform.parent = _base.item.transform;
        _days.item.transform.localPosition = new Vector3(0, 0, -0.006f);
        // Changing day loads that day's stored values into the sliders, then records it as
        // currentDay so later SetValue calls and slider events target it.
        _days.onDayChangeCallback = delegate (syvelinIGui3dEveDaysProController sender)
        {
            RefreshSliders(sender.selectedDay);
            currentDay = sender.selectedDay;
        };
        _days.onDaysChangeCallback = delegate (syvelinIGui3dEveDaysProController sender)
        {
        };
        #endregion
        #region ContainerSwitch

        _containerSwitch = syvelin.Unity.Gui.System.CreateButton();
        _containerSwitch.item.transform.parent = _base.item.transform;
        _containerSwitch.item.transform.localPosition = new Vector3(_containerSwitch.item.transform.localPosition.x, _containerSwitch.item.transform.localPosition.y, -0.005f);
        // The container only parents the bar controls and is given no texture.
        _containerSwitch.item.mesh.texture = null;
        _containerSwitch.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };

        _containerSwitch.item.name = "buttomContainer";
        _containerSwitch.text.text = string.Empty;
        #endregion
        #region Switch

        _switch = syvelin.Unity.Gui.System.CreateButton();
        _switch.item.transform.parent = _containerSwitch.item.transform;
        _switch.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x, _switch.item.transform.localPosition.y, _containerSwitch.item.transform.localPosition.z - 0.001f);
        _switch.toggle = true;
        _switch.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        // Flips the state and notifies listeners before swapping the icon, so a handler that calls
        // GetStateValue already sees the new state. Unlike SetValue(bool), this path leaves the
        // slider fill colours unchanged.
        _switch.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
        {
            switchState = !switchState;
            if(_onStateChangeCallback!=null)
            {
                _onStateChangeCallback(this);
            }

            if (switchState)
            {
                _switch.item.mesh.texture = _iconSwitch.IconSelected;
                _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
                _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
                _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
                _switch.item.mesh.Update();
            }
            else
            {
                _switch.item.mesh.texture = _iconSwitch.Icon;
                _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
                _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
                _switch.item.mesh.color = _iconSwitch.IconTextureColor;
                _switch.item.mesh.Update();
            }
        };
        coordi.z += -0.001f;

        _switch.item.name = "buttomContainer";
        _switch.text.text = string.Empty;
        // The starting look is the circle entry of the skin's icon atlas, whose rectangle holds
        // the texture size in x and y and the offset in z and w; SetIcon or a click replaces it
        // later.
        _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        Vector4 rect = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");
        _switch.item.mesh.textureSize = new Vector2(rect.x, rect.y);
        _switch.item.mesh.textureOffset = new Vector2(rect.z, rect.w);
        _switch.item.mesh.color = Color.white;
        _switch.toggle = true;
        #endregion
        #region Copy

        _copyButton = syvelin.Unity.Gui.System.CreateButton();
        _copyButton.item.transform.parent = _containerSwitch.item.transform;
        _copyButton.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x, _switch.item.transform.localPosition.y, _containerSwitch.item.transform.localPosition.z - 0.001f);
        _copyButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        // Pressing tints the copy icon with the skin selection colour, and release restores the
        // icon's own colour, giving press feedback.
        _copyButton.onDownCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            _copyButton.item.mesh.texture = _iconCopy.Icon;
            _copyButton.item.mesh.textureSize = _iconCopy.IconTextureSize;
            _copyButton.item.mesh.textureOffset = _iconCopy.IconTextureOffset;
            _copyButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            _copyButton.item.mesh.Update();
        };
        _copyButton.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
        {
            // Stores the flattened 168-value week in the shared msUtility slot that the paste
            // button reads.
            msUtility.chronotermostatCopy = GetTemperaturesValue();
        };
        _copyButton.onUpCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            _copyButton.item.mesh.texture = _iconCopy.Icon;
            _copyButton.item.mesh.textureSize = _iconCopy.IconTextureSize;
            _copyButton.item.mesh.textureOffset = _iconCopy.IconTextureOffset;
            _copyButton.item.mesh.color = _iconCopy.IconTextureColor;
            _copyButton.item.mesh.Update();
        };
        coordi.z += -0.001f;

        _copyButton.item.name = "copyButton";
        _copyButton.text.text = string.Empty;
        _copyButton.item.mesh.color = Color.white;
        _copyButton.item.mesh.scale = new Vector3(0.7f, 0.7f);

        #endregion
        #region Paste

        _pasteButton = syvelin.Unity.Gui.System.CreateButton();
        _pasteButton.item.transform.parent = _containerSwitch.item.transform;
        _pasteButton.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x, _switch.item.transform.localPosition.y, _containerSwitch.item.transform.localPosition.z - 0.001f);
        _pasteButton.item.mesh.scale = new Vector3(0.7f, 0.7f);
        _pasteButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        _pasteButton.onDownCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            _pasteButton.item.mesh.texture = _iconPaste.Icon;
            _pasteButton.item.mesh.textureSize = _iconPaste.IconTextureSize;
            _pasteButton.item.mesh.textureOffset = _iconPaste.IconTextureOffset;
            _pasteButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            _pasteButton.item.mesh.Update();
        };
        _pasteButton.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
        {
            // An empty slot means nothing has been copied, so the paste is skipped; otherwise the
            // whole week is replaced and SetValue fires the temperatures callback.
            if (msUtility.chronotermostatCopy.Length > 0)
            {
                SetValue(msUtility.chronotermostatCopy);
            }
        };
        _pasteButton.onUpCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            _pasteButton.item.mesh.texture = _iconPaste.Icon;
            _pasteButton.item.mesh.textureSize = _iconPaste.IconTextureSize;
            _pasteButton.item.mesh.textureOffset = _iconPaste.IconTextureOffset;
            _pasteButton.item.mesh.color = _iconPaste.IconTextureColor;
            _pasteButton.item.mesh.Update();
        };
        coordi.z += -0.001f;

        _pasteButton.item.name = "pasteButton";
        _pasteButton.text.text = string.Empty;
        _pasteButton.item.mesh.color = Color.white;
        #endregion
        #region Edit

        _editButton = syvelin.Unity.Gui.System.CreateButton();
        _editButton.item.transform.parent = _containerSwitch.item.transform;
        _editButton.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x, _switch.item.transform.localPosition.y, _containerSwitch.item.transform.localPosition.z - 0.001f);
        _editButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        // The first click enters multi-day edit mode and highlights the button. The second click
        // builds a full week in which each day chosen in the days row takes the 24 values now on
        // the sliders and every other day keeps its stored values. It applies that week through
        // SetValue, leaves edit mode and selects currentDay again.
        _editButton.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
        {
            if (_days.editMode == true)
            {
                _editButton.item.mesh.color = Color.white;
                float[] chrTempVal = new float[168];
                for (int j = 0; j < 7; j++)
                {
                    if (_days.GetSelectedDayList.Contains(j))
                    {
                        for (int i = 0; i < MAX_NUMBER_OF_HOURS; i++)
                        {
                            // With day 1 selected, the slider for hour 5 is written to index 1 *
                            // 24 + 5 = 29.
                            chrTempVal[j * 24 + i] = (_list.children[i] as syvelinIGui3dEveChronothermostatSliderProController).Slider.value;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < MAX_NUMBER_OF_HOURS; i++)
                        {
                            chrTempVal[j * 24 + i] = chrValues[j][i];
                        }
                    }
                }
                SetValue(chrTempVal);
                _days.editMode = false;
                _days.selectedDay = currentDay;
            }
            else
            {
                _days.editMode = true;
                _editButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
        };
        coordi.z += -0.001f;

        _editButton.item.name = "editButton";
        _editButton.text.text = string.Empty;
        _editButton.item.mesh.color = Color.white;
        _editButton.item.mesh.scale = new Vector3(0.7f, 0.7f);
        #endregion
        #region List
        _list = syvelin.Unity.Gui.System.CreateList();
        _list.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _list.horizontal = false;
        _list.scrollBar.item.isActive = true;
        _list.outline = false;
        _list.item.name = "list";
        _list.item.transform.parent = _base.item.transform;
        _list.item.transform.localPosition = new Vector3(coordi.x, coordi.y, -0.001f);
        _list.item.selectable.parentNotify = false;

        string text = string.Empty;
        for (int i = 0; i < MAX_NUMBER_OF_HOURS; ++i)
        {
            syvelinIGui3dEveChronothermostatSliderProController slider = msFactory.CreateChronothermostatSlider();
            // Labels are two-digit hours: i = 7 gives "07" and i = 15 gives "15";
            // TimeSpan.FromHours(i).Hours equals i for 0 to 23.
            if (i < 10)
            {
                text = "0";
                text += TimeSpan.FromHours(i).Hours.ToString();
            }
            else
            {
                text = TimeSpan.FromHours(i).Hours.ToString();
            }
            slider.text.text = text;
            slider.Slider.min = _valueMin;
            slider.Slider.max = _valueMax;
            slider.Slider.step = _valueStep;
            // The ID is the hour index, which matches the slider's position in the list children
            // that SetValue and RefreshSliders index by hour.
            slider.sliderID = i;
            // slider is declared inside the loop, so each handler captures its own slider;
            // currentDay is read when the handle is released, not when the handler is created.
            slider.Slider.handler.onUpCallback = delegate (syvelinIGui3dButtonProController sender)
            {
                if (_onTemperatureChangeCallback != null)
                {
                    // Reports the day, the hour and the value rounded through
                    // msUtility.RoundWithStep to the slider step.
                    _onTemperatureChangeCallback(this, currentDay, slider.sliderID, (float)msUtility.RoundWithStep(slider.Slider.value, slider.Slider.step, 1));
                }
            };
            _list.AddItem(slider, null);
        }
        // Starts on the day the days row has selected; chrValues is still empty here, so no slider
        // values are loaded until data is set.
        currentDay = _days.selectedDay;
        #endregion

        _zHeight = coordi.z;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }
    #endregion
    #region Private methods

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Puts the base item and every child item on the layer of the object passed in.
        _editButton.item.layer = _base.item.layer = _days.item.layer = _containerSwitch.item.layer = _copyButton.item.layer = _pasteButton.item.layer = _switch.item.layer = _list.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // Applies the new transparency to the base item and every child item.
        _editButton.item.transparency = _base.item.transparency = _days.item.transparency = _containerSwitch.item.transparency = _copyButton.item.transparency = _pasteButton.item.transparency = _switch.item.transparency = _list.item.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    /// <summary>
    /// Recomputes sizes and positions from the base item's size. The days row is half a row height
    /// tall at the top, the bottom bar is 0.8 of a row height at the bottom, and the hour list
    /// fills the height between them.
    /// </summary>
    private void update_presentation()
    {
        #region Days
        _days.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow() / 2f, 0.0F);
        _days.item.transform.localPosition = new Vector3(0, 0, -0.006f);
        _days.Update();
        #endregion
        #region ContainerSwitch
        _containerSwitch.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow() * 0.8f, _base.item.size.z);
        // Moves the bar down by the base height less its own, so with base height 5 and bar height
        // 0.8 it sits at y = -4.2.
        _containerSwitch.item.transform.localPosition = new Vector3(0, -(_base.item.size.y - _containerSwitch.item.size.y), _containerSwitch.item.transform.localPosition.z);
        #region Switch
        // Every bar control is a square as tall as the bar.
        _switch.item.size = new Vector3(_containerSwitch.item.size.y, _containerSwitch.item.size.y, _base.item.size.z);
        // The switch is centred in the bar; with a 10 by 1 bar and a 1 by 1 switch it sits at x =
        // 4.5.
        _switch.item.transform.localPosition = new Vector3((_containerSwitch.item.size.x - _switch.item.size.x) / 2f, -(_containerSwitch.item.size.y - _switch.item.size.y) / 2f, _switch.item.transform.localPosition.z);
        #endregion
        #region Paste
        _pasteButton.item.size = new Vector3(_containerSwitch.item.size.y, _containerSwitch.item.size.y, _base.item.size.z);
        // Paste, copy and edit line up leftwards from the right edge; with bar width 10 and
        // squares of 1, paste is at x = 9, copy at 8 and edit at 7.
        _pasteButton.item.transform.localPosition = new Vector3(_containerSwitch.item.size.x - _pasteButton.item.size.x, 0, _switch.item.transform.localPosition.z);
        #endregion
        #region Copy
        _copyButton.item.size = new Vector3(_containerSwitch.item.size.y, _containerSwitch.item.size.y, _base.item.size.z);
        _copyButton.item.transform.localPosition = new Vector3(_containerSwitch.item.size.x - _pasteButton.item.size.x - _copyButton.item.size.x, 0, _switch.item.transform.localPosition.z);
        #endregion
        #region Edit
        _editButton.item.size = new Vector3(_containerSwitch.item.size.y, _containerSwitch.item.size.y, _base.item.size.z);
        _editButton.item.transform.localPosition = new Vector3(_containerSwitch.item.size.x - _pasteButton.item.size.x - _copyButton.item.size.x - _editButton.item.size.x, 0, _switch.item.transform.localPosition.z);
        #endregion
        #endregion
        // The list gets the remaining height: base 5, days 0.5 and bar 0.8 leave 3.7.
        _list.item.size = new Vector3(_base.item.size.x, _base.item.size.y - _days.item.size.y - _containerSwitch.item.size.y, _base.item.size.z);
        _list.item.transform.localPosition = new Vector3(0, -_days.item.size.y, _list.item.transform.localPosition.z);

        int i = 0;
        // Each hour row takes the list's width and depth but keeps its own height, and it updates
        // before the list itself does.
        foreach (syvelinIGui3dBaseController controller in _list.children)
        {
            controller.item.size = new Vector3(_list.item.size.x, controller.item.size.y, _list.item.size.z);
            ++i;
            controller.Update();
        }
        _list.Update();
    }
    #endregion
    #region public methods

    /// <summary>
    /// Loads a week from a flat array laid out as day * 24 + hour. Arrays of 169 or more values are
    /// ignored, yet the temperatures callback still fires. Shorter arrays fill days in order from
    /// day 0 and leave later entries unchanged; 30 values, for example, fill all of day 0 and hours
    /// 0 to 5 of day 1.
    /// </summary>
    public void SetValue(float[] values)
    {
        if (values.Length < 169)
        {
            int k = 0; ;
            int i = 0;
            // Pads chrValues to seven 24-hour days of zeros when it is short, so indexing by day
            // stays in range.
            for (int j = chrValues.Count; j < 7; j++)
            {
                chrValues.Add(new float[24]);
            }
            for (int j = 0; j < values.Length; j++)
            {
                // k is the day and i the hour; values[30] lands at day 1, hour 6.
                chrValues[k][i] = values[j];
                // Only the day on screen is pushed to the sliders; other days change only in
                // storage.
                if (k == currentDay)
                {
                    (_list.children[i] as syvelinIGui3dEveChronothermostatSliderProController).Slider.SetValue(values[j]);
                }

                // After hour 23, move to the next day; setting i to -1 lets the increment below
                // restart it at 0.
                if (i == 23)
                {
                    k++;
                    i = -1;
                }
                i++;
            }
        }
        if (_onTemperaturesChangeCallback != null)
        {
            _onTemperaturesChangeCallback(this);
        };
    }

    /// <summary>
    /// Sets the switch state without raising the state callback, swaps the switch icon, and colours
    /// each slider's filled area with the selection colour when on or grey when off.
    /// </summary>
    public void SetValue(bool newState)
    {
        switchState = newState;

        if (switchState)
        {
            _switch.item.mesh.texture = _iconSwitch.IconSelected;
            _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
            _switch.item.mesh.Update();
        }
        else
        {
            _switch.item.mesh.texture = _iconSwitch.Icon;
            _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconTextureColor;
            _switch.item.mesh.Update();
        }

        foreach (syvelinIGui3dEveChronothermostatSliderProController item in _list.children)
        {
            if (switchState)
            {
                item.Slider.filledAreaColor = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
            else
            {
                item.Slider.filledAreaColor = Color.gray;
            }
        }
    }

    /// <summary>
    /// Flattens chrValues into 168 values, with day d and hour h at d * 24 + h. It needs chrValues
    /// to hold seven days of at least 24 values each, which the first SetValue(float[]) call
    /// provides; otherwise indexing throws. Array.Resize grows the array by one element for each
    /// value.
    /// </summary>
    public float[] GetTemperaturesValue()
    {
        int k = 0;
        int i = 0;
        float[] values = new float[0];
        float[] chr1 = chrValues[0];
        float[] chr2 = chrValues[1];
        float[] chr3 = chrValues[2];
        float[] chr4 = chrValues[3];
        float[] chr5 = chrValues[4];
        float[] chr6 = chrValues[5];
        float[] chr7 = chrValues[6];
        for (int j = 0; j < 24; j++)
        {
            Array.Resize(ref values, values.Length + 1);
            values[i] = chr1[k];
            k++;
            i++;
        }
        k = 0;
        for (int j = 0; j < 24; j++)
        {
            Array.Resize(ref values, values.Length + 1);
            values[i] = chr2[k];
            k++;
            i++;
        }
        k = 0;
        for (int j = 0; j < 24; j++)
        {
            Array.Resize(ref values, values.Length + 1);
            values[i] = chr3[k];
            k++;
            i++;
        }
        k = 0;
        for (int j = 0; j < 24; j++)
        {
            Array.Resize(ref values, values.Length + 1);
            values[i] = chr4[k];
            k++;
            i++;
        }
        k = 0;
        for (int j = 0; j < 24; j++)
        {
            Array.Resize(ref values, values.Length + 1);
            values[i] = chr5[k];
            k++;
            i++;
        }
        k = 0;
        for (int j = 0; j < 24; j++)
        {
            Array.Resize(ref values, values.Length + 1);
            values[i] = chr6[k];
            k++;
            i++;
        }
        k = 0;
        for (int j = 0; j < 24; j++)
        {
            Array.Resize(ref values, values.Length + 1);
            values[i] = chr7[k];
            k++;
            i++;
        }
        return values;
    }

    /// <summary>
    /// Current switch state, as last set by a click or by SetValue(bool).
    /// </summary>
    public bool GetStateValue()
    {
        return switchState;
    }

    /// <summary>
    /// Shows one stored day on the sliders, with slider i taking hour i; chrValues must already
    /// hold an entry for that day.
    /// </summary>
    private void RefreshSliders(int day)
    {
        int i = 0;
        foreach (syvelinIGui3dEveChronothermostatSliderProController slider in _list.children)
        {
            slider.Slider.SetValue(chrValues[day][i]);
            i++;
        }

    }

    /// <summary>
    /// Stores all four icon sets, nulls included, and gives each button whose set is non-null that
    /// set's normal, unselected look. Later presses and switch changes read the stored sets.
    /// </summary>
    public void SetIcon(IconModel iconEdit, IconModel iconCopy, IconModel iconPaste, IconModel iconSwitch)
    {
        _iconEdit = iconEdit;
        _iconCopy = iconCopy;
        _iconPaste = iconPaste;
        _iconSwitch = iconSwitch;

        if (iconEdit != null)
        {
            _editButton.item.mesh.texture = _iconEdit.Icon;
            _editButton.item.mesh.textureSize = _iconEdit.IconTextureSize;
            _editButton.item.mesh.textureOffset = _iconEdit.IconTextureOffset;
            _editButton.item.mesh.color = _iconEdit.IconTextureColor;
            _editButton.item.mesh.Update();
        }
        if (_iconCopy != null)
        {
            _copyButton.item.mesh.texture = _iconCopy.Icon;
            _copyButton.item.mesh.textureSize = _iconCopy.IconTextureSize;
            _copyButton.item.mesh.textureOffset = _iconCopy.IconTextureOffset;
            _copyButton.item.mesh.color = _iconCopy.IconTextureColor;
            _copyButton.item.mesh.Update();
        }
        if (_iconPaste != null)
        {
            _pasteButton.item.mesh.texture = _iconPaste.Icon;
            _pasteButton.item.mesh.textureSize = _iconPaste.IconTextureSize;
            _pasteButton.item.mesh.textureOffset = _iconPaste.IconTextureOffset;
            _pasteButton.item.mesh.color = _iconPaste.IconTextureColor;
            _pasteButton.item.mesh.Update();
        }
        if (iconSwitch != null)
        {
            _switch.item.mesh.texture = _iconSwitch.Icon;
            _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconTextureColor;
            _switch.item.mesh.Update();
        }
    }

    #endregion
}
