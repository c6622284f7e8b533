/*
 * Binds a thermostat scene-graph node to a tuner row widget, keeps the two in sync, and forwards
 * locally made changes to the eve client. The constructor applies the current edit mode,
 * subscribes to node events and edit-mode changes, and wires widget edits back into the node.
 * Clicking the row opens one of two editors, depending on the edit mode. In Timer mode it opens a
 * full-screen week-timer editor. That editor works on a local SceneWeekTimerCollection copy and
 * pushes each changed week back to the node with SetTimer. In EditUI mode it opens an edit
 * controller that can remove the node. Changes tagged Model go out through eve, and changes tagged
 * Eve refresh the widgets.
 */
using UnityEngine;
using System.Collections.Generic;
using syvelin.Unity;
using static syvelin.Eden.SceneGraph;
using syvelin.Eden;

public class thermostatMVController: IBaseMVController{
	private syvelin.Eden.SceneGraph.Thermostat _thermostatNode;
	private syvelin.Unity.IEveClientController _eve;
	private syvelinIGui3dEveRowTunerProController _thermostatGfx;
	/// <summary>
	/// Set only while the timer editor is open and null otherwise; Destroy, the back button and
	/// onTimerChange all test or clear it.
	/// </summary>
	private syvelinIGui3dEveTimerProController _timerGfx;
	/// <summary>
	/// Local copy of the node's week timers that every timer-editor callback reads and modifies; it
	/// is rebuilt when the editor opens and when an Eve timer change arrives.
	/// </summary>
	private SceneWeekTimerCollection timers;
	private msSceneController _msSceneController;
	
	public thermostatMVController(syvelin.Eden.SceneGraph.Thermostat thermostatNode, syvelin.Unity.IEveClientController eve, syvelinIGui3dEveRowTunerProController thermostathGfx, msSceneController msSceneController = null){
		_thermostatNode = thermostatNode;
		_eve = eve;
		_thermostatGfx = thermostathGfx;
		_msSceneController = msSceneController;
		// Applying the current mode before subscribing makes the widget's timer mode correct from
		// the start, not only after the next mode switch.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += onChangeEditMode;
		
		if(_thermostatNode != null && _thermostatGfx != null){
			// A node still awaiting a reply from eve shows the feedback bar right away.
			_thermostatGfx.isFeedbackBarVisible = _thermostatNode.isWaitingResponse;
			
			_thermostatNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
			_thermostatNode.onValueChangeCallback += onValueChangeCallback;
			
			// The node's value is rounded to the node's step before display, so the widget shows
			// values on the step grid.
			_thermostatGfx.SetValue(msUtility.RoundWithStep(_thermostatNode.value, _thermostatNode.step, 6));
			// User edits on the widget go into the node; onValueChangeCallback then decides
			// whether the change goes to eve.
			_thermostatGfx.onValueChangeCallback += (sender)=>{_thermostatNode.SetValue((float)sender.GetValue());};
			_thermostatGfx.onClickComponentCallback += onBuildOptions;
			
			_thermostatGfx.baseItemRow.isTimed = _thermostatNode.isTimed;
			_thermostatNode.onTimerChangeCallback += onTimerChange;
			
			// Initial sync of the hide and disable flags, done after subscribing so later changes
			// are also caught.
			onGuiBehaviourChangeCallback(_thermostatNode);
		}
	}
	
	public syvelin.Eden.SceneGraph.Thermostat ThermostatNode{
		get{return _thermostatNode;}
	}
	
	public syvelin.Unity.IEveClientController Eve{
		get{return _eve;}
	}
	
	public syvelinIGui3dEveRowTunerProController ThermostatGfx{
		get{return _thermostatGfx;}
	}
	
	public syvelinIGui3dBaseController baseGfx{
		get{return _thermostatGfx;}
	}
	
	/// <summary>
	/// Falls back to "-1" when no node is bound, for example after Destroy.
	/// </summary>
	public string referenceID{
		get{
			if(_thermostatNode !=null){
				return _thermostatNode.reference;
			}
			return "-1";
		}
	}
	
	/// <summary>
	/// Detaches from the edit-mode event and the node's callbacks before nulling the references, so
	/// later node events do not reach a torn-down controller; an open timer editor is also
	/// destroyed.
	/// </summary>
	public void Destroy(){
		msUtility.onChangeEditMode -= onChangeEditMode;
		
		if(_thermostatNode != null){
			_thermostatNode.onValueChangeCallback -= onValueChangeCallback;
			_thermostatNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;	
			_thermostatNode.onTimerChangeCallback -= onTimerChange;		
		}
		
		if(_timerGfx != null){
			GameObject.Destroy(_timerGfx.item.gameObject);
			_timerGfx = null;
		}
		_eve = null;
		_thermostatNode = null;
		_thermostatGfx = null;
	}
	
	
	public void UpdatePresentation(){
		if(_thermostatGfx != null)
			this._thermostatGfx.Update();
	}
	
