/*
 * Binds one Tuner scene node to its 3D tuner row and to the eve client, keeping value, visibility,
 * timed flag and edit mode in step in both directions. The constructor subscribes to node and
 * edit-mode events, and Destroy removes those subscriptions, so each instance has to be destroyed
 * once it is dropped. Node changes tagged Model are sent to eve, and changes tagged Eve are pushed
 * into the row. Clicking the row opens one of two things, depending on the global edit mode: a
 * weekly timer panel, whose callbacks rewrite events in a shared timers collection and hand the
 * timer back to the node, or the edit-UI controller.
 */
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using System.Collections.Generic;
using Gui = syvelin.Unity.Gui;

public class tunerMVController : IBaseMVController
{
	// Properti Node da VIEW
	private Tuner _tunerNode;
	/// <summary>
	/// Client used to dispatch node values and timers; Destroy clears it, after which isValid
	/// returns false.
	/// </summary>
	private IEveClientController _eve;
	
	private syvelinIGui3dEveRowTunerProController _tunerGfx;
	/// <summary>
	/// Weekly timer panel; it is non-null only while a panel opened from onBuildOptions is on
	/// screen.
	/// </summary>
	private syvelinIGui3dEveTimerProController _timerGfx;
	/// <summary>
	/// Working copy of the node's timers that the panel callbacks edit; it is replaced each time
	/// the panel opens and on every timer change that comes from eve.
	/// </summary>
	private SceneWeekTimerCollection timers;
	
	// Properti di Mediator
	private msSceneController _msSceneController;
	
	public tunerMVController(Tuner tunerNode, IEveClientController  eve, syvelinIGui3dEveRowTunerProController tunerGfx, msSceneController msSceneController = null)
	{
		_tunerNode = tunerNode;
		_eve = eve;
		_tunerGfx = tunerGfx;
		_msSceneController = msSceneController;
		
		// Applies the current mode before subscribing, so the row starts in the right timer mode.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += onChangeEditMode;
		
		if (_tunerNode != null && _tunerGfx != null)
		{						
			// Shows the feedback bar at once if the node is still waiting for a reply.
			_tunerGfx.isFeedbackBarVisible = _tunerNode.isWaitingResponse;
			
			_tunerNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;			
			_tunerNode.onValueChangeCallback += onValueChangeCallback;
						
			// The row shows the node value rounded to the node's step and digits, the same
			// rounding that is used for eve updates.
			_tunerGfx.SetValue( msUtility.RoundWithStep(_tunerNode.value, _tunerNode.step, _tunerNode.digits));
			_tunerGfx.onValueChangeCallback += delegate(syvelinIGui3dEveRowTunerProController sender)
			{
				_tunerNode.SetValue((float)sender.GetValue());
			};
			
			_tunerGfx.onClickComponentCallback += onBuildOptions;
			
			_tunerGfx.baseItemRow.isTimed = _tunerNode.isTimed;
			_tunerNode.onTimerChangeCallback += onTimerChange;
			
			// Copies the node's current hide and disable flags before any change event arrives.
			onGuiBehaviourChangeCallback(_tunerNode);
		}
	}
	
	public Tuner TunerNode
	{
		get { return _tunerNode; }
	}
	
	public IEveClientController Eve
	{
		get { return _eve; }
	}
	
	public syvelinIGui3dEveRowTunerProController TunerGfx
	{
		get { return _tunerGfx;}
	}
	
	public syvelinIGui3dBaseController baseGfx
	{
		get { return _tunerGfx; }
	}
	
	/// <summary>
	/// Returns "-1" when the controller has no node, for example after Destroy.
	/// </summary>
	public string referenceID
	{
		get
		{
			// Property della view interface
			if (_tunerNode != null) 
				return _tunerNode.reference;
			else
				return "-1";
		}
	}
	
	/// <summary>
	/// Unsubscribes from the edit-mode and node events, destroys an open timer panel and drops the
	/// references; the row's GameObject is not destroyed here.
	/// </summary>
	public void Destroy()
	{
		msUtility.onChangeEditMode -= onChangeEditMode;
		
		if (_tunerNode != null)
		{
			_tunerNode.onValueChangeCallback -= onValueChangeCallback;
			_tunerNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
			_tunerNode.onTimerChangeCallback -= onTimerChange;
		}
		if (_timerGfx != null)
		{
			GameObject.Destroy(_timerGfx.item.gameObject);
			_timerGfx = null;
		}
		_eve = null;
		_tunerNode = null;
		_tunerGfx = null;
	}
	
	public void UpdatePresentation()
	{
		if (_tunerGfx != null)
			_tunerGfx.Update();
	}

