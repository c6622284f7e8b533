/*
 * Binds a Pulse scene node to an on/off row widget: node values 0 and 1 show as the widget's false
 * and true, and a toggle on the widget writes 1 or 0 back to the node. Node value and timer
 * changes tagged Model are sent to the eve client, while changes tagged Eve refresh the widget. In
 * Timer edit mode a click on the row builds a timer screen. That screen's callbacks edit a local
 * SceneWeekTimerCollection and push each changed timer back into the node. The constructor
 * subscribes to the node and to the static edit-mode event, and Destroy removes those
 * subscriptions and any open timer screen.
 */
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;


public class pulseMVController : IBaseMVController
{
	//----------------------------------------------------------
	// Members
	//----------------------------------------------------------
	private Pulse							_pulseNode;
	/// <summary>
	/// Receives the node value and timer changes whose changer is Model.
	/// </summary>
	private IEveClientController			_eve;
	
	private syvelinIGui3dEveRowPulseProController _pulseGfx;
	/// <summary>
	/// Non-null only while the timer screen built in onBuildOptions is open; the screen's back
	/// callback and Destroy set it back to null.
	/// </summary>
	private syvelinIGui3dEveTimerProController	_timerGfx;

	/// <summary>
	/// Working copy of the node's timers, rebuilt when the timer screen opens and when eve reports
	/// a timer change; every timer-screen callback looks timers up here by the screen's
	/// currentTimer index.
	/// </summary>
	private SceneWeekTimerCollection		timers;
	
	/// <summary>
	/// Optional; used only to refresh the scene after a node is removed in EditUI mode.
	/// </summary>
	private msSceneController				_msSceneController;

