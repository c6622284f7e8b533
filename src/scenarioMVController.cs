/*
 * Binds one scene-graph Scenario node to a GUI control, either a scenario row or an icon, and
 * keeps the two in step in both directions. The constructor picks the row if one is given,
 * otherwise the icon, and records that choice in _isIcon. Node events (value, timer, hide/disable)
 * and the static edit-mode event are hooked at construction and must be unhooked with Destroy.
 * Clicking the control in Timer edit mode builds a weekly timer editor whose callbacks edit a
 * local SceneWeekTimerCollection and push each changed week back to the node. Timer changes
 * reported by Eve rebuild that collection and redraw any open editor.
 */
using syvelin.Unity;
using static syvelin.Eden.SceneGraph;
using syvelin.Eden;
using UnityEngine;

/// <summary>
/// Controller pairing a Scenario node with its row or icon control; outgoing changes go through
/// _eve, incoming ones arrive as node callbacks tagged with an EChanger.
/// </summary>
public class scenarioMVController : IBaseMVController
{
    #region Variables

    /// <summary>
    /// The model node; every handler reads or writes it, and Destroy sets it to null.
    /// </summary>
    private  syvelin.Eden.SceneGraph.Scenario               _scenarioNode;
    /// <summary>
    /// Sink for changes that start on the model side: node values in onValueChangeCallback and week
    /// timers in onTimerChange.
    /// </summary>
    private syvelin.Unity.IEveClientController           _eve;
    /// <summary>
    /// Row control; when it is non-null it takes precedence over the icon everywhere in this class.
    /// </summary>
    private syvelinIGui3dEveRowScenarioProController       _scenarioGfx;
    /// <summary>
    /// Icon control; used only when no row control was passed to the constructor.
    /// </summary>
    private syvelinIGui3dEveIconProController              _scenarioGfxIcon;

    /// <summary>
    /// The open timer editor, or null when none is open; cleared by its back callback and by
    /// Destroy.
    /// </summary>
    private syvelinIGui3dEveTimerProController              _timerGfx;
    /// <summary>
    /// Working copy of the node's week timers that the timer editor callbacks read and modify;
    /// rebuilt each time the editor opens and whenever Eve reports a timer change.
    /// </summary>
    private SceneWeekTimerCollection                    timers;
    /// <summary>
    /// Optional; used only after a removal from the row's edit UI to refresh the current node.
    /// </summary>
    private msSceneController                           _msSceneController;
    /// <summary>
    /// False when a row control was given; true only when there is no row but both a node and an
    /// icon were given. It selects the branch in onGuiBehaviourChangeCallback,
    /// onValueChangeCallback and isValid.
    /// </summary>
    bool                                                _isIcon;