	//--------------------------------------------------------------------
	// CHANGE ENABLED
	//--------------------------------------------------------------------
	private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender){
		// Mirrors the node's hide and disable flags onto the widget.
		_thermostatGfx.IsHide = sender.isHide;
		_thermostatGfx.IsDisable = sender.isDisable;
	}
	
	//--------------------------------------------------------------------
	// CHANGE VALUE
	//--------------------------------------------------------------------
	private void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger){
		// Returns early once Destroy has nulled any of the three references.
		if(!isValid()) return;
		Thermostat thermostatNode = sender as Thermostat;
		switch(eChanger){
			// Model means the change started on this side, so it is sent to eve and the feedback
			// bar stays up until a reply.
			case EChanger.Model:
					_eve.DispatchNodeValue(sender);
					_thermostatGfx.isFeedbackBarVisible = true;
				break;

			case EChanger.Eve:
					// Eve means a reply or remote update: the bar follows isWaitingResponse and
					// the widget shows the rounded incoming value.
					_thermostatGfx.isFeedbackBarVisible = _thermostatNode.isWaitingResponse;
					_thermostatGfx.SetValue(msUtility.RoundWithStep(thermostatNode.value, thermostatNode.step, 6) );
				break;
		}		
	}

	//--------------------------------------------------------------------
	// THERMOSTAT OPTIONS
	//--------------------------------------------------------------------
	void onBuildOptions(){
		// Row clicks do something only in Timer and EditUI modes; other modes fall through.
		switch(msUtility.editMode){
			case EEditMode.Timer:
					
					// Editor edits act on this copy, never on the node's timers directly; each
					// change is pushed back with SetTimer.
					timers = new SceneWeekTimerCollection(_thermostatNode.GetTimers());
					_timerGfx = msFactory.CreateTimer("_timer_"+_thermostatGfx.baseItemRow.label);
					// The editor spans the camera's view width and the app height, is aligned
					// top-left, and sits at z -1 so it draws in front of the row.
					_timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
					_timerGfx.item.AlignToScreen( syvelinAlignUtility.EMode.TopLeft);
					_timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
					// Re-applies the same size, alignment and depth whenever the screen changes.
					_timerGfx.item.onScreenChangedCallback += (float w, float h)=>{
						_timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
						_timerGfx.item.AlignToScreen( syvelinAlignUtility.EMode.TopLeft);
						_timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
					};
					_timerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer)=>{_timerGfx.item.layer = Obj.layer;};
					_timerGfx.item.onTransparencyCallback += (transparency)=>{_timerGfx.item.transparency = transparency;};
					_timerGfx.item.layer = _thermostatGfx.item.layer;
					
					_timerGfx.label = _thermostatGfx.baseItemRow.label;
				
					foreach(string item in msUtility.timers){
						_timerGfx.AddTimer(item);
					}
					// Index 0 selects the first timer name from msUtility.timers; every callback
					// below does nothing while currentTimer is -1.
					_timerGfx.currentTimer = 0;
					// Builds one summary per event of the selected timer that matches the current
					// day mask; it serves both day selection and rebuilds.
					syvelinGui3dEveTimerProControllerEvent onDayChangedCallback = delegate(syvelinIGui3dEveTimerProController sender){
						if(sender.currentTimer > -1){
							syvelin.Eden.SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
							List<syvelin.Eden.SceneWeekTimer.Event> events = oTimer.GetEventsByDaysMask((byte)sender.currentDayMask);
							for(int i = 0; i < events.Count; i++){
								syvelin.Eden.SceneWeekTimer.Event oEvent = events[i];
								// Bit 128 of daysMask marks an active event, so the last argument
								// is true only when that bit is clear. For example, mask 131 has
								// the bit set and passes false.
								syvelinIGui3dEveEventSummaryProController eventSummaryGfx= sender.AddEvent(oEvent.daysMask, oEvent.hour, oEvent.minutes, (oEvent.daysMask & 128)==128?false:true);
								sender.SetEventUserData(eventSummaryGfx, oEvent);
								
								// Event values are stored as strings and parsed as a byte;
								// byte.Parse throws on text that is not a number from 0 to 255.
								byte value = byte.Parse(oEvent.value);
								// Each summary gets its own tuner clone showing that event's
								// value.
								var oComponent =CloneComponent();
								oComponent.SetValue(value);
								eventSummaryGfx.AddComponent(oComponent);
								
								eventSummaryGfx.Update();
							}
						}
					};		
					
					_timerGfx.onDayCallback += onDayChangedCallback;
					_timerGfx.onDayRebuildCallback += onDayChangedCallback;
					_timerGfx.onCreateEventSummary+=(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)=>{
						if(sender.currentTimer > -1){
							// The enabled flag is folded back into bit 128. For example, days mask
							// 5, not disabled, becomes 5 | 128 = 133.
							byte daysMask = (byte)summary.maskDays;
							daysMask =(byte)(daysMask | (summary.disable?0:128));
							
							var timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
							// New events start with the value "0"; the event object is stored as
							// the summary's user data so later callbacks can find it.
							syvelin.Eden.SceneWeekTimer.Event oEvent = timerWeek.AddEvent(summary.hours, summary.minutes, 0, daysMask, "0");
							sender.SetEventUserData(summary, oEvent);
							
							// The whole modified week is handed to the node, which reports it
							// through onTimerChange.
							_thermostatNode.SetTimer(timerWeek);
						}
					};
					
					_timerGfx.onEventRemoveCallback+=(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)=>{
						if(sender.currentTimer > -1){
							SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
							// User data links each summary to its event; a summary without one is
							// ignored.
							syvelin.Eden.SceneWeekTimer.Event oEvent = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if(oEvent != null){
								oTimer.RemoveEvent(oEvent);
								_thermostatNode.SetTimer(oTimer);
							}
						}
					};
					
					_timerGfx.onEventEditCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit,  syvelinIGui3dEveEventSummaryProController summary)=>{
						if(sender.currentTimer > -1){
							int daysMask = edit.maskDays;
							// The days come from the editor dialog, but the active bit comes from
							// the summary's disable flag.
							if(summary.disable) daysMask &= ~(int)128;
							else daysMask |= (int)128;	
							
							syvelin.Eden.SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
							syvelin.Eden.SceneWeekTimer.Event oEvent = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if(oEvent != null){
								string value = oEvent.value;
								// Events are replaced rather than changed in place: remove, then
								// add with the old value, then rebind the summary to the new event
								// object.
								oTimer.RemoveEvent(oEvent);
								oEvent = oTimer.AddEvent(edit.hours, edit.minutes, 0, (byte)daysMask, value);
		
								sender.SetEventUserData(summary, oEvent);
								
								_thermostatNode.SetTimer(oTimer);
							}
						}	
					};
					
					_timerGfx.onEventEditValueCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)=>{
						if(sender.currentTimer > -1){
							syvelin.Eden.SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
							syvelin.Eden.SceneWeekTimer.Event oEvent = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if(oEvent != null){
								// A value edit keeps the hour, minutes and days mask and replaces
								// only the value with the summary's current value.
								byte hour = oEvent.hour;
								byte minutes = oEvent.minutes;
								byte daysMask = oEvent.daysMask;
								oTimer.RemoveEvent(oEvent);
								oEvent = oTimer.AddEvent(hour, minutes, 0, daysMask, summary.GetValue());
		
								sender.SetEventUserData(summary, oEvent);
								
								_thermostatNode.SetTimer(oTimer);
							}
						}	
					};
					
					_timerGfx.onEventStateCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)=>{
						if(sender.currentTimer > -1){
							// A state toggle rebuilds the event from the summary's own days and
							// time, with bit 128 set again from its disable flag.
							int daysMask = summary.maskDays;
							if(summary.disable) daysMask &= ~(int)128;
							else daysMask |= (int)128;	
							
							syvelin.Eden.SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);

							syvelin.Eden.SceneWeekTimer.Event oEvent = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if(oEvent != null){
								string value = oEvent.value;
								oTimer.RemoveEvent(oEvent);
								
								oEvent = oTimer.AddEvent(summary.hours, summary.minutes, 0, (byte)daysMask, value);
								sender.SetEventUserData(summary, oEvent);
							
								_thermostatNode.SetTimer(oTimer);
							}
						}
					};
			
					// Assigned with =, so closing the editor replaces any earlier back handler; it
					// destroys the editor and clears _timerGfx.
					_timerGfx.onBackCallback = delegate(syvelinIGui3dEveTimerProController sender){
						GameObject.Destroy(_timerGfx.item.gameObject);
						_timerGfx = null;
					};

					// A single event-edit dialog shared by the editor; back and delete only hide
					// it.
					syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
					oEventGfx.onBackCallback += delegate(syvelinIGui3dEventProController senders) { oEventGfx.item.Show(false, true, 0,true); };
					oEventGfx.onDeleteCallback += delegate(syvelinIGui3dEventProController senders) {oEventGfx.item.Show(false, true, 0,true); };
					oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
					oEventGfx.item.AlignToScreen( syvelinAlignUtility.EMode.Center);
					// The dialog sits 0.1 in front of the timer editor's depth, and this offset is
					// kept on screen changes.
					oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
					oEventGfx.item.onScreenChangedCallback = (float w, float h)=>{
						oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
						oEventGfx.item.AlignToScreen( syvelinAlignUtility.EMode.Center);
						oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
					};		
					// Starts inactive until the timer editor shows it.
					oEventGfx.item.isActive = false;
					
					_timerGfx.SetEventController(oEventGfx);

					oEventGfx.Update();
					// The editor opens on today with its event summaries cleared and dispatched
					// again.
					_timerGfx.SelectToday();
					_timerGfx.RemoveAllEvents();
					_timerGfx.DispatchEvents();
					_timerGfx.Update();
				break;
			case EEditMode.EditUI:
					var mvController = new editUIMVController(_thermostatNode, _thermostatGfx, true);
					mvController.onRemoveClicked = (sender)=>{
						// Removes the node from its parent, then asks the scene controller, if one
						// was given, to refresh the current view.
						_thermostatNode.parent.RemoveChild(_thermostatNode);
						if(_msSceneController != null) _msSceneController.RefreshCurrentNode();
					};
				break;			
		}
		
	}
	
	//--------------------------------------------------------------------
	// CHANGE TIEMR
	//--------------------------------------------------------------------
	private void onTimerChange(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneWeekTimer oTimer, EChanger eChanger){
		// The row's timed marker and the editor's feedback bar are refreshed on every timer
		// change, whatever its source.
		_thermostatGfx.baseItemRow.isTimed = _thermostatNode.isTimed;
		if(_timerGfx != null){
			_timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
		}
		
		switch(eChanger){
			case EChanger.Model:
					// Local timer edits are sent to eve.
					_eve.DispatchTimer(oTimer);
					break;
			case EChanger.Eve:
					// An incoming timer replaces the local copy so later edits start from it; if
					// the editor is open its summaries are rebuilt.
					timers = new SceneWeekTimerCollection(sender.GetTimers());
					if(_timerGfx != null){
						_timerGfx.RemoveAllEvents();
						_timerGfx.DispatchEvents();
						_timerGfx.Update();
					}
				break;
		}
	}
	
	
	
	//--------------------------------------------------------------------
	// CLONE COMPONENT  
	//--------------------------------------------------------------------
	syvelinIGui3dEveRowTunerProController CloneComponent(){
		// Builds a summary-sized tuner with the row's range, step, digits and unit, borderless and
		// in SummaryStyle; zHeigthNumericPad -2 sets its numeric pad's depth.
		syvelinIGui3dEveRowTunerProController oComponentGfx = msFactory.CreateTuner(_thermostatGfx.baseItemRow.label);
		oComponentGfx.increment = _thermostatGfx.increment;
		oComponentGfx.maxValue = _thermostatGfx.maxValue;
		oComponentGfx.minValue = _thermostatGfx.minValue;
		oComponentGfx.numberOfDigit = _thermostatGfx.numberOfDigit;
		
		oComponentGfx.measurementUnit = _thermostatGfx.measurementUnit;
		oComponentGfx.zHeigthNumericPad = -2;
		oComponentGfx.SetValue(_thermostatGfx.GetValue());
		oComponentGfx.baseItemRow.withoutBackground = true;
		oComponentGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
		return oComponentGfx;
	}
	
	void onChangeEditMode(EEditMode mode){
		// Info, Normal and Recording turn timer mode off; Timer and EditUI turn it on; any other
		// mode leaves it as it is.
		switch(mode){
				case EEditMode.Info:
						if(_thermostatGfx != null)
							_thermostatGfx.isTimerMode = false;
						break;
				case EEditMode.Normal:
						if(_thermostatGfx != null)
							_thermostatGfx.isTimerMode = false;
						break;
				case EEditMode.Recording:
						if(_thermostatGfx != null)
							_thermostatGfx.isTimerMode = false;
						break;
				case EEditMode.Timer:
				case EEditMode.EditUI:
						if(_thermostatGfx != null)
							_thermostatGfx.isTimerMode = true;
						break;
		}
	}
	
	/// <summary>
	/// True only while the widget, the eve client and the node are all set, which holds from
	/// construction until Destroy.
	/// </summary>
	bool isValid(){
		return 	_thermostatGfx != null &&
				_eve != null &&
				_thermostatNode != null;
	}
}
