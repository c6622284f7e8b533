/*
 * Binds one shutter node of the scene graph to its row widget and to the Eve client, and keeps the
 * three in step in both directions. The constructor copies the node's value, timed flag and
 * hide/disable state onto the widget. It then subscribes to node, widget and global edit-mode
 * events; Destroy removes the node and edit-mode handlers and destroys any open timer screen.
 * Widget positions 1, 2 and 3 stand for Close, Stop and Open. Clicking the row opens a per-day
 * timer editor in Timer mode or a UI editor in EditUI mode. Timer edits change the shared timers
 * copy and go back through the node's SetTimer; node changes tagged Model go out to Eve, and those
 * tagged Eve refresh the widgets.
 */
using UnityEngine;
using System.Collections.Generic;
using static syvelin.Eden.SceneGraph;

public class shutterMVController : IBaseMVController
{

    /// <summary>
    /// Model node. Destroy sets it to null, after which isValid fails and value callbacks return
    /// early.
    /// </summary>
    private syvelin.Eden.SceneGraph.Shutter _shutterNode = null;
    /// <summary>
    /// Client used to send node values and week timers outward.
    /// </summary>
    private syvelin.Unity.IEveClientController _eve = null;
    /// <summary>
    /// Row widget for the shutter. CloneComponent also uses it as the template for timer summary
    /// rows.
    /// </summary>
    private syvelinIGui3dEveRowShutterProController _shutterGfx = null;
    /// <summary>
    /// Timer editor screen. It is null except while opened from onBuildOptions in Timer mode, and
    /// it is cleared again by its back handler or by Destroy.
    /// </summary>
    private syvelinIGui3dEveTimerProController _timerGfx = null;
    /// <summary>
    /// Working copy of the node's week timers. It is built when the timer screen opens and rebuilt
    /// when Eve reports a timer change. Every timer lambda reads it through this, so each one sees
    /// the latest copy.
    /// </summary>
    private syvelin.Eden.SceneWeekTimerCollection timers = null;
    /// <summary>
    /// Optional. When present, it is asked to refresh after the node is removed in EditUI mode.
    /// </summary>
    private msSceneController _msSceneController = null;

    //==================Constructor & Desctructor =============================

    public shutterMVController(  syvelin.Eden.SceneGraph.Shutter shutterNode
                                ,syvelin.Unity.IEveClientController eve
                                ,syvelinIGui3dEveRowShutterProController shutterGfx
                                ,msSceneController msSceneController = null)
    {
        this._shutterNode = shutterNode;
        this._eve = eve;
        this._shutterGfx = shutterGfx;
        this._msSceneController = msSceneController;

        // Applies the current global mode first, so isTimerMode is right before any widget events
        // arrive. The method itself copes with a null widget.
        this.onChangeEditMode(msUtility.editMode);

        // The handler is a method group, so Destroy can remove the same delegate later.
        msUtility.onChangeEditMode += onChangeEditMode;

        // Without both a node and a widget none of this wiring happens, and the controller reacts
        // only to edit-mode changes.
        if (_shutterNode != null && _shutterGfx != null)
        {
            // Shows the feedback bar if a request is already pending when the controller is
            // created.
            _shutterGfx.isFeedbackBarVisible = _shutterNode.isWaitingResponse;
            _shutterNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _shutterNode.onValueChangeCallback += onValueChangeCallback;
            _shutterGfx.baseItemRow.isTimed = _shutterNode.isTimed;
            // Maps the node's enum onto widget positions: Close is 1, Stop is 2 and Open is 3. Any
            // other value leaves the widget as it is.
            if(_shutterNode.value == EShutterValue.Close) {
                _shutterGfx.SetValue(1);
            }else if(_shutterNode.value == EShutterValue.Open) {
                _shutterGfx.SetValue(3);
            }else if(_shutterNode.value == EShutterValue.Stop) {
                _shutterGfx.SetValue(2);
            }
            // Reverse mapping for user input, so position 2 becomes Stop. Positions outside 1 to 3
            // are ignored.
            _shutterGfx.onValueChangeCallback += (syvelinIGui3dEveRowShutterProController sender)=>{
                
                int tmp_value = sender.GetValue();
                
                if(tmp_value == 1){
                    _shutterNode.SetValue(EShutterValue.Close);
                }else if (tmp_value == 2){
                    _shutterNode.SetValue(EShutterValue.Stop);
                }else if (tmp_value == 3){
                    _shutterNode.SetValue(EShutterValue.Open);
                }
            };

            _shutterGfx.onClickComponentCallback += this.onBuildOptions;
            _shutterNode.onTimerChangeCallback += onTimerChange;
            // Called once directly so the widget starts with the node's current hide and disable
            // flags instead of waiting for the first change.
            this.onGuiBehaviourChangeCallback(_shutterNode);
        }
    }//===================================================[/constructor]