    #endregion
    #region Constructors
    /// <summary>
    /// If both a row and an icon are passed, the row branch runs and the icon is stored but never
    /// wired to the node.
    /// </summary>
    public scenarioMVController(syvelin.Eden.SceneGraph.Scenario scenarioNode  , syvelin.Unity.IEveClientController eve , syvelinIGui3dEveRowScenarioProController scenarioGfx , syvelinIGui3dEveIconProController scenarioGfxIcon = null, msSceneController msSceneController = null)
    {
        _scenarioNode       = scenarioNode;
        _eve                = eve;
        _scenarioGfx       = scenarioGfx;
        _scenarioGfxIcon    = scenarioGfxIcon;
        _msSceneController   = msSceneController;

        // Applies the current edit mode once before subscribing, so the control's timer-mode flag
        // is correct from the start and not only after the next mode change.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_scenarioGfx != null)
        {
            _isIcon = false;
            if (_scenarioNode != null && _scenarioGfx != null)
            {
                _scenarioGfx.baseItemRow.overflowScale       = new Vector3(0.8f,1.0f);
                // The feedback bar starts visible only if the node is still waiting for a response
                // when the controller is built.
                _scenarioGfx.isFeedbackBarVisible            = _scenarioNode.isWaitingResponse;
                _scenarioGfx.baseItemRow.isTimed             = _scenarioNode.isTimed;
                _scenarioNode.onValueChangeCallback          +=  onValueChangeCallback;
                // A user toggle on the row writes 1 for true and 0 for false into the node;
                // whether that returns here as a Model change is decided by the node.
                _scenarioGfx.onValueChangeCallback           += delegate(syvelinIGui3dEveRowScenarioProController sender)
                {
                    if (sender.GetValue() == true)
                        _scenarioNode.SetValue(1);
                    else
                        _scenarioNode.SetValue(0);
                };
                // Clicking the row opens the editor that matches the current edit mode.
                _scenarioGfx.onClickComponentCallback        += onBuildOptions;
                _scenarioNode.onTimerChangeCallback          += onTimerChange;

                // Only 0 and 1 are mapped; any other node value leaves the control in its default
                // state.
                if (_scenarioNode.value == 0)
                    _scenarioGfx.SetValue(false);
                else if (_scenarioNode.value == 1)
                    _scenarioGfx.SetValue(true);

                // Applies the current hide/disable state at once, because the subscription below
                // only covers later changes.
                onGuiBehaviourChangeCallback(_scenarioNode);
            }
        }else if (_scenarioNode != null && scenarioGfxIcon != null)
        {
            _isIcon = true;
            _scenarioNode.onValueChangeCallback             += onValueChangeCallback;
            // The icon uses the opposite mapping from the row: a true icon value writes 0 to the
            // node and false writes 1, while node value 1 still sets the icon to true below.
            _scenarioGfxIcon.onValueChange                  += delegate(syvelinIGui3dEveIconProController sender)
            {
                if (_scenarioGfxIcon.GetValue() == true)
                    _scenarioNode.SetValue(0);
                else
                    _scenarioNode.SetValue(1);
            };

            _scenarioGfxIcon.onClickComponentCallback       += onBuildOptions;
            _scenarioNode.onTimerChangeCallback             += onTimerChange;

            if (_scenarioNode.value == 0)
                _scenarioGfxIcon.SetValue(false);
            else if (_scenarioNode.value == 1)
                _scenarioGfxIcon.SetValue(true);

            onGuiBehaviourChangeCallback(_scenarioNode);

        }
        // Subscribed after either branch so both kinds of control receive later hide/disable
        // changes; Destroy removes it.
        _scenarioNode.onGuiBehaviourChangeCallback       += onGuiBehaviourChangeCallback;
    }

    #endregion

    #region Properties

    public syvelin.Eden.SceneGraph.Scenario ScenarioNode
    {
        get
        {
            return _scenarioNode;
        }
    }

    public syvelin.Unity.IEveClientController Eve
    {
        get
        {
            return _eve;
        }
    }
    public syvelinIGui3dEveRowScenarioProController ScenarioGfx
    {
        get
        {
            return _scenarioGfx;
        }
    }

    public syvelinIGui3dEveIconProController ScenarioGfxIcon
    {
        get
        {
            return _scenarioGfxIcon;
        }
    }