	/// <summary>
	/// Mirrors the node's hide and disable flags onto the row. It reads _tunerGfx directly, so it
	/// is only reached through calls made when the row was present.
	/// </summary>
	private void onGuiBehaviourChangeCallback(Base sender)
	{
		_tunerGfx.IsHide = sender.isHide;
		_tunerGfx.IsDisable = sender.isDisable;
	}
	
	/// <summary>
	/// Model means the change started on this side: the value goes to eve and the feedback bar
	/// stays on until a reply. Eve means a reply or a push: the bar follows the node's waiting flag
	/// and the row gets the new rounded value. Any other source is ignored, and so is every call
	/// after Destroy.
	/// </summary>
	private void onValueChangeCallback(Base sender, EChanger eChanger)
	{
		if (!isValid()) return;
		Tuner node = sender  as Tuner;
		
		switch (eChanger)
		{
			case EChanger.Model:
				_eve.DispatchNodeValue(sender);
				_tunerGfx.isFeedbackBarVisible = true;
				break;
			case EChanger.Eve:
				_tunerGfx.isFeedbackBarVisible = node.isWaitingResponse;
				_tunerGfx.SetValue(msUtility.RoundWithStep(node.value, node.step, node.digits));
				break;
		}
	}
	
	/// <summary>
	/// Runs on a row click. In Timer mode it builds a new timer panel each time, in EditUI mode it
	/// opens the edit-UI controller, and in any other mode it does nothing.
	/// </summary>
	private void onBuildOptions()
	{
		// Se il tuner Ã¨ in modalitÃ  timer bisogna aprire la gui con i timers
		// aggiunta supporto EditorMaskinPage
		switch (msUtility.editMode)
		{
			case EEditMode.Timer:
				
				// Snapshot of the node's timers that the panel callbacks below edit in place.
				timers = new SceneWeekTimerCollection(_tunerNode.GetTimers());
				
				_timerGfx = msFactory.CreateTimer("_timer_" + _tunerGfx.baseItemRow.label);
				// The panel spans the camera's world width and the app height, is anchored
				// top-left and is moved to z -1; the same layout is reapplied on every screen
				// change.
				_timerGfx.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
				_timerGfx.item.AlignToScreen( syvelinAlignUtility.EMode.TopLeft );
				_timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1.0f);
				
				_timerGfx.item.onScreenChangedCallback += delegate( float w, float h )
				{
					_timerGfx.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
					_timerGfx.item.AlignToScreen( syvelinAlignUtility.EMode.TopLeft );
					_timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1.0f);
				};
				
				// aggiunta supporto layer
				_timerGfx.item.onLayerChangedCallback += delegate( GameObject Obj, int previousLayer )
				{
					_timerGfx.item.layer = Obj.layer;
				};
				// aggiunta supporto transparency
				_timerGfx.item.onTransparencyCallback += delegate( float transparency )
				{
					_timerGfx.item.transparency = transparency;
				};
				// The panel takes the row's layer; later layer and transparency changes are
				// mirrored by the two handlers above.
				_timerGfx.item.layer = _tunerGfx.item.layer;
				
				_timerGfx.label = _tunerGfx.baseItemRow.label;

				foreach (string timer in msUtility.timers)
					_timerGfx.AddTimer(timer);
					
				// Selects index 0; the callbacks below treat -1 as no timer selected and then do
				// nothing.
				_timerGfx.currentTimer = 0;
				
				// Shared by day selection and day rebuild. For the selected timer it lists the
				// events whose days match currentDayMask and adds one summary per event, each
				// holding a cloned tuner set to that event's value.
				syvelinGui3dEveTimerProControllerEvent timerCallback = delegate(syvelinIGui3dEveTimerProController sender)
				{
					if (sender.currentTimer>-1)
					{
						SceneWeekTimer currentTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						List<SceneWeekTimer.Event> events = currentTimer.GetEventsByDaysMask( (byte)sender.currentDayMask );
						
						for (int j=0; j<events.Count; j++)
						{
							SceneWeekTimer.Event eve = events[j];
							// Bits 0x01 to 0x40 are Monday to Sunday and 0x80 marks an enabled
							// event, so the last argument is false when 0x80 is set and true when
							// it is clear; for example, mask 0x85 is an enabled Monday and
							// Wednesday event.
							syvelinIGui3dEveEventSummaryProController summary = sender.AddEvent(eve.daysMask, eve.hour, eve.minutes, ((eve.daysMask&0x80)==0x80)?false:true);
							// Links the summary to its event so the remove and edit handlers can
							// find it later.
							sender.SetEventUserData(summary, eve );
							
							// The stored value is parsed as a byte, so event values must be
							// integer text in the range 0 to 255.
							byte value = byte.Parse(eve.value);
							
							syvelinIGui3dEveRowTunerProController fieldTuner = CloneComponent();
							fieldTuner.SetValue(value);

							summary.AddComponent(fieldTuner);
							summary.Update();
						}
					}
				};
				