    //==================Public Methods-Variables =============================

    public syvelin.Eden.SceneGraph.Shutter ShutterNode
    {
        get
        {
            return _shutterNode;
        }
    }//===================================================[/ShutterNode]

    public syvelin.Unity.IEveClientController Eve
    {
        get
        {
            return _eve;
        }
    }//===================================================[/Eve]

    public syvelinIGui3dEveRowShutterProController ShutterGfx
    {
        get
        {
            return _shutterGfx;
        }
    }//===================================================[/ShutterGfx]

    public syvelinIGui3dBaseController baseGfx
    {
        get
        {
            return _shutterGfx;
        }
    }//===================================================[/baseGfx]

    /// <summary>
    /// Identifier of the wrapped node, or "-1" when no node was given or Destroy has run.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (_shutterNode != null)
            {
                return _shutterNode.reference;
            }
            return "-1";
        }

    }//===================================================[/referenceID]

    /// <summary>
    /// Removes the node and edit-mode handlers and drops the references, after which isValid
    /// returns false. The timer screen's GameObject is destroyed here because onBuildOptions
    /// created it for this controller.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;

        if (_shutterNode != null)
        {
            _shutterNode.onValueChangeCallback -= onValueChangeCallback;
            _shutterNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _shutterNode.onTimerChangeCallback -= onTimerChange;
        }
        if (_timerGfx != null)
        {
            GameObject.Destroy(_timerGfx.item.gameObject);
            _timerGfx = null;
        }

        _eve = null;
        _shutterNode = null;
        _shutterGfx = null;
    }//==================================================[/Destroy]

    /// <summary>
    /// Forwards an update to the row widget when one exists.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_shutterGfx != null)
        {
            _shutterGfx.Update();
        }
    }//===================================================[/UpdatePresentation]

    //==================Private Methods-Variables =============================

    private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender)
    {
        // Mirrors the node's hide and disable flags onto the row. It serves as the node callback
        // and is also called once from the constructor.
        _shutterGfx.IsHide = sender.isHide;
        _shutterGfx.IsDisable = sender.isDisable;
    }//===================================================[/onGuiBehaviourChangeCallback]

    private void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        // Returns early for events that arrive after Destroy, or when construction lacked a node,
        // widget or client.
        if (!isValid())
        {
            return;
        }

        // The cast yields null for senders that are not shutters. Only the Eve branch uses it.
        syvelin.Eden.SceneGraph.Shutter oShutterNode = sender as syvelin.Eden.SceneGraph.Shutter;

        switch (eChanger)
        {
            // Change from the app side: it is forwarded and the feedback bar is shown. The Eve
            // branch later resets the bar from isWaitingResponse.
            case EChanger.Model:
                //App->Eve
                _eve.DispatchNodeValue(sender);
                _shutterGfx.isFeedbackBarVisible = true;

                break;
            // Change reported by Eve: refreshes the bar and the widget position, using the same
            // 1/2/3 mapping as the constructor.
            case EChanger.Eve:
                {
                    _shutterGfx.isFeedbackBarVisible = oShutterNode.isWaitingResponse;
                    if(oShutterNode.value == EShutterValue.Close) {
                        _shutterGfx.SetValue(1);
                    }else if(oShutterNode.value == EShutterValue.Open) {
                        _shutterGfx.SetValue(3);
                    }else if(oShutterNode.value == EShutterValue.Stop) {
                        _shutterGfx.SetValue(2);
                    }
                }
                break;
            default:
                break;
        }
    }//===================================================[/onValueChangeCallback]

    /// <summary>
    /// Runs when the row is clicked and branches on the global edit mode. Modes other than Timer
    /// and EditUI do nothing.
    /// </summary>
    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.Timer:
                {
                    // Fresh working copy of the node's timers for this opening of the timer
                    // screen.
                    this.timers = new syvelin.Eden.SceneWeekTimerCollection(_shutterNode.GetTimers());

                    // The timer screen takes the camera's world width and the app height, is
                    // anchored top-left and has a fixed z of -1.
                    _timerGfx = msFactory.CreateTimer("_timer_" + _shutterGfx.baseItemRow.label);
                    _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x,
                                                                            _timerGfx.item.transform.localPosition.y,
                                                                            -1f);
                    // The same layout is computed again on screen changes, because the size
                    // depends on the current camera view.
                    _timerGfx.item.onScreenChangedCallback += (w, h)=>{                        
                        _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                        _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                        _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x,
                                                                                _timerGfx.item.transform.localPosition.y,
                                                                                -1f);

                    };

                    // Keeps the item's layer and transparency in step with what its own callbacks
                    // report.
                    _timerGfx.item.onLayerChangedCallback += (Obj, previousLayer)=>{

                        _timerGfx.item.layer = Obj.layer;

                    };

                    _timerGfx.item.onTransparencyCallback += (transparency)=>{

                        _timerGfx.item.transparency = transparency;

                    };

                    // Starts on the row's layer and reuses the row label. One timer tab is added
                    // per entry in msUtility.timers, and the first tab is selected.
                    _timerGfx.item.layer = _shutterGfx.item.layer;
                    _timerGfx.label = _shutterGfx.baseItemRow.label;
                    foreach (string oDay in msUtility.timers)
                    {
                        _timerGfx.AddTimer(oDay);
                    }
                    _timerGfx.currentTimer = 0;

                    syvelinGui3dEveTimerProControllerEvent buildEvents;

                    // Fills the summary list for the selected timer and day mask, and is hooked to
                    // both day selection and rebuild requests. A currentTimer of -1 means nothing
                    // is selected, so nothing is added.
                    buildEvents = (syvelinIGui3dEveTimerProController sender)=>{
                    
                        if (sender.currentTimer > -1)
                        {
                            syvelin.Eden.SceneWeekTimer oTimerWeek = this.timers.GetTimerWeekByIndex(sender.currentTimer);
                            // Events are filtered by the selected days mask, cast to a byte.
                            List<syvelin.Eden.SceneWeekTimer.Event> oListSummaryEvents = oTimerWeek.GetEventsByDaysMask((byte)sender.currentDayMask);
                            for (int iq = 0; iq < oListSummaryEvents.Count; ++iq)
                            {
                                syvelin.Eden.SceneWeekTimer.Event oSummaryEvent = oListSummaryEvents[iq];
                                // Bit 0x80 of daysMask is the enabled flag, so it is inverted into
                                // the disable argument. A mask of 0x85 gives Monday and Wednesday
                                // with disable false; 0x05 gives the same days disabled.
                                syvelinIGui3dEveEventSummaryProController oEventSummaryGfx = sender.AddEvent(oSummaryEvent.daysMask
                                                                                                            , oSummaryEvent.hour
                                                                                                            , oSummaryEvent.minutes
                                                                                                            , (oSummaryEvent.daysMask & 0x80) == 0x80 ? false : true);
                                // Stores the model event on its summary so the edit, remove and
                                // state callbacks can find it later.
                                sender.SetEventUserData(oEventSummaryGfx, oSummaryEvent);

                                // The event value is a numeric string holding the widget position.
                                // byte.Parse throws if it is not a whole number from 0 to 255.
                                byte vBefore = byte.Parse(oSummaryEvent.value);
                                // Each summary gets its own icon-style copy of the row, set to the
                                // stored position; a value of "3" shows Open.
                                syvelinIGui3dEveRowShutterProController oRowGfx = CloneComponent();                      
                                oRowGfx.SetValue(vBefore);
                                oEventSummaryGfx.AddComponent(oRowGfx);
                                
                                oEventSummaryGfx.Update();

                            }
                        }

                    };//[/buildEvents]

                    _timerGfx.onDayCallback += buildEvents;

                    _timerGfx.onDayRebuildCallback += buildEvents;
                    // New summary from the UI. The enabled bit is set when disable is false, so
                    // maskDays 0x05 becomes 0x85. The event starts with value "0", and the whole
                    // week timer is handed to the node.
                    _timerGfx.onCreateEventSummary += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)=>{
                    
                        if (sender.currentTimer > -1)
                        {
                            byte mask_day = (byte)summary.maskDays;
                            mask_day |= (byte)((summary.disable == false ? 0x80 : 0x0));
                            syvelin.Eden.SceneWeekTimer oTimerWeek = this.timers.GetTimerWeekByIndex(sender.currentTimer);
                            syvelin.Eden.SceneWeekTimer.Event oWeekTimerEvent = oTimerWeek.AddEvent(summary.hours, summary.minutes, 0, mask_day,"0");
                            sender.SetEventUserData(summary, oWeekTimerEvent);
                            _shutterNode.SetTimer(oTimerWeek);
                        }

                    };//[/_timerGfx.onCreateEventSummary]

                    // Removes the model event linked to the summary. A summary without linked data
                    // is ignored.
                    _timerGfx.onEventRemoveCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)=>{
                    
                        if (sender.currentTimer > -1)
                        {
                            syvelin.Eden.SceneWeekTimer oTimerWeek = this.timers.GetTimerWeekByIndex(sender.currentTimer);
                            syvelin.Eden.SceneWeekTimer.Event oWeekTimerEvent
                                = sender.GetEventUserData(summary) as syvelin.Eden.SceneWeekTimer.Event;

                            if (oWeekTimerEvent != null)
                            {
                                oTimerWeek.RemoveEvent(oWeekTimerEvent);
                                _shutterNode.SetTimer(oTimerWeek);
                            }

                        }

                    };//[/_timerGfx.onEventRemoveCallback]

                    //edit
                    _timerGfx.onEventEditCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary)=>{
                    
                        // Edit from the event editor: takes the editor's day mask and keeps the
                        // summary's enable state in bit 0x80. The model event is replaced rather
                        // than changed in place.
                        if (sender.currentTimer > -1)
                        {
                            int switching = edit.maskDays;

                            if (summary.disable)
                            {
                                // For example, edit.maskDays 0x83 with the summary disabled
                                // becomes 0x03. With the summary enabled, 0x03 would become 0x83.
                                switching &= ~(0x80);
                            }
                            else
                            {
                                switching |= 0x80;
                            }

                            syvelin.Eden.SceneWeekTimer oTimerWeek = this.timers.GetTimerWeekByIndex(sender.currentTimer);
                            syvelin.Eden.SceneWeekTimer.Event oWeekTimerEvent
                                = sender.GetEventUserData(summary) as syvelin.Eden.SceneWeekTimer.Event;

                            if (oWeekTimerEvent != null)
                            {
                                // Keeps the old value so rescheduling does not reset the shutter
                                // position.
                                string lastValue = oWeekTimerEvent.value;
                                oTimerWeek.RemoveEvent(oWeekTimerEvent);
                                syvelin.Eden.SceneWeekTimer.Event newWeekTimerEvent = oTimerWeek.AddEvent(edit.hours, edit.minutes, 0, (byte)switching,lastValue);
                                // Relinks the summary to the new event. Without this, later
                                // callbacks would look up the removed one and find nothing to
                                // change.
                                sender.SetEventUserData(summary, newWeekTimerEvent);
                                _shutterNode.SetTimer(oTimerWeek);
                            }

                        }

                    };//[/_timerGfx.onEventEditCallback]

                    //variable change
                    _timerGfx.onEventEditValueCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)=>{
                    
                        // Value change on a summary: keeps the hour, minutes and mask, and swaps
                        // in the summary's new value string.
                        if (sender.currentTimer > -1)
                        {
                            syvelin.Eden.SceneWeekTimer oTimerWeek = this.timers.GetTimerWeekByIndex(sender.currentTimer);
                            syvelin.Eden.SceneWeekTimer.Event oWeekTimerEvent
                                = sender.GetEventUserData(summary) as syvelin.Eden.SceneWeekTimer.Event;

                            if (oWeekTimerEvent != null)
                            {

                                byte tmp_hour = oWeekTimerEvent.hour;
                                byte tmp_minutes = oWeekTimerEvent.minutes;
                                byte tmp_daysMask = oWeekTimerEvent.daysMask;

                                oTimerWeek.RemoveEvent(oWeekTimerEvent);
                                syvelin.Eden.SceneWeekTimer.Event oWeekTimerEvent_new
                                = oTimerWeek.AddEvent(tmp_hour, tmp_minutes, 0, tmp_daysMask,summary.GetValue());

                                sender.SetEventUserData(summary, oWeekTimerEvent_new);
                                _shutterNode.SetTimer(oTimerWeek);
                            }

                        }

                    };//[/_timerGfx.onEventEditValueCallback]

                    //switching
                    _timerGfx.onEventStateCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)=>{
                    
                        // Enable toggle: recomputes bit 0x80 from summary.disable over the
                        // summary's own days and time, and keeps the old value.
                        if (sender.currentTimer > -1)
                        {
                            int switching = summary.maskDays;

                            if (summary.disable)
                            {
                                switching &= ~(0x80);
                            }
                            else
                            {
                                switching |= 0x80;
                            }

                            syvelin.Eden.SceneWeekTimer oTimerWeek = this.timers.GetTimerWeekByIndex(sender.currentTimer);
                            syvelin.Eden.SceneWeekTimer.Event oWeekTimerEvent
                                = sender.GetEventUserData(summary) as syvelin.Eden.SceneWeekTimer.Event;

                            if (oWeekTimerEvent != null)
                            {
                                string lastValue = oWeekTimerEvent.value;
                                oTimerWeek.RemoveEvent(oWeekTimerEvent);
                                syvelin.Eden.SceneWeekTimer.Event newWeekTimerEvent = oTimerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)switching,lastValue);
                                sender.SetEventUserData(summary, newWeekTimerEvent);
                                _shutterNode.SetTimer(oTimerWeek);
                            }
                        }
                    };//[/_timerGfx.onEventState]

                    // Assigned with =, so it replaces any earlier back handler. It destroys the
                    // screen and clears the field, which also stops onTimerChange from touching
                    // it.
                    _timerGfx.onBackCallback = (syvelinIGui3dEveTimerProController sender)=>{

                        GameObject.Destroy(_timerGfx.item.gameObject);
                        _timerGfx = null;
                    };

                    // Shared event editor, created inactive and handed to the timer screen.
                    syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();

                    oEventGfx.onBackCallback += (senders)=>{

                        // Day bits run from 0x01 for Monday to 0x40 for Sunday, so a mask of 0x05
                        // yields "MO WE ".
                        int tmp_daysMask = senders.maskDays;
                        string tmp_days = string.Empty;

                        if ((tmp_daysMask & 0x01) == 0x01) { tmp_days += "MO "; }
                        if ((tmp_daysMask & 0x02) == 0x02) { tmp_days += "TU "; }
                        if ((tmp_daysMask & 0x04) == 0x04) { tmp_days += "WE "; }
                        if ((tmp_daysMask & 0x08) == 0x08) { tmp_days += "TH "; }
                        if ((tmp_daysMask & 0x10) == 0x10) { tmp_days += "FR "; }
                        if ((tmp_daysMask & 0x20) == 0x20) { tmp_days += "SA "; }
                        if ((tmp_daysMask & 0x40) == 0x40) { tmp_days += "SU "; }

                        // Both back and delete only hide the editor; it is not destroyed here.
                        oEventGfx.item.Show(false, true);
                    };

                    oEventGfx.onDeleteCallback += (senders)=>{

                        oEventGfx.item.Show(false, true);

                    };

                    // Covers the full camera view, is centered, and sits 0.1 lower in z than the
                    // timer screen. The layout is applied again on screen changes, through a
                    // handler set with = that replaces earlier ones.
                    oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                    oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x,
                                                                    oEventGfx.item.transform.localPosition.y,
                                                                    _timerGfx.item.transform.localPosition.z - 0.1f);
                    oEventGfx.item.onScreenChangedCallback = (w, h)=>{

                        oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                        oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                        oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x,
                                                                        oEventGfx.item.transform.localPosition.y,
                                                                        _timerGfx.item.transform.localPosition.z - 0.1f);
                    };

                    oEventGfx.item.isActive = false;


                    _timerGfx.SetEventController(oEventGfx);
                    oEventGfx.Update();

                    // Selects today, then clears and dispatches the summaries again before the
                    // final update.
                    _timerGfx.SelectToday();

                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();

                    _timerGfx.Update();        
                }
                break;
            case EEditMode.EditUI:
                {
                    // Opens an editor for this node and row. Its remove action detaches the node
                    // from its parent and refreshes the scene controller when one was given.
                    editUIMVController oEditorUIViewController_Edit = new editUIMVController(_shutterNode, _shutterGfx, true);
                    oEditorUIViewController_Edit.onRemoveClicked = (editUIMVController sender) =>
                    {
                        _shutterNode.parent.RemoveChild(_shutterNode);
                        if (_msSceneController != null)
                        {
                            _msSceneController.RefreshCurrentNode();
                        }
                    };
                }
                break;
            default:
                break;
        }

    }//===================================================[/onBuildOptions]

    //timers
    private void onTimerChange(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneWeekTimer oTimer, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        // Any timer change may change the timed flag, so the row marker is refreshed first.
        _shutterGfx.baseItemRow.isTimed = _shutterNode.isTimed;
        if (_timerGfx != null)
        {
            // The feedback bar on an open timer screen shows whether this particular timer still
            // awaits a response.
            _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
        }
        switch (eChanger)
        {
            // Change from the app side: the changed week timer is sent to Eve.
            case EChanger.Model:
                {
                    _eve.DispatchTimer(oTimer);
                }
                break;
            case EChanger.Eve:
                {
                    // Change from Eve: replaces the working copy so later edits start from the
                    // reported state, then redraws an open screen.
                    this.timers = new syvelin.Eden.SceneWeekTimerCollection(sender.GetTimers());

                    if (_timerGfx != null)
                    {
                        _timerGfx.RemoveAllEvents();
                        _timerGfx.DispatchEvents();
                        _timerGfx.Update();
                    }
                }
                break;

            default:
                break;
        }
    }//===================================================[/onTimerChange]

    /// <summary>
    /// Builds a standalone row widget for timer summaries. It has the main row's label, icons and
    /// current value, no background, the timer-row flag and icon style. Callers may then set a
    /// different value.
    /// </summary>
    private syvelinIGui3dEveRowShutterProController CloneComponent()
    {
        syvelinIGui3dEveRowShutterProController comp
            = msFactory.CreateShutter(_shutterGfx.baseItemRow.label);

        comp.SetIcons(_shutterGfx.arrowLeftIcon, _shutterGfx.handIcon, _shutterGfx.arrowRightIcon,_shutterGfx.GetValueAsEnum());
        comp.SetValue(_shutterGfx.GetValue());

        comp.baseItemRow.withoutBackground = true;
        comp.isTimerRow = true;
        comp.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;

        return comp;
    }

    /// <summary>
    /// Timer and EditUI put the row into timer mode, while Info, Normal and Recording take it out.
    /// Any other mode leaves the flag as it is.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        switch (mode)
        {
            case EEditMode.Info:
                {
                    if (_shutterGfx != null)
                    {
                        _shutterGfx.isTimerMode = false;
                    }
                }
                break;

            case EEditMode.Normal:
                {
                    if (_shutterGfx != null)
                    {
                        _shutterGfx.isTimerMode = false;
                    }
                }
                break;

            case EEditMode.Recording:
                {
                    if (_shutterGfx != null)
                    {
                        _shutterGfx.isTimerMode = false;
                    }
                }
                break;

            case EEditMode.Timer:
            case EEditMode.EditUI:
                {
                    if (_shutterGfx != null)
                    {
                        _shutterGfx.isTimerMode = true;
                    }
                }
                break;
        }
    }//===================================================[/onChangeEditMode]

    /// <summary>
    /// True only while all three references are set. Destroy clears the node, client and widget.
    /// </summary>
    private bool isValid()
    {
        return (_shutterGfx != null && _eve != null && _shutterNode != null);
    }//===================================================[/isValid]
}