    /// <summary>
    /// Returns the row when present, else the icon, which is null when neither was given.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get
        {
            if (_scenarioGfx != null)
            {
                return _scenarioGfx;
            }
            else
               return _scenarioGfxIcon;
        }
    }

    /// <summary>
    /// Yields "-1" when no node is bound, which includes after Destroy.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (_scenarioNode != null)
            {
                return _scenarioNode.reference;
            }

            return "-1";
        }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Must be called when the control goes away: the edit-mode event is static, so without this
    /// the handler keeps this controller alive and keeps receiving mode changes.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;

        if (_scenarioNode != null)
        {
            _scenarioNode.onGuiBehaviourChangeCallback      -= onGuiBehaviourChangeCallback;
            _scenarioNode.onValueChangeCallback             -= onValueChangeCallback;
            _scenarioNode.onTimerChangeCallback             -= onTimerChange;
        }

        // Removes an editor that is still open so its GameObject does not outlive the controller.
        if (_timerGfx != null)
        {
            GameObject.Destroy(_timerGfx.item.gameObject);
            _timerGfx = null;
        }
            
        // With these fields null, isValid returns false and onValueChangeCallback ignores any late
        // calls.
        _eve                = null;
        _scenarioNode       = null;
        _scenarioGfx       = null;
        _scenarioGfxIcon    = null;
    }

    /// <summary>
    /// Forwards the refresh to whichever control exists; calling it with neither set does nothing.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_scenarioGfx != null)
            _scenarioGfx.Update();

        if (_scenarioGfxIcon != null)
            _scenarioGfxIcon.Update();
    }
    #endregion
    #region Private Methods

    /// <summary>
    /// Copies the node's hide and disable flags onto the control that _isIcon selects.
    /// </summary>
    void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender)
    {
        if (_isIcon)
        {
            _scenarioGfxIcon.IsHide = sender.isHide;
            _scenarioGfxIcon.IsDisable = sender.isDisable;
        }
        else
        {
            _scenarioGfx.IsHide = sender.isHide;
            _scenarioGfx.IsDisable = sender.isDisable;
        }
    }

    /// <summary>
    /// Handles node value changes. Model changes are sent to Eve, and the row's feedback bar is
    /// shown. Eve changes update the bar from isWaitingResponse and copy the value onto the
    /// control. Other EChanger values are ignored.
    /// </summary>
    void onValueChangeCallback(Base sender , EChanger eChanger)
    {
        // Skips all work once any of the needed references is null, for example after Destroy.
        if (!isValid())
            return;

        // The as-cast yields null for a sender that is not a Scenario; the result is only read in
        // the Eve case.
        Scenario scenario = sender as Scenario;
        switch (eChanger)
        {
            case EChanger.Model :

                // Sends the whole node to Eve; the feedback bar is then shown until an Eve change
                // updates it from isWaitingResponse.
                _eve.DispatchNodeValue(sender);
                if (!_isIcon)
                    _scenarioGfx.isFeedbackBarVisible = true;
            break;

            case EChanger.Eve:

                if (!_isIcon)
                    _scenarioGfx.isFeedbackBarVisible = scenario.isWaitingResponse;

                // As in the constructor, only values 0 and 1 change the control.
                if (!_isIcon)
                {
                    if (scenario.value == 0)
                        _scenarioGfx.SetValue(false);
                    else if (scenario.value == 1)
                        _scenarioGfx.SetValue(true);
                }
                else
                {
                    if (scenario.value == 0)
                        _scenarioGfxIcon.SetValue(false);
                    else if (scenario.value == 1)
                        _scenarioGfxIcon.SetValue(true);
                }
            break;
       }
    }

    // build option Edit mode buildOption
    void onBuildOptions()
    {   
         
        // The row and icon branches build the same editor; they differ only in where the name,
        // label and layer come from.
        if (_scenarioGfx != null) 
        {
            switch (msUtility.editMode)
            {
                case EEditMode.Timer :

                    // Reloaded from the node on each opening, so the editor starts from the node's
                    // current timers rather than from an earlier session.
                    timers = new SceneWeekTimerCollection(_scenarioNode.GetTimers());
                    _timerGfx = msFactory.CreateTimer("_timer_" + _scenarioGfx.baseItemRow.label);

                    // Fills the camera's width and the app height, aligned top-left, with z fixed
                    // at -1; the handler below reapplies this layout on every screen change.
                    _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x , msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);

                    _timerGfx.item.onScreenChangedCallback += delegate(float delta_x, float y)
                    {
                        _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                        _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                        _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
                    };

                    // Keeps the editor on the same layer and at the same transparency as its own
                    // item when those change.
                    _timerGfx.item.onLayerChangedCallback += delegate(GameObject Obj, int previousLayer)
                    {
                        _timerGfx.item.layer = Obj.layer;
                    };

                    _timerGfx.item.onTransparencyCallback += delegate(float transparency)
                    {
                        _timerGfx.item.transparency = transparency;
                    };

                    // Starts on the row's layer, with the row's label as its title.
                    _timerGfx.item.layer = _scenarioGfx.item.layer;
                    _timerGfx.label = _scenarioGfx.baseItemRow.label;

                    // Adds one entry per timer in msUtility.timers; currentTimer 0 then selects
                    // the first, and a negative index makes every callback below do nothing.
                    foreach (var day in msUtility.timers)
                    {
                        _timerGfx.AddTimer(day);
                    }


                    _timerGfx.currentTimer = 0;
                    
                    // Fills the day view for the selected week timer and day mask. Each event
                    // becomes a summary whose disabled flag is set when bit 0x80 is clear. For
                    // example, mask 0x81 gives 0x81 & 0x80 = 0x80, so it is enabled, while 0x01
                    // gives disabled. The event is stored as the summary's user data so the remove
                    // and edit handlers can find it later.
                    _timerGfx.onDayCallback += delegate(syvelinIGui3dEveTimerProController sender)
                    {
                        if (sender.currentTimer > -1)
                        {
                            var timer   = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var list    = timer.GetEventsByDaysMask((byte)sender.currentDayMask);

                            for (int i = 0; i < list.Count; i++)
                            {
                                var eventGfx = list[i];
                                syvelinIGui3dEveEventSummaryProController oSummary = sender.AddEvent(eventGfx.daysMask, eventGfx.hour, eventGfx.minutes , ((eventGfx.daysMask & 0x80) == 0x80 ? false : true));
                                sender.SetEventUserData(oSummary, eventGfx);   
                                // Each summary carries a copy of this scenario's control, forced
                                // to false.
                                syvelinIGui3dEveRowScenarioProController comp = CloneComponent();
                                comp.SetValue(false);
                                oSummary.AddComponent(comp);
                                oSummary.Update();
                            }
                        }


                    };

                    // Same rebuild as onDayCallback, used when the editor asks for the day to be
                    // rebuilt.
                    _timerGfx.onDayRebuildCallback += delegate(syvelinIGui3dEveTimerProController sender)
                    {
                        if (sender.currentTimer > -1)
                        {
                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var list = timer.GetEventsByDaysMask((byte)sender.currentDayMask);


                            for (int i = 0; i < list.Count; i++)
                            {
                                var eventGfx = list[i];
                                syvelinIGui3dEveEventSummaryProController oSummary = sender.AddEvent(eventGfx.daysMask, eventGfx.hour, eventGfx.minutes , ((eventGfx.daysMask & 0x80) == 0x80 ? false : true));
                                sender.SetEventUserData(oSummary, eventGfx);
                                syvelinIGui3dEveRowScenarioProController comp = CloneComponent();
                                comp.SetValue(false);
                                oSummary.AddComponent(comp);
                                oSummary.Update();
                            }

                        }
                    };

                    // Creates a model event for a new summary. Bit 0x80 is added when the summary
                    // is enabled, so a summary mask of 0x05 that is enabled becomes 0x85. The
                    // changed week timer is then pushed to the node.
                    _timerGfx.onCreateEventSummary += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            byte maskDays = (byte)summary.maskDays;
                            maskDays = (byte)(maskDays | (summary.disable ? (byte)0x00 : (byte)0x80));
                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var eventTimer = timer.AddEvent(summary.hours, summary.minutes, 0, maskDays, "1");

                            sender.SetEventUserData(summary, eventTimer);
                            _scenarioNode.SetTimer(timer);
                        }
                    };
                    // Removes the model event bound to the summary; a summary with no user data
                    // changes nothing.
                    _timerGfx.onEventRemoveCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var eventTimer = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (eventTimer != null)
                            {
                                timer.RemoveEvent(eventTimer);
                                _scenarioNode.SetTimer(timer);
                            }

                        }
                    };

                    // An edit is done by removing the old event and adding a new one. Days, hours
                    // and minutes come from the edit dialog, and bit 0x80 follows the summary's
                    // enabled state, so dialog mask 0x03 on an enabled summary gives 0x83. The
                    // summary is then rebound to the new event so the next callback finds it.
                    _timerGfx.onEventEditCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            int maskDays = edit.maskDays;
                            if (summary.disable)
                                maskDays = maskDays & ~0x80;
                            else
                                maskDays = maskDays | 0x80;

                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var eventTimer = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (eventTimer != null)
                            {
                                timer.RemoveEvent(eventTimer);
                                var eventTimerNew = timer.AddEvent(edit.hours, edit.minutes, 0, (byte)maskDays, "1");
                                sender.SetEventUserData(summary, eventTimerNew);
                                _scenarioNode.SetTimer(timer);
                            }

                        }
                    };

                    // Re-adds the event with its own hour, minutes and mask unchanged, producing a
                    // fresh event object that is rebound to the summary and pushed to the node.
                    _timerGfx.onEventEditValueCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var eventTimer = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (eventTimer != null)
                            {
                                byte hours      = eventTimer.hour;
                                byte min        = eventTimer.minutes;
                                byte maskDays   =eventTimer.daysMask;
                                timer.RemoveEvent(eventTimer);
                                var eventTimerNew = timer.AddEvent(hours, min, 0, maskDays, "1");
                                sender.SetEventUserData(summary, eventTimerNew);
                                _scenarioNode.SetTimer(timer);
                            }

                        }
                    };
                    // Same remove-and-add as the edit handler, but days, hours and minutes come
                    // from the summary itself, with bit 0x80 recomputed from its enabled state.
                    _timerGfx.onEventStateCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {

                            int maskDays = summary.maskDays;
                            if (summary.disable)
                                maskDays = maskDays & ~0x80;
                            else
                                maskDays = maskDays | 0x80;

                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var eventTimer = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (eventTimer != null)
                            {
                                timer.RemoveEvent(eventTimer);
                                var eventTimerNew = timer.AddEvent(summary.hours, summary.minutes, 0, (byte)maskDays, "1");
                                sender.SetEventUserData(summary, eventTimerNew);
                                _scenarioNode.SetTimer(timer);
                            }

                        }
                    };

                    // Assigned with = rather than +=, so it replaces any back handler already set.
                    // It destroys the editor and clears _timerGfx so Destroy and onTimerChange
                    // skip it.
                    _timerGfx.onBackCallback = delegate(syvelinIGui3dEveTimerProController sender)
                    {
                        GameObject.Destroy(_timerGfx.item.gameObject);
                        _timerGfx = null;
                    };

                    // A new event dialog is created for each editor opening. Its back handler
                    // builds day labels from bits 0x01 (MO) through 0x40 (SU), then calls
                    // item.Show(false, true).
                    syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
                    oEventGfx.onBackCallback += delegate(syvelinIGui3dEventProController senders)
                    {
                        var days =  senders.maskDays;
                    
                        string toDays = string.Empty;

                        if ((days & 0x01) == 0x01)
                            toDays += "MO ";
                        if ((days & 0x02) == 0x02)
                            toDays += "TU ";
                        if ((days & 0x04) == 0x04)
                            toDays += "WE ";
                        if ((days & 0x08) == 0x08)
                            toDays += "TH ";
                        if ((days & 0x10) == 0x10)
                            toDays += "FR ";
                        if ((days & 0x20) == 0x20)
                            toDays += "SA ";
                        if ((days & 0x40) == 0x40)
                            toDays += "SU ";

                        oEventGfx.item.Show(false, true);
                    };

                    oEventGfx.onDeleteCallback += delegate(syvelinIGui3dEventProController senders)
                    {
                        oEventGfx.item.Show(false, true);
                    };

                    // Fills the camera view and is centred, with z 0.1 less than the timer
                    // editor's; this reads _timerGfx, so it must run after the editor above is
                    // created.
                    oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                    oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    oEventGfx.item.onScreenChangedCallback = delegate(float dx, float dy)
                    {

                        oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                        oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                        oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    };
                    // Created inactive and handed to the timer editor through SetEventController.
                    oEventGfx.item.isActive = false; 
                    _timerGfx.SetEventController(oEventGfx);
                    oEventGfx.Update();


                    // Runs after every callback is attached, so whatever SelectToday and
                    // DispatchEvents raise reaches the handlers above; RemoveAllEvents clears
                    // existing summaries first.
                    _timerGfx.SelectToday();
                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();

                    _timerGfx.Update();
                break;
            
                case EEditMode.EditUI :
                    
                    // For the row, the edit UI's remove button takes the node out of its parent
                    // and, if a scene controller was supplied, refreshes its current node.
                    editUIMVController _editUIController = new editUIMVController(_scenarioNode , _scenarioGfx , true);
                    _editUIController.onRemoveClicked = delegate(editUIMVController sender)
                    {
                        _scenarioNode.parent.RemoveChild(_scenarioNode);
                        if (_msSceneController != null)
                            _msSceneController.RefreshCurrentNode();
                    };
                
                break;
            }
        }
        else if (_scenarioGfxIcon != null)
        {
            switch (msUtility.editMode)
            {
                case EEditMode.Timer :

                    // Icon branch: same flow as the row branch, but the editor's name and label
                    // come from the node's name and its layer from the icon.
                    timers      = new SceneWeekTimerCollection(_scenarioNode.GetTimers());
                    _timerGfx   = msFactory.CreateTimer("_timer_" + _scenarioNode.name);

                    _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);

                    _timerGfx.item.onScreenChangedCallback += delegate(float delta_x, float y)
                    {
                        _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                        _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                        _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
                    };

                    _timerGfx.item.onLayerChangedCallback += delegate(GameObject Obj, int previousLayer)
                    {
                        _timerGfx.item.layer = Obj.layer;
                    };

                    _timerGfx.item.onTransparencyCallback += delegate(float transparency)
                    {
                        _timerGfx.item.transparency = transparency;
                    };

                    _timerGfx.item.layer = _scenarioGfxIcon.item.layer;
                    _timerGfx.label = _scenarioNode.name;

                    foreach (var day in msUtility.timers)
                    {
                        _timerGfx.AddTimer(day);
                    }

                    _timerGfx.currentTimer = 0;
                    
                    // Same day fill as the row branch: bit 0x80 clear marks the summary disabled,
                    // and the event is kept as user data.
                    _timerGfx.onDayCallback += delegate(syvelinIGui3dEveTimerProController sender)
                    {
                        if (sender.currentTimer > -1)
                        {
                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var list = timer.GetEventsByDaysMask((byte)sender.currentDayMask);

                            for (int i = 0; i < list.Count; i++)
                            {
                                var eventGfx = list[i];
                                syvelinIGui3dEveEventSummaryProController oSummary = sender.AddEvent(eventGfx.daysMask, eventGfx.hour, eventGfx.minutes, ((eventGfx.daysMask & 0x80) == 0x80 ? false : true ));
                                sender.SetEventUserData(oSummary, eventGfx);
                                syvelinIGui3dEveRowScenarioProController comp = CloneComponent();
                                comp.SetValue(false);
                                oSummary.AddComponent(comp);
                                oSummary.Update();
                            }
                        }

                    };

                    _timerGfx.onDayRebuildCallback += delegate(syvelinIGui3dEveTimerProController sender)
                    {
                        if (sender.currentTimer > -1)
                        {
                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var list = timer.GetEventsByDaysMask((byte)sender.currentDayMask);

                            for (int i = 0; i < list.Count; i++)
                            {
                                var eventGfx = list[i];
                                syvelinIGui3dEveEventSummaryProController oSummary = sender.AddEvent(eventGfx.daysMask, eventGfx.hour, eventGfx.minutes, ((eventGfx.daysMask & 0x80) == 0x80 ? false : true));
                                sender.SetEventUserData(oSummary, eventGfx);
                                syvelinIGui3dEveRowScenarioProController comp = CloneComponent();
                                comp.SetValue(false);
                                oSummary.AddComponent(comp);
                                oSummary.Update();
                            }
                        }

                    };

                    // Same creation rule as the row branch: bit 0x80 is added for enabled
                    // summaries before the event is stored and pushed to the node.
                    _timerGfx.onCreateEventSummary += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            byte maskDays = (byte)summary.maskDays;
                            maskDays = (byte)(maskDays | (summary.disable ? (byte)0x00 : (byte)0x80));
                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var eventTimer = timer.AddEvent(summary.hours, summary.minutes, 0, maskDays, "1");

                            sender.SetEventUserData(summary, eventTimer);
                            _scenarioNode.SetTimer(timer);
                        }
                    };
                    _timerGfx.onEventRemoveCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var eventTimer = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (eventTimer != null)
                            {
                                timer.RemoveEvent(eventTimer);
                                _scenarioNode.SetTimer(timer);
                            }

                        }
                    };

                    // Remove-and-add edit with dialog values and bit 0x80 taken from the summary,
                    // as in the row branch.
                    _timerGfx.onEventEditCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            int maskDays = edit.maskDays;
                            if (summary.disable)
                                maskDays = maskDays & ~0x80;
                            else
                                maskDays = maskDays | 0x80;

                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var eventTimer = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (eventTimer != null)
                            {
                                timer.RemoveEvent(eventTimer);
                                var eventTimerNew = timer.AddEvent(edit.hours, edit.minutes, 0, (byte)maskDays, "1");
                                sender.SetEventUserData(summary, eventTimerNew);
                                _scenarioNode.SetTimer(timer);
                            }

                        }
                    };

                    _timerGfx.onEventEditValueCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var eventTimer = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (eventTimer != null)
                            {
                                byte hours = eventTimer.hour;
                                byte min = eventTimer.minutes;
                                byte maskDays = eventTimer.daysMask;
                                timer.RemoveEvent(eventTimer);
                                var eventTimerNew = timer.AddEvent(hours, min, 0, maskDays, "1");
                                sender.SetEventUserData(summary, eventTimerNew);
                                _scenarioNode.SetTimer(timer);
                            }

                        }
                    };
                    _timerGfx.onEventStateCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {

                            int maskDays = summary.maskDays;
                            if (summary.disable)
                                maskDays = maskDays & ~0x80;
                            else
                                maskDays = maskDays | 0x80;

                            var timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                            var eventTimer = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (eventTimer != null)
                            {
                                timer.RemoveEvent(eventTimer);
                                var eventTimerNew = timer.AddEvent(summary.hours, summary.minutes, 0, (byte)maskDays, "1");
                                sender.SetEventUserData(summary, eventTimerNew);
                                _scenarioNode.SetTimer(timer);
                            }

                        }
                    };

                    // Replaces any existing back handler; it destroys the editor and clears the
                    // field.
                    _timerGfx.onBackCallback = delegate(syvelinIGui3dEveTimerProController sender)
                    {
                        GameObject.Destroy(_timerGfx.item.gameObject);
                        _timerGfx = null;
                    };

                    syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
                    oEventGfx.onBackCallback += delegate(syvelinIGui3dEventProController senders)
                    {
                        var days =  senders.maskDays;
                    
                        string toDays = string.Empty;

                        if ((days & 0x01) == 0x01)
                            toDays += "MO ";
                        if ((days & 0x02) == 0x02)
                            toDays += "TU ";
                        if ((days & 0x04) == 0x04)
                            toDays += "WE ";
                        if ((days & 0x08) == 0x08)
                            toDays += "TH ";
                        if ((days & 0x10) == 0x10)
                            toDays += "FR ";
                        if ((days & 0x20) == 0x20)
                            toDays += "SA ";
                        if ((days & 0x40) == 0x40)
                            toDays += "SU ";
                    
                       oEventGfx.item.Show(false, true);
                    };

                    oEventGfx.onDeleteCallback += delegate(syvelinIGui3dEventProController senders)
                    {
                         oEventGfx.item.Show(false, true);
                    };

                    oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                    oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    oEventGfx.item.onScreenChangedCallback = delegate(float dx, float dy)
                    {

                        oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                        oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                        oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    };
                    oEventGfx.item.isActive = false; 
                    _timerGfx.SetEventController(oEventGfx);
                    oEventGfx.Update();

                    _timerGfx.SelectToday();
                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();

                    _timerGfx.Update();
                break;
            
                case EEditMode.EditUI :
                    
                    // For the icon, the edit UI controller is created without a remove handler.
                    editUIMVController _editUIController = new editUIMVController(_scenarioNode , _scenarioGfxIcon , true);

                break;
            }
        }
    }

    //timer control mode
    void onTimerChange(syvelin.Eden.SceneGraph.Base sender , SceneWeekTimer oTimer , EChanger eChanger)
    {
        if (_scenarioGfx != null)
        {
            _scenarioGfx.baseItemRow.isTimed = _scenarioNode.isTimed;
        }else if (_scenarioGfxIcon != null)
        {
            _scenarioGfxIcon.isTimed = _scenarioNode.isTimed;
        }
        
        if (_timerGfx != null)
        {
            // The editor's feedback bar reflects whether this particular week timer is still
            // awaiting a response.
            _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
        }

        switch (eChanger)
        {
            case EChanger.Model:
                // Sends only the changed week timer, not the whole node.
                _eve.DispatchTimer(oTimer);
                break;
            case EChanger.Eve:

                    // Replaces the working collection so the editor callbacks, which read the
                    // timers field on each call, see Eve's data; the open editor is then cleared
                    // and redrawn.
                    timers = new SceneWeekTimerCollection(sender.GetTimers());
                    if (_timerGfx != null)
                    {
                        _timerGfx.RemoveAllEvents();
                        _timerGfx.DispatchEvents();
                        _timerGfx.Update();
                    }
                break;
        }
    }

    /// <summary>
    /// Builds a new scenario row named after the node, copying the icon and value of whichever
    /// control exists, with no background and in summary style. If neither control exists, the
    /// factory's defaults are returned unchanged.
    /// </summary>
    syvelinIGui3dEveRowScenarioProController CloneComponent()
    {
        syvelinIGui3dEveRowScenarioProController toggle = msFactory.CreateScenario(_scenarioNode.name);
        if (_scenarioGfx != null)
        {
            toggle.SetIcon(_scenarioGfx.GetIcon());
            toggle.SetValue(_scenarioGfx.GetValue());
            toggle.baseItemRow.withoutBackground = true;
            toggle.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        }
        else if (_scenarioGfxIcon != null)
        {
            toggle.SetIcon(_scenarioGfxIcon.icon);
            toggle.SetValue(_scenarioGfxIcon.GetValue());
            toggle.baseItemRow.withoutBackground = true;
            toggle.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        }
        return toggle;
    }

    /// <summary>
    /// Timer and EditUI turn timer mode on; Info, Normal and Recording turn it off; any other mode
    /// leaves it as it is. Only one control is updated, the row taking precedence.
    /// </summary>
    void onChangeEditMode(EEditMode mode)
    {
        switch (mode)
        {
            case EEditMode.Info:
                if (_scenarioGfx != null)
                    _scenarioGfx.isTimerMode = false;
                else if (_scenarioGfxIcon != null)
                    _scenarioGfxIcon.isTimerMode = false;

                break;
                
            case EEditMode.Normal:
                if (_scenarioGfx != null)
                    _scenarioGfx.isTimerMode = false;
                else if (_scenarioGfxIcon != null)
                    _scenarioGfxIcon.isTimerMode = false;

                break;

            case EEditMode.Recording:
                if (_scenarioGfx != null)
                    _scenarioGfx.isTimerMode = false;
                else if (_scenarioGfxIcon != null)
                    _scenarioGfxIcon.isTimerMode = false;

                break;

            case EEditMode.Timer:
            case EEditMode.EditUI:
                if (_scenarioGfx != null)
                    _scenarioGfx.isTimerMode = true;
                else if (_scenarioGfxIcon != null)
                    _scenarioGfxIcon.isTimerMode = true;

                break;
        }

    }

    /// <summary>
    /// True only when Eve, the node and the control selected by _isIcon are all non-null.
    /// </summary>
    bool isValid()
    {
        if (!_isIcon)
            return ( _scenarioGfx != null && _eve != null && _scenarioNode != null)  ? true : false;
        else
            return (_eve != null && _scenarioGfxIcon != null && _scenarioNode != null) ? true : false;
    }
    #endregion
}