				_timerGfx.onDayCallback += timerCallback;
				_timerGfx.onDayRebuildCallback += timerCallback;
				
				// For a new summary, it combines the summary's day mask with the enabled bit into
				// a fresh event at the summary's time with value "0", links the two and hands the
				// updated timer to the node. For example, days 0x03 that are not disabled give
				// mask 0x83.
				_timerGfx.onCreateEventSummary += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer>-1)
					{
						byte daysMask = (byte)summary.maskDays;
						daysMask |= (byte)((summary.disable)?0:0x80);

						SceneWeekTimer currentTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						SceneWeekTimer.Event eve = currentTimer.AddEvent(summary.hours, summary.minutes, 0, daysMask, "0");
						sender.SetEventUserData(summary, eve);

						_tunerNode.SetTimer(currentTimer);
					}
				};
				
				// Removing a summary deletes its linked event, if there is one, and hands the
				// updated timer to the node.
				_timerGfx.onEventRemoveCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						SceneWeekTimer currentTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						SceneWeekTimer.Event eve = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
						if (eve != null)
						{
							currentTimer.RemoveEvent(eve);
							_tunerNode.SetTimer(currentTimer);
						}
					}
				};
				
				// Events are not edited in place. The old event is removed and a new one is added
				// with the editor's time and days, the old value and the summary's enabled bit;
				// the summary is then relinked, so later handlers find the event that is actually
				// in the timer.
				_timerGfx.onEventEditCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						int daysMask = edit.maskDays;
						if (summary.disable)
							daysMask &=~ 0x80;
						else
							daysMask |= 0x80;
						
						SceneWeekTimer currentTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						SceneWeekTimer.Event eve = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
						if (eve != null)
						{
							string value = eve.value;
							currentTimer.RemoveEvent(eve);
							
							SceneWeekTimer.Event newEvent = currentTimer.AddEvent(edit.hours, edit.minutes, 0, (byte)daysMask, value);
							sender.SetEventUserData(summary, newEvent);
							
							_tunerNode.SetTimer(currentTimer);
						}
					}
				};
				
				// A value change keeps the event's hour, minutes and days and replaces only its
				// value with the summary's value.
				_timerGfx.onEventEditValueCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						SceneWeekTimer currentTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						SceneWeekTimer.Event eve = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
						if (eve != null)
						{
							byte hours = eve.hour;
							byte minutes = eve.minutes;
							byte daysMask = eve.daysMask;

							currentTimer.RemoveEvent(eve);

							SceneWeekTimer.Event newEvent = currentTimer.AddEvent(hours, minutes, 0, daysMask, summary.GetValue());
							sender.SetEventUserData(summary, newEvent);

							_tunerNode.SetTimer(currentTimer);
						}
					}
				};
				
				// Toggling the state rebuilds the event from the summary's time and days, setting
				// 0x80 when the summary is not disabled and clearing it otherwise; for example,
				// days 0x81 with disable set become 0x01.
				_timerGfx.onEventStateCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						int daysMask = summary.maskDays;
						if (summary.disable)
							daysMask &=~ 0x80;
						else
							daysMask |= 0x80;
						
						SceneWeekTimer currentTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						SceneWeekTimer.Event eve = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
						if (eve != null)
						{
							string value = eve.value;
							currentTimer.RemoveEvent(eve);		
							
							SceneWeekTimer.Event newEvent = currentTimer.AddEvent(summary.hours, summary.minutes, 0, (byte)daysMask, value);
							sender.SetEventUserData(summary, newEvent);
							
							_tunerNode.SetTimer(currentTimer);
						}
					}
				};
				
				// Back destroys the panel and clears the field, so onTimerChange stops updating
				// it.
				_timerGfx.onBackCallback = delegate(syvelinIGui3dEveTimerProController sender)
				{
					GameObject.Destroy(_timerGfx.item.gameObject);
					_timerGfx = null;
				};

				// Event editor handed to the panel. It covers the full camera view, is centred,
				// sits 0.1 in front of the panel, starts inactive and is hidden again on back or
				// delete.
				syvelinIGui3dEventProController oEventGfx = Gui.System.CreateEvent();

				oEventGfx.onBackCallback += delegate(syvelinIGui3dEventProController senders) 
				{
					int daysMask = senders.maskDays;
					string days = string.Empty;
					if ((daysMask &0x01)==0x01) days += "MO ";
					if ((daysMask &0x02)==0x02) days += "TU ";
					if ((daysMask &0x04)==0x04) days += "WE ";
					if ((daysMask &0x08)==0x08) days += "TH ";
					if ((daysMask &0x10)==0x10) days += "FR ";
					if ((daysMask &0x20)==0x20) days += "SA ";
					if ((daysMask &0x40)==0x40) days += "SU ";
					oEventGfx.item.Show(false, true); 
				};
				oEventGfx.onDeleteCallback += delegate(syvelinIGui3dEventProController senders) 
				{ 
					oEventGfx.item.Show(false, true);
				};
				
				oEventGfx.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
				oEventGfx.item.AlignToScreen( syvelinAlignUtility.EMode.Center );
				oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
				oEventGfx.item.onScreenChangedCallback = delegate(float w, float h)
				{
					oEventGfx.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
					oEventGfx.item.AlignToScreen( syvelinAlignUtility.EMode.Center );
					oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
				};
				oEventGfx.item.isActive = false;
				
				_timerGfx.SetEventController(oEventGfx);
				
				// workaround
				oEventGfx.Update();
				
				// Selects today and clears any listed summaries before dispatching events, so the
				// panel fills from an empty state.
				_timerGfx.SelectToday();
				_timerGfx.RemoveAllEvents();
				_timerGfx.DispatchEvents();
				
				_timerGfx.Update();
				
				break;
			case EEditMode.EditUI:
				// Remove deletes the node from its parent and, when a scene controller was given,
				// refreshes the current node.
				editUIMVController _editUIMVController = new editUIMVController(_tunerNode, _tunerGfx, true);
				_editUIMVController.onRemoveClicked = delegate(editUIMVController sender) { _tunerNode.parent.RemoveChild(_tunerNode); if (_msSceneController!=null) _msSceneController.RefreshCurrentNode(); };
				
				break;
		}
	}
	
	/// <summary>
	/// Every change refreshes the row's timed flag and, while the panel is open, its feedback bar.
	/// Model changes are sent to eve; Eve changes replace the working timers collection and redraw
	/// an open panel.
	/// </summary>
	private void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
	{
		_tunerGfx.baseItemRow.isTimed = _tunerNode.isTimed;
		
		if (_timerGfx != null)
			_timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
			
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
	
	/// <summary>
	/// Builds a stand-alone tuner for an event summary that uses the row's label, range, increment,
	/// digits and unit, so event values are edited within the same limits as the row; it is drawn
	/// in summary style without a background.
	/// </summary>
	private syvelinIGui3dEveRowTunerProController CloneComponent()
	{
		syvelinIGui3dEveRowTunerProController fieldTuner = msFactory.CreateTuner(_tunerGfx.baseItemRow.label);
		fieldTuner.increment = _tunerGfx.increment;
		fieldTuner.maxValue = _tunerGfx.maxValue;
		fieldTuner.minValue = _tunerGfx.minValue;
		fieldTuner.numberOfDigit = _tunerGfx.numberOfDigit;
		fieldTuner.measurementUnit = _tunerGfx.measurementUnit;
		fieldTuner.zHeigthNumericPad = -2;
		fieldTuner.SetValue(_tunerGfx.GetValue());
		fieldTuner.baseItemRow.withoutBackground = true;
		fieldTuner.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
		
		return fieldTuner;
	}

	/// <summary>
	/// Timer and EditUI switch the row into timer mode; Info, Normal and Recording switch it out;
	/// any other mode leaves it unchanged.
	/// </summary>
	private void onChangeEditMode(EEditMode mode)
	{
		switch (mode)
		{
			case EEditMode.Info:
				if (_tunerGfx != null) _tunerGfx.isTimerMode = false;
				break;
			case EEditMode.Normal:
				if (_tunerGfx != null) _tunerGfx.isTimerMode = false;
				break;
			case EEditMode.Recording:
				if (_tunerGfx != null) _tunerGfx.isTimerMode = false;
				break;
			case EEditMode.Timer:
			case EEditMode.EditUI:
				if (_tunerGfx != null) _tunerGfx.isTimerMode = true;
				break;
		}
	}
	
	/// <summary>
	/// True only while the row, the client and the node are all set; Destroy clears all three.
	/// </summary>
	private bool isValid()
	{
		return _tunerGfx != null && _eve != null && _tunerNode != null;
	}
}