	//----------------------------------------------------------
	// Constructors
	//----------------------------------------------------------
	public pulseMVController(Pulse pulseNode,
						   IEveClientController eve,
						   syvelinIGui3dEveRowPulseProController pulseGfx,
						   msSceneController msSceneController = null)
	{
		_pulseNode	= pulseNode;
		_eve		= eve;
		_pulseGfx	= pulseGfx;
		
		_msSceneController = msSceneController;
		
		// Runs before the null check below, so onChangeEditMode guards _pulseGfx itself; it syncs
		// isTimerMode with the current mode before any later mode change arrives.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += new msUtilityEvent(onChangeEditMode);

		// CHECK FOR NULL REFERENCES
		if (_pulseNode != null && _pulseGfx != null)
		{
			// SET SOME SETTINGS
			_pulseGfx.baseItemRow.overflowScale = new Vector3(0.8f, 1);
			_pulseGfx.isFeedbackBarVisible		= _pulseNode.isWaitingResponse;
			_pulseGfx.baseItemRow.isTimed		= _pulseNode.isTimed;
			
			// Destroy removes these with new delegate instances, which C# delegate equality
			// matches because target and method are the same.
			_pulseNode.onGuiBehaviourChangeCallback += new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
			_pulseNode.onValueChangeCallback		+= new Base.PtrOnValueChangeCallback(onValueChangeCallback);

			// INIT WIDGET STATE
			if (_pulseNode.value == 0)
				_pulseGfx.SetValue(false);
			else if (_pulseNode.value == 1)
				_pulseGfx.SetValue(true);
			
			// CREATE SENDER TO EVE
			_pulseGfx.onValueChangeCallback += delegate(syvelinIGui3dEveRowPulseProController sender)
			{
				// A true widget state writes 1 and any other state writes 0.
				if (_pulseGfx.GetValue() == true)
				{
					_pulseNode.SetValue(1);
				}else{
					_pulseNode.SetValue(0);
				}
			};

			_pulseGfx.onClickComponentCallback		+= new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions);
			_pulseNode.onTimerChangeCallback		+= new Base.PtrOnTimerChangeCallback(onTimerChange);
			
			// INIT GUI BEHAVIOUR
			onGuiBehaviourChangeCallback(_pulseNode);
		}
	}

	//----------------------------------------------------------
	// Properties
	//----------------------------------------------------------
	public Pulse PulseNode
	{
		get{return _pulseNode;}
	}
	
	public IEveClientController Eve
	{
		get{return _eve;}
	}
	
	public syvelinIGui3dEveRowPulseProController PulseGfx
	{
		get{return _pulseGfx;}
	}
	
	public syvelinIGui3dBaseController baseGfx
	{
		get{return _pulseGfx;}
	}
	
	public string referenceID
	{
		get{
			if (_pulseNode != null)
				return _pulseNode.reference;
			// Returned when there is no node, for example after Destroy.
			return "-1";
		}
	}
	
	//----------------------------------------------------------
	// Methods
	//----------------------------------------------------------
	public void Destroy()
	{
		// The static event holds a reference to this controller, so without this line the
		// controller would stay alive and keep reacting to mode changes.
		msUtility.onChangeEditMode -= new msUtilityEvent(onChangeEditMode);
		
		if (_pulseNode != null){
			_pulseNode.onValueChangeCallback		-= new Base.PtrOnValueChangeCallback(onValueChangeCallback);
			_pulseNode.onGuiBehaviourChangeCallback	-= new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
			_pulseNode.onTimerChangeCallback		-= new Base.PtrOnTimerChangeCallback(onTimerChange);
		}

		if (_timerGfx != null){
			GameObject.Destroy(_timerGfx.item.gameObject);
			_timerGfx = null;
		}

		// Once these are null, isValid fails and any late value callback returns early.
		_eve		= null;
		_pulseNode	= null;
		_pulseGfx	= null;
	}

	public void UpdatePresentation()
	{
		if (_pulseGfx != null)
			_pulseGfx.Update();
	}
	
	//----------------------------------------------------------
	// EVENTS
	//----------------------------------------------------------
	private void onGuiBehaviourChangeCallback(Base sender)
	{
		_pulseGfx.IsHide	= sender.isHide;
		_pulseGfx.IsDisable	= sender.isDisable;
	}

	/// <summary>
	/// A Model change is a local change: it is sent to eve and the feedback bar is shown while the
	/// reply is pending. An Eve change sets the bar from isWaitingResponse and redraws the toggle
	/// from the node value.
	/// </summary>
	private void onValueChangeCallback(Base sender, EChanger eChanger)
	{
		if (!isValid())
			return;

		Pulse pulseNode = sender as Pulse;
	
		switch (eChanger)
		{
			case syvelin.Eden.SceneGraph.EChanger.Model:
			
				_eve.DispatchNodeValue(sender);
				
				_pulseGfx.isFeedbackBarVisible = true;
			
				break;
			case syvelin.Eden.SceneGraph.EChanger.Eve:
			
				_pulseGfx.isFeedbackBarVisible = pulseNode.isWaitingResponse;
			
				if (pulseNode.value == 0)
					_pulseGfx.SetValue(false);
				else if (pulseNode.value == 1)
					_pulseGfx.SetValue(true);
			
				break;			
		}
	}
	
	/// <summary>
	/// In Timer mode this builds the timer screen and its event editor, in EditUI mode it opens an
	/// edit controller, and in other modes it does nothing.
	/// </summary>
	private void onBuildOptions()
	{
		switch (msUtility.editMode)
		{
			case EEditMode.Timer:
				
				timers = new SceneWeekTimerCollection(_pulseNode.GetTimers());
				
				// Sizes the screen to the full camera width and app height, aligns it top-left and
				// forces z to -1; the screen-change handler repeats these three steps so the
				// layout holds after a resize.
				_timerGfx = msFactory.CreateTimer("_timer_"+_pulseGfx.baseItemRow.label);
				
				_timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,msScreen.AppHeight);
				_timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
				_timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x,_timerGfx.item.transform.localPosition.y,-1f);
				
				_timerGfx.item.onScreenChangedCallback += delegate(float w, float h){
					_timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,msScreen.AppHeight);
					_timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
					_timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x,_timerGfx.item.transform.localPosition.y,-1f);					
				};
				
				_timerGfx.item.onLayerChangedCallback	+= delegate(GameObject Obj, int previousLayer){
					_timerGfx.item.layer	= Obj.layer;
				};
				
				_timerGfx.item.onTransparencyCallback	+= delegate(float transparency){
					_timerGfx.item.transparency = transparency;
				};

				_timerGfx.item.layer = _pulseGfx.item.layer;
				
				// SET LABEL
				_timerGfx.label = _pulseGfx.baseItemRow.label;
				
				// The screen's timer indices are later used with GetTimerWeekByIndex, so the order
				// of msUtility.timers has to match the order of the collection.
				foreach (string ntTimer in msUtility.timers)
				{
					_timerGfx.AddTimer(ntTimer);
				}
				
				_timerGfx.currentTimer = 0;
				
				// Lists the events of the selected timer that match the selected day mask. For
				// each one it adds a summary, stores the event as the summary's user data and
				// attaches a cloned pulse widget set to off.
				syvelinGui3dEveTimerProControllerEvent onDayHandler = delegate(syvelinIGui3dEveTimerProController sender)
				{
					if (sender.currentTimer > -1)
					{
						SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						
						var oEvents = oTimer.GetEventsByDaysMask((byte)sender.currentDayMask);
						
						for ( int i = 0; i < oEvents.Count; i++)
						{
							SceneWeekTimer.Event oEvent = oEvents[i];
							
							// Bit 128 marks an enabled event, so the last argument is true only
							// when that bit is clear; for example a daysMask of 0x83 is Monday and
							// Tuesday, enabled.
							syvelinIGui3dEveEventSummaryProController summary = sender.AddEvent(oEvent.daysMask,oEvent.hour,oEvent.minutes,((oEvent.daysMask & 128) == 128)?false:true);
							
							sender.SetEventUserData(summary,oEvent);
							
							// summary component
							syvelinIGui3dEveRowPulseProController summaryComponent = CloneComponent();
							
							summaryComponent.SetValue(false);
							
							summary.AddComponent(summaryComponent);
							
							summary.Update();
						}
					}
				};
				
				_timerGfx.onDayCallback			+= onDayHandler;
				_timerGfx.onDayRebuildCallback	+= onDayHandler;
				
				_timerGfx.onCreateEventSummary	+= delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						// Sets bit 128 for an enabled summary; for example maskDays 0x05 with
						// disable false becomes 0x85.
						byte maskDays = (byte)summary.maskDays;
						
						maskDays |= (byte)((summary.disable == true)?0:128);
						
						SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						
						SceneWeekTimer.Event oEvent = oTimer.AddEvent(summary.hours,summary.minutes,0,maskDays,"1");
						
						// This user-data link is how the remove, edit and state callbacks find the
						// event later.
						sender.SetEventUserData(summary,oEvent);
						
						// The whole timer is handed back to the node, which reports it through
						// onTimerChange.
						_pulseNode.SetTimer(oTimer);
					}
				};
				
				_timerGfx.onEventRemoveCallback	+= delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						
						SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
						
						if (oEvent != null)
						{
							oTimer.RemoveEvent(oEvent);
							
							_pulseNode.SetTimer(oTimer);
						}
					}
				};
				
				// Replaces the event by removing it and adding a new one with the editor's time
				// and days. Bit 128 follows the summary's disable state: for example edit.maskDays
				// 0x81 on a disabled summary becomes 0x01. The user data is then rebound to the
				// new event.
				_timerGfx.onEventEditCallback	+= delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						int maskDays = edit.maskDays;
						
						if (summary.disable == true)
							maskDays &= ~128;
						else
							maskDays |= 128;
						
						SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						
						SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
						
						if (oEvent != null)
						{
							oTimer.RemoveEvent(oEvent);
							
							SceneWeekTimer.Event newEvent = oTimer.AddEvent(edit.hours,edit.minutes,0,(byte)maskDays,"1");
							
							sender.SetEventUserData(summary,newEvent);
							
							_pulseNode.SetTimer(oTimer);
						}
					}
				};
				
				// Swaps the event for a new one with the same hour, minutes and day mask, then
				// pushes the timer again.
				_timerGfx.onEventEditValueCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						
						SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
						
						if (oEvent != null)
						{
							byte hour		= oEvent.hour;
							byte minutes	= oEvent.minutes;
							byte maskDays	= oEvent.daysMask;
						
							oTimer.RemoveEvent(oEvent);

							SceneWeekTimer.Event newEvent = oTimer.AddEvent(hour,minutes,0,maskDays,"1");
							
							sender.SetEventUserData(summary,newEvent);
							
							_pulseNode.SetTimer(oTimer);
						}
					}
				};
				
				// Same replace-and-rebind as the edit callback, but hour, minutes and days come
				// from the summary instead of the editor.
				_timerGfx.onEventStateCallback	+= delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						int maskDays = summary.maskDays;
						
						if (summary.disable == true)
							maskDays &= ~128;
						else
							maskDays |= 128;
						
						SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						
						SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
						
						if (oEvent != null)
						{
							oTimer.RemoveEvent(oEvent);
							
							SceneWeekTimer.Event newEvent = oTimer.AddEvent(summary.hours,summary.minutes,0,(byte)maskDays,"1");
							
							sender.SetEventUserData(summary,newEvent);
							
							_pulseNode.SetTimer(oTimer);
						}
					}
				};
				
				// Plain assignment, so this replaces any earlier back handler rather than adding
				// to it.
				_timerGfx.onBackCallback = delegate(syvelinIGui3dEveTimerProController sender)
				{
					GameObject.Destroy(_timerGfx.item.gameObject);
					
					_timerGfx = null;
				};
				
				// Event GFX				
				var oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
				
				oEventGfx.onBackCallback	+= delegate(syvelinIGui3dEventProController senders)
				{
					int maskDays		= senders.maskDays;
						
					string mask = string.Empty;
					
					if ((maskDays & 0x01) == 0x01)
						mask += "MO ";
					if ((maskDays & 0x02) == 0x02)
						mask += "TU ";
					if ((maskDays & 0x04) == 0x04)
						mask += "WE ";
					if ((maskDays & 0x08) == 0x08)
						mask += "TH ";
					if ((maskDays & 0x10) == 0x10)
						mask += "FR ";
					if ((maskDays & 0x20) == 0x20)
						mask += "SA ";
					if ((maskDays & 0x40) == 0x40)
						mask += "SU ";

					// Both callbacks of the event editor end by hiding it.
					oEventGfx.item.Show(false,true,0f,true);
				};
				
				oEventGfx.onDeleteCallback	+= delegate(syvelinIGui3dEventProController senders)
				{
					oEventGfx.item.Show(false,true,0f,true);
				};
				
				oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
				
				oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				
				// Full camera size, centered, with z set 0.1 below the timer screen's; the
				// screen-change handler recomputes all three.
				oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x,oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z -0.1f);
				
				oEventGfx.item.onScreenChangedCallback = delegate(float w, float h){
					oEventGfx.item.size 				= new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
					oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
					oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x,oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z -0.1f);				
				};
				
				// Starts inactive, and is handed to the timer screen so the screen can open it.
				oEventGfx.item.isActive = false;
				
				_timerGfx.SetEventController(oEventGfx);
				
				oEventGfx.Update();
				
				//-------------------------------------------------------------

				_timerGfx.SelectToday();
				
				// The same clear, dispatch and update sequence as onTimerChange runs after an Eve
				// update.
				_timerGfx.RemoveAllEvents();
				
				_timerGfx.DispatchEvents();
				
				_timerGfx.Update();
			
				break;
				
			case EEditMode.EditUI:

				var editController = new editUIMVController(_pulseNode,_pulseGfx, true);
				
				editController.onRemoveClicked = delegate(editUIMVController sender)
				{
					// The remove button detaches the node from its parent and refreshes the scene
					// controller when one was supplied.
					_pulseNode.parent.RemoveChild(_pulseNode);
					
					if (_msSceneController != null)
						_msSceneController.RefreshCurrentNode();
				};
				
				break;
		}
	}
	
	/// <summary>
	/// Updates the row's timed flag and, if the screen is open, its feedback bar. A Model change is
	/// sent to eve. An Eve change rebuilds the working collection from the node, so indices now
	/// point at fresh timer objects, and redraws any open screen.
	/// </summary>
	private void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
	{
		_pulseGfx.baseItemRow.isTimed = _pulseNode.isTimed;

		if (_timerGfx != null)
			_timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
		
		switch (eChanger)
		{
			case syvelin.Eden.SceneGraph.EChanger.Model:
				_eve.DispatchTimer(oTimer);
				break;
				
			case syvelin.Eden.SceneGraph.EChanger.Eve:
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
	/// Builds a separate pulse widget with this row's label, icon and value, no background and the
	/// summary style, used as the component on each event summary.
	/// </summary>
	private syvelinIGui3dEveRowPulseProController CloneComponent()
	{
		var subComponent = msFactory.CreatePulse(_pulseGfx.baseItemRow.label);
		
		subComponent.SetIcon(_pulseGfx.GetIcon());
		subComponent.SetValue(_pulseGfx.GetValue());
		
		subComponent.baseItemRow.withoutBackground = true;
		
		subComponent.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
					
		return subComponent;
	}
	
	private void onChangeEditMode(EEditMode mode)
	{
		switch (mode)
		{
			// Info, Normal and Recording turn timer mode off, Timer and EditUI turn it on, and any
			// other mode leaves it unchanged.
			case EEditMode.Info:
				if (_pulseGfx != null)
					_pulseGfx.isTimerMode = false;
				break;
			case EEditMode.Normal:
				if (_pulseGfx != null)
					_pulseGfx.isTimerMode = false;
				break;
			case EEditMode.Recording:
				if (_pulseGfx != null)
					_pulseGfx.isTimerMode = false;
				break;
			case EEditMode.Timer:
			case EEditMode.EditUI:
				if (_pulseGfx != null)
					_pulseGfx.isTimerMode = true;
				break;
		}
	}
	
	private bool isValid()
	{
		// False after Destroy or when the constructor received null references.
		return (_pulseGfx != null && _eve != null && _pulseNode != null);
	}
}
