/*
 * Binds a remote scenario scene-graph node to its 3D row widget and the Eve client, and keeps them
 * in step both ways. The constructor applies the current edit mode, subscribes to msUtility
 * edit-mode changes and to the node's value, GUI-behaviour and timer callbacks, and sends widget
 * value changes into the node. Destroy removes those node and edit-mode subscriptions and clears
 * the references. Model-side changes are dispatched to Eve, and Eve-side changes refresh the
 * widget. A click on the row opens a weekly timer editor in Timer mode, or a removal editor in
 * EditUI mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using syvelin.Unity;
using syvelin.Unity.Gui;

using syvelin.Eden;
using static syvelin.Eden.SceneGraph;




public class remoteScenarioMVController : IBaseMVController
{
	#region Getters
	public syvelin.Eden.SceneGraph.RemoteScenario RemoteScenarioNode 
	{
		get
		{
			return _remoteScenarioNode ;
		}
	}
	
	public syvelin.Unity.IEveClientController Eve 
	{
		get
		{
			return _eve ;
		}
	}
	
	public syvelinIGui3dEveRowRemoteScenarioProController RemoteScenarioGfx 
	{
		get
		{
			return _remoteScenarioGfx ;
		}
	}

    public syvelinIGui3dBaseController baseGfx
    {
        get
        {
            return _remoteScenarioGfx ;
        }
    }

    /// <summary>
    /// Falls back to the string "-1" when no node is bound, for example after Destroy has cleared
    /// _remoteScenarioNode.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (_remoteScenarioNode != null)
            {
                return _remoteScenarioNode.reference;
            }
            return "-1" ;
        }
    }
	#endregion
	
	#region Public Method
	public void Destroy()
	{
		msUtility.onChangeEditMode -= new msUtilityEvent(onChangeEditMode);
		if(_remoteScenarioNode != null)
		{
			_remoteScenarioNode.onValueChangeCallback -= new Base.PtrOnValueChangeCallback(onValueChangeCallback) ;
			_remoteScenarioNode.onGuiBehaviourChangeCallback -= new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback) ;
			_remoteScenarioNode.onTimerChangeCallback -= new Base.PtrOnTimerChangeCallback(onTimerChange);

		}
		
		// An open timer editor is destroyed with the controller, so it cannot keep editing a node
		// that is no longer bound.
		if(_timerGfx != null)
		{
			UnityEngine.Object.Destroy(_timerGfx.item.gameObject) ;
			_timerGfx = null ;
		}
				
		// Clearing the references makes isValid return false, so onValueChangeCallback returns
		// early if it runs later.
		_eve = null ;
		_remoteScenarioNode = null ;
		_remoteScenarioGfx = null ;
	}
	
	public void UpdatePresentation()
	{
		if(_remoteScenarioGfx != null)
		{
			_remoteScenarioGfx.Update() ;	
		}
	}
	#endregion
	
	#region Member Variables
	private syvelin.Eden.SceneGraph.RemoteScenario _remoteScenarioNode ;
	private syvelin.Unity.IEveClientController _eve ;
	private syvelinIGui3dEveRowRemoteScenarioProController _remoteScenarioGfx;
	/// <summary>
	/// Non-null only while the Timer editor is open; the editor's back callback and Destroy both
	/// clear it.
	/// </summary>
	private syvelinIGui3dEveTimerProController _timerGfx;
	/// <summary>
	/// Working copy of the node's week timers. It is rebuilt from GetTimers when the Timer editor
	/// opens and on each Eve timer change, and every editor callback indexes it by the editor's
	/// currentTimer.
	/// </summary>
	private syvelin.Eden.SceneWeekTimerCollection timers;
    /// <summary>
    /// Optional; used only to refresh the current node after this node is removed in EditUI mode.
    /// </summary>
    private msSceneController _msSceneController;
	#endregion
    #region contructor

	public remoteScenarioMVController(syvelin.Eden.SceneGraph.RemoteScenario remoteScenarioNode, syvelin.Unity.IEveClientController eve, syvelinIGui3dEveRowRemoteScenarioProController remoteScenarioGfx, msSceneController msSceneController = null)
	{
		_remoteScenarioNode = remoteScenarioNode ;
		_eve = eve ;
		_remoteScenarioGfx = remoteScenarioGfx ;
		_msSceneController = msSceneController ;

        // Applies the mode that is already active, because the subscription below only reports
        // later changes; onChangeEditMode null-checks the widget, so a null widget is allowed
        // here.
        onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += new msUtilityEvent(onChangeEditMode);
		
		// Node and widget are wired together only when both are present; otherwise the controller
		// only follows the edit mode.
		if(_remoteScenarioNode != null && _remoteScenarioGfx != null)
		{					
			_remoteScenarioNode.onGuiBehaviourChangeCallback += new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback) ;
			_remoteScenarioNode.onValueChangeCallback += new Base.PtrOnValueChangeCallback(onValueChangeCallback) ;
			
			_remoteScenarioGfx.baseItemRow.isTimed = _remoteScenarioNode.isTimed;

			// Reads the state back from the widget and aborts the scene's recorder before writing
			// the new state into the node. setLogBar then moves the global mode into or out of
			// Recording.
			_remoteScenarioGfx.onValueChangeCallback += delegate(syvelinIGui3dEveRowRemoteScenarioProController sender, ESceneRecorderState eState) 
			{
				ESceneRecorderState s = sender.GetValue();
				_remoteScenarioNode.scene.sceneRecorder.Abort();
				_remoteScenarioNode.SetValue(s);

				setLogBar();
			};
			
			_remoteScenarioGfx.onClickComponentCallback += new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions) ;
			
			// Initial sync: the widget shows the node's value, and the feedback bar is visible
			// while the node waits for a response.
			_remoteScenarioGfx.SetValue(_remoteScenarioNode.value);
			
			_remoteScenarioGfx.isFeedbackBarVisible = _remoteScenarioNode.isWaitingResponse ;
			
			_remoteScenarioNode.onTimerChangeCallback += new Base.PtrOnTimerChangeCallback(onTimerChange);
			
			// Applies the hide and disable flags once now, because the callback only fires on
			// later changes.
			onGuiBehaviourChangeCallback(_remoteScenarioNode);
			
		}
	}
	#endregion
	//
	// Internal methods
	//
    #region internal methods
	private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender)
	{
		_remoteScenarioGfx.IsHide = sender.isHide ;
		_remoteScenarioGfx.IsDisable = sender.isDisable ;
	}
	
	private void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
	{
		if(!isValid())
		{
			return ;
		}
		
		RemoteScenario node = sender as RemoteScenario;
		
		// Model means the change came from this side, so the node is sent to Eve and the feedback
		// bar is shown until the reply. Eve means a reply arrived, so the bar follows
		// isWaitingResponse and setLogBar may switch the global mode.
		switch(eChanger)
		{
			case EChanger.Model :
				_eve.DispatchNodeValue(sender);
				_remoteScenarioGfx.isFeedbackBarVisible = true;
				_remoteScenarioGfx.SetValue(_remoteScenarioNode.value);
			break ;

			case EChanger.Eve :
				_remoteScenarioGfx.isFeedbackBarVisible = node.isWaitingResponse ;
				_remoteScenarioGfx.SetValue(_remoteScenarioNode.value);				
				setLogBar();
			break;
		}
	}

 	private void onBuildOptions()
	{
        switch (msUtility.editMode)
        {
            case EEditMode.Timer:
                // Snapshot of the node's timers that the editor callbacks below read and modify.
                timers = new SceneWeekTimerCollection(_remoteScenarioNode.GetTimers());

                _timerGfx = msFactory.CreateTimer("_timer_" + _remoteScenarioGfx.baseItemRow.label);
                // Fills the camera's view width and the app height, aligns to the top-left, and
                // sets the local z to -1. The screen-change handler below repeats these three
                // steps.
                _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);

                _timerGfx.item.onScreenChangedCallback += delegate(float w, float h) 
                {
                    _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);

                };

                _timerGfx.item.onLayerChangedCallback += delegate(GameObject Obj, int previousLayer)
                {
                    _timerGfx.item.layer = Obj.layer;
                };

                _timerGfx.item.onTransparencyCallback += delegate(float transparency)
                {
                    _timerGfx.item.transparency = transparency;
                };


                _timerGfx.item.layer = _remoteScenarioGfx.item.layer;

                _timerGfx.label = _remoteScenarioGfx.baseItemRow.label;

                // Adds one timer entry per key in msUtility.timers and selects the first; every
                // callback below does nothing while currentTimer is -1.
                foreach (String key in msUtility.timers)
                {
                    _timerGfx.AddTimer(key);
                }

                _timerGfx.currentTimer = 0;


                // Rebuilds the summaries for the selected timer and day mask. Bit 0x80 of daysMask
                // passes false as AddEvent's last argument, the opposite of onCreateEventSummary,
                // which sets 0x80 only when summary.disable is false. Example: 0x81 gives false
                // and 0x01 gives true. Each summary stores its Event as user data and gets a
                // cloned row as its component. tev.value must parse as a byte, or byte.Parse
                // throws.
                syvelinGui3dEveTimerProControllerEvent onReload = delegate(syvelinIGui3dEveTimerProController sender)
                {
                    if (sender.currentTimer > -1)
                    {
                        SceneWeekTimer top = timers.GetTimerWeekByIndex(sender.currentTimer);

                        List<SceneWeekTimer.Event> events = top.GetEventsByDaysMask((byte)sender.currentDayMask);

                        for (int i = 0; i < events.Count; i++)
                        {
                            SceneWeekTimer.Event tev = events[i];

                            syvelinIGui3dEveEventSummaryProController ev = sender.AddEvent(tev.daysMask, tev.hour, tev.minutes, ((tev.daysMask & 0x80) == 0x80) ? false : true);
                            sender.SetEventUserData(ev, tev);

                            byte bTest = byte.Parse(tev.value);

                            syvelinIGui3dEveRowRemoteScenarioProController comp = CloneComponent();
                            comp.SetValue(ESceneRecorderState.Stop);


                            ev.AddComponent(comp);
                            ev.Update();
                        }
                    }
                };

                // Runs the same rebuild when a day is selected and when the day is rebuilt.
                _timerGfx.onDayCallback += onReload;
                _timerGfx.onDayRebuildCallback += onReload;

                _timerGfx.onCreateEventSummary += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                {
                    if (sender.currentTimer > -1)
                    {
						// The low bits hold the selected days, and 0x80 is added when the summary
						// is enabled. Example: maskDays 0x05 and enabled gives 0x85; disabled
						// gives 0x05.
						byte mask = (byte)summary.maskDays;
                          mask = (byte)(mask | (summary.disable ? 0 : 0x80));
                        SceneWeekTimer top = timers.GetTimerWeekByIndex(sender.currentTimer);
                        // The new event gets value "1" and is linked to the summary, so the remove
                        // and edit callbacks can find it. The whole week timer is then written
                        // back to the node.
                        SceneWeekTimer.Event ev = top.AddEvent(summary.hours, summary.minutes, 0, mask, 1.ToString());
                        sender.SetEventUserData(summary, ev);

                        _remoteScenarioNode.SetTimer(top);

                    }
                };

                // An event is removed only when the summary still has a linked Event; otherwise
                // nothing changes.
                _timerGfx.onEventRemoveCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                {
                    if (sender.currentTimer > -1)
                    {
                        SceneWeekTimer top = timers.GetTimerWeekByIndex(sender.currentTimer);
                        SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                        if (ev != null)
                        {
                            top.RemoveEvent(ev);
                            _remoteScenarioNode.SetTimer(top);
                        }
                    }
                };

                // The days come from the detail editor and the enable bit from summary.disable.
                // Example: edit.maskDays 0x03 gives 0x83 when enabled and 0x03 when disabled. The
                // old event is replaced by a new one with value "1", and the summary is relinked
                // to it.
                _timerGfx.onEventEditCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary)
                {
                    if (sender.currentTimer > -1)
                    {
                        int mask = edit.maskDays;
                        if (summary.disable)
                        {
                            mask &= ~0x80;
                        }
                        else
                        {
                            mask |= 0x80;
                        }

                        SceneWeekTimer top = timers.GetTimerWeekByIndex(sender.currentTimer);
                        SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                        if (ev != null)
                        {
                            string value = ev.value;
                            top.RemoveEvent(ev);
                            SceneWeekTimer.Event nev = (SceneWeekTimer.Event)top.AddEvent(edit.hours, edit.minutes, 0, (byte)mask, 1.ToString());
                            sender.SetEventUserData(summary, nev);

                            _remoteScenarioNode.SetTimer(top);
                        }
                    }
                };

                // Re-adds the linked event with its own hour, minutes and mask and value "1",
                // relinks the summary, and writes the timer back.
                _timerGfx.onEventEditValueCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                {
                    if (sender.currentTimer > -1)
                    {
                        SceneWeekTimer top = timers.GetTimerWeekByIndex(sender.currentTimer);
                        SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);


                        if (ev != null)
                        {
                            byte hour = ev.hour;
                            byte minutes = ev.minutes;
                            byte mask = ev.daysMask;
                            top.RemoveEvent(ev);
                            SceneWeekTimer.Event nev = (SceneWeekTimer.Event)top.AddEvent(hour, minutes, 0, mask, 1.ToString());

                            sender.SetEventUserData(summary, nev);
                            _remoteScenarioNode.SetTimer(top);
                        }
                    }
                };

                // Recomputes the enable bit from summary.disable and re-adds the event with the
                // summary's time and the old event's value string.
                _timerGfx.onEventStateCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                {
                    if (sender.currentTimer > -1)
                    {
                        int mask = summary.maskDays;
                        if (summary.disable)
                        {
                            mask &= ~0x80;
                        }
                        else
                        {
                            mask |= 0x80;
                        }

                        SceneWeekTimer top = timers.GetTimerWeekByIndex(sender.currentTimer);
                        SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                        if (ev != null)
                        {
                            string value = ev.value;
                            top.RemoveEvent(ev);
                            SceneWeekTimer.Event nev = (SceneWeekTimer.Event)top.AddEvent(summary.hours, summary.minutes, 0, (byte)mask, value);
                            sender.SetEventUserData(summary, nev);

                            _remoteScenarioNode.SetTimer(top);
                        }
                    }
                };

                // Destroys the editor and clears _timerGfx, so onTimerChange stops refreshing it.
                _timerGfx.onBackCallback = delegate(syvelinIGui3dEveTimerProController sender)
                {
                    UnityEngine.Object.Destroy(sender.item.gameObject);
                    _timerGfx = null;
                };

                // One shared detail editor is created hidden and placed 0.1 below the timer
                // editor's z, which gives -1.1 here.
                syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
                oEventGfx.onBackCallback += delegate(syvelinIGui3dEventProController senders)
                {
                    int mask = senders.maskDays;
                    string value = string.Empty;
                    // Bits 0x01 to 0x40 map to MO through SU. Example: mask 0x15 builds "MO WE FR
                    // ".
                    if ((mask & 0x01) == 0x01)
                    {
                        value += "MO ";
                    }
                    if ((mask & 0x02) == 0x02)
                    {
                        value += "TU ";
                    }
                    if ((mask & 0x04) == 0x04)
                    {
                        value += "WE ";
                    }
                    if ((mask & 0x08) == 0x08)
                    {
                        value += "TH ";
                    }
                    if ((mask & 0x10) == 0x10)
                    {
                        value += "FR ";
                    }
                    if ((mask & 0x20) == 0x20)
                    {
                        value += "SA ";
                    }
                    if ((mask & 0x40) == 0x40)
                    {
                        value += "SU ";
                    }


                    oEventGfx.item.Show(false, true, 0f, true);
                };

                oEventGfx.onDeleteCallback += delegate(syvelinIGui3dEventProController senders)
                {
                    oEventGfx.item.Show(false, true, 0f, true);
                };

                oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);

                oEventGfx.item.onScreenChangedCallback = delegate(float w, float h)
                {
                    oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                    oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                };


                oEventGfx.item.isActive = false;

               

				// The detail editor is attached before today is selected; the events are then
				// cleared and dispatched again to fill the view, the same sequence onTimerChange
				// uses.
				_timerGfx.SetEventController(oEventGfx);

                oEventGfx.Update();

                _timerGfx.SelectToday();
				
				_timerGfx.RemoveAllEvents();
				_timerGfx.DispatchEvents();

                _timerGfx.Update();

                			
                break;

            case EEditMode.EditUI:
                // Removal detaches the node from its parent, then refreshes the scene controller
                // when one was given.
                editUIMVController mvcDo = new editUIMVController(_remoteScenarioNode, _remoteScenarioGfx, true);
                mvcDo.onRemoveClicked = delegate(editUIMVController sender)
                {
                    _remoteScenarioNode.parent.RemoveChild(_remoteScenarioNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
        }
	}

    private void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
    {
		// Refreshes the timed marker on every timer change, whichever side made it.
		_remoteScenarioGfx.baseItemRow.isTimed = _remoteScenarioNode.isTimed;

        if (_timerGfx != null)
		{
 			// While the editor is open, its feedback bar shows whether the node is still waiting
 			// for a response about this timer.
 			_timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);   
		}

        // Model sends the changed timer to Eve. Eve replaces the local snapshot with the node's
        // timers and redraws an open editor from it.
        switch (eChanger)
        {
            case EChanger.Model:
                _eve.DispatchTimer(oTimer);
                break;

            case EChanger.Eve:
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
    #endregion
    //
    // Builders
    //
	private syvelinIGui3dEveRowRemoteScenarioProController CloneComponent()
	{
		// Builds a row widget for event summaries that copies the label, icon and value, without a
		// background and in summary style.
		syvelinIGui3dEveRowRemoteScenarioProController component = msFactory.CreateRemoteScenario(_remoteScenarioGfx.baseItemRow.label);
        component.SetIcon(_remoteScenarioGfx.GetIcon());
        component.SetValue(_remoteScenarioGfx.GetValue());
		component.baseItemRow.withoutBackground = true;
		component.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
		return component;
	}
	
	/// <summary>
	/// A Recording value puts the home state and editMode into Recording. Any other value returns
	/// them to Normal only if the global mode is currently Recording. Example: Stop while the mode
	/// is Timer changes nothing.
	/// </summary>
	private void setLogBar()
	{
		if(_remoteScenarioNode != null)
		{
			if(_remoteScenarioNode.value == ESceneRecorderState.Recording)
			{
				msUtility.SetHomeState(EEditMode.Recording) ;
                msUtility.editMode = EEditMode.Recording ;
			}
			else if(msUtility.editMode == EEditMode.Recording)
			{
				msUtility.SetHomeState(EEditMode.Normal) ;
				msUtility.editMode = EEditMode.Normal ;
			}
		}
	}

    #region private
    #region state binding

    private void onChangeEditMode(EEditMode mode)
    {
        // Timer mode is on only for Timer and EditUI.
        switch (mode)
        {
            case EEditMode.Info :
                if (_remoteScenarioGfx != null)
                {
                    _remoteScenarioGfx.isTimerMode = false ;
                }
            break;

            case EEditMode.Normal :
                if (_remoteScenarioGfx != null)
                {
                    _remoteScenarioGfx.isTimerMode = false ;

					// Entering Normal while the widget still shows Recording resets the widget to
					// Stop.
					if(_remoteScenarioGfx.GetValue() == ESceneRecorderState.Recording)
					{
						_remoteScenarioGfx.SetValue(ESceneRecorderState.Stop);
						msUtility.editMode = EEditMode.Normal ;
					}

                }
            break;

            case EEditMode.Recording :
                if (_remoteScenarioGfx != null)
                {
                    _remoteScenarioGfx.isTimerMode = false ;
                }
            break;

            case EEditMode.Timer :
            case EEditMode.EditUI :
                if (_remoteScenarioGfx != null)
                {
                    _remoteScenarioGfx.isTimerMode = true;
                }
            break;
        }
    }

    #endregion
    #region continue private
    #endregion
	/// <summary>
	/// All three references must be set; after Destroy this returns false.
	/// </summary>
	private bool isValid()
	{
		return _remoteScenarioGfx != null && _eve != null && _remoteScenarioNode != null ;
	}
#endregion
}
