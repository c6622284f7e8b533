/*
 * Binds one Lock scene node to its 3D GUI row and to the Eve client, passing value, visibility and
 * weekly-timer changes between them. The constructor syncs the row with the node and subscribes to
 * both sides. After that, a toggle on the row is written to the node. The node's callbacks then
 * send the change to Eve when the model caused it, or redraw the row when Eve did. In Timer mode a
 * click builds a full-screen timer editor over the `timers` collection, and each edit rewrites a
 * week and hands it to the node. Destroy must be called to remove the subscriptions and tear down
 * any open timer view.
 */
using System;
using System.Collections.Generic;
using syvelin.Unity;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Implements IBaseMVController for lock rows; all three references can be null, and each entry
/// point checks for null before using them.
/// </summary>
public class lockMVController : IBaseMVController
{
	#region Encapsulamiento

	public Lock LockNode
	{
		get{ return _lockNode; }
	}

	public IEveClientController Eve
	{
		get{ return _eve; }
	}

	public syvelinIGui3dEveRowLockProController LockGfx
	{
		get{ return _lockGfx; }
	}

	public syvelinIGui3dBaseController baseGfx
	{
		get{ return _lockGfx; }
	}
	
	/// <summary>
	/// Falls back to "-1" when the node is null, which includes every call after Destroy.
	/// </summary>
	public string referenceID {
		get{
			if (_lockNode != null)
				return _lockNode.reference;
			return "-1";
		}
	}
	
	#endregion

	/// <summary>
	/// lockNode, eve and lockGfx are the required collaborators; msSceneController is only used to
	/// refresh the scene after a node is removed in EditUI mode.
	/// </summary>
	public lockMVController (Lock lockNode, IEveClientController eve, syvelinIGui3dEveRowLockProController lockGfx, msSceneController msSceneController = null)
	{
		_lockNode = lockNode;
		_eve = eve;
		_lockGfx = lockGfx;
		_msSceneController = msSceneController;

		// Applies the current mode first so the row is correct before any later mode change fires;
		// the subscription below compares equal to the one removed in Destroy.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += new msUtilityEvent(onChangeEditMode);

		// Without both the node and the row nothing else is wired, so such a controller only
		// follows mode changes.
		if (_lockNode != null && _lockGfx != null) {
			_lockGfx.isFeedbackBarVisible = _lockNode.isWaitingResponse;
			_lockGfx.baseItemRow.isTimed = _lockNode.isTimed;
			_lockGfx.text.text = _lockNode.name;
			_lockGfx.text.Update ();
			// The row holds a hash of the node's password, not the password itself; CloneComponent
			// does the same for summary copies.
			_lockGfx.password = msUtility.CalculateMD5Hash(_lockNode.password);

			//MV - VC
			_lockGfx.onValueChangeCallback += delegate(syvelinIGui3dEveRowLockProController sender) {
				// Turns the row's boolean into the node's byte value, true to 1 and false to 0, so
				// a user toggle reaches the model and comes back through onValueChangeCallback.
				if (sender.GetValue())
					_lockNode.SetValue((byte)1);
				else
					_lockNode.SetValue((byte)0);
			};

			_lockGfx.onClickComponentCallback += onBuildOptions;	
			
			// Only 0 and 1 are mapped; any other stored value leaves the row in its default state.
			if (_lockNode.value == 0)
				_lockGfx.SetValue(false);
			else if (_lockNode.value == 1)
				_lockGfx.SetValue (true);


			//EVE - MODELO
			_lockNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
			_lockNode.onValueChangeCallback += onValueChangeCallback;
			_lockNode.onTimerChangeCallback += onTimerChange;
			// Called once by hand so the row picks up the node's current hide and disable flags
			// without waiting for a change.
			onGuiBehaviourChangeCallback(_lockNode);
		}
	}
	
	/// <summary>
	/// Raises the lock behaviour change callback.
	/// Esta funcion parsea del modelo a las graficas
	/// el cambio de disable a hide.
	/// <param name="sender">Parametro que indica cual es el sender.</param>
	/// </summary>
	#region Llamado por el modelo

	void onGuiBehaviourChangeCallback(Base sender)
	{
		// Copies both flags every time, so the row always mirrors the node as a whole rather than
		// only the flag that changed.
		_lockGfx.IsHide = sender.isHide;
		_lockGfx.IsDisable = sender.isDisable;
	}
	
	/// <summary>
	/// Raises the value change callback event.
	/// Esta funcion parsea del modelo a as graficas el cambio
	/// del aspecto visual del lock (valor). Antes de lanzar la funcion
	/// se verifica si el modelo, grafico y controlador son validos
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="eChanger">Set by.</param>
	void onValueChangeCallback(Base sender, EChanger eChanger)
	{
		// Skips the update once Destroy has cleared any reference, or when the constructor got a
		// null collaborator.
		if (!isValid())
			return;

		// Cast to read the Lock-specific waiting and value fields in the Eve branch.
		var lockNode = sender as Lock;
		
		// The changer tells which side caused the change; other changer values are ignored here.
		switch (eChanger) {
		// A local change goes out to Eve, and the feedback bar stays visible until Eve answers.
		case EChanger.Model:
			_eve.DispatchNodeValue(sender);
			_lockGfx.isFeedbackBarVisible = true;
			break;
		// An Eve update redraws the row; the feedback bar follows the node's waiting flag, so it
		// is cleared once the reply is in.
		case EChanger.Eve:
			_lockGfx.isFeedbackBarVisible = lockNode.isWaitingResponse;
			if (lockNode.value == 0)
				_lockGfx.SetValue(false);
			else if (lockNode.value == 1)
				_lockGfx.SetValue (true);
			break;
		}
	}

	#endregion

	/// <summary>
	/// Raises the build options event.
	/// Esta funcion se ejecuta cuando el usuario hace
	/// click en un objeto del editor. 
	/// </summary>
	void onBuildOptions()
	{
		// Reads the global edit mode at click time; in Normal, Info and Recording a click does
		// nothing here.
		switch (msUtility.editMode) 
		{
		case EEditMode.Timer:
			//
			//Rutina para crear el timerGfx y relacionarlo al controlador
			//
			timers = new SceneWeekTimerCollection(_lockNode.GetTimers());
			// A new timer view is created per click and stays in _timerGfx until its back button
			// or Destroy removes it.
			_timerGfx = msFactory.CreateTimer("_timer_" + _lockGfx.baseItemRow.label);

			// Fills the camera's visible width and the app height, anchored top-left, with z set
			// to -1 after alignment; the screen-change handler below repeats the same three steps
			// so the view keeps its size when the screen changes.
			_timerGfx.item.size = new UnityEngine.Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
			_timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
			
			_timerGfx.item.transform.localPosition = new UnityEngine.Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);
			
			_timerGfx.item.onScreenChangedCallback += delegate(float w, float h) {
				_timerGfx.item.size = new UnityEngine.Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
				_timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
				_timerGfx.item.transform.localPosition = new UnityEngine.Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);	
			};
			
			// Keeps the timer view on the same layer and transparency as changes reported to it;
			// it starts on the row's own layer.
			_timerGfx.item.onLayerChangedCallback += delegate(UnityEngine.GameObject Obj,int previousLayer) {
				_timerGfx.item.layer = Obj.layer;
			};
			
			_timerGfx.item.onTransparencyCallback += delegate(float transparency) {
				_timerGfx.item.transparency = transparency;
			};
			
			// The label is also used in the view's object name, so each lock gets its own timer
			// view name.
			_timerGfx.item.layer = _lockGfx.item.layer;
			_timerGfx.label = _lockGfx.baseItemRow.label;
			
			//
			//Recorremos timerController para llenar los tabs
			//
			foreach(string day in msUtility.timers)
				_timerGfx.AddTimer(day);
			
			///Pocicionar al inicio
			_timerGfx.currentTimer = 0;
			
			//
			//Eventos del Gfx Timer (pasadas de dia, rebuild de los dias, modificacion de eventos, crear evento, editar evento, borrar evento.)
			//
			//Evento de cambio de pasadas dias, y reconstruccion de eventos.
			syvelinGui3dEveTimerProControllerEvent dayCallback = delegate(syvelinIGui3dEveTimerProController sender) {
				
				// A negative index means no timer is selected, and every handler below then does
				// nothing.
				if (sender.currentTimer > -1) {
                    SceneWeekTimer week = timers.GetTimerWeekByIndex (sender.currentTimer);
					List<SceneWeekTimer.Event> events = week.GetEventsByDaysMask((byte)sender.currentDayMask);
					
					for(int i=0; i < events.Count; i++)
					{
						SceneWeekTimer.Event busEvent = events[i];
						// The fourth argument is true when bit 7 of the mask is clear and false
						// when it is set; e.g. a mask of 133 (128 + 5) gives false for bit pattern
						// 5.
						syvelinIGui3dEveEventSummaryProController summaryGfx = sender.AddEvent(busEvent.daysMask, busEvent.hour, busEvent.minutes, (busEvent.daysMask & 128) == 128 ? false : true);
						sender.SetEventUserData(summaryGfx, busEvent);
						// The event value must parse as a byte; 0 shows the cloned lock as off and
						// any other number shows it as on.
						byte value = byte.Parse(busEvent.value);
						// Each summary gets its own clone of this row so the list shows the lock
						// state the event will set.
						syvelinIGui3dEveRowLockProController lock_lockGfx = CloneComponent();
						if (value == 0)
							lock_lockGfx.SetValue(false);
						else
							lock_lockGfx.SetValue(true);
						
						summaryGfx.AddComponent(lock_lockGfx);
						summaryGfx.Update();
					}
				}
			};
			// The same handler serves both day changes and rebuilds, which is what RemoveAllEvents
			// plus DispatchEvents below relies on to fill the list.
			_timerGfx.onDayCallback += dayCallback;
			_timerGfx.onDayRebuildCallback += dayCallback;
			
			//Crear un evento resumen, (guardar data)
			_timerGfx.onCreateEventSummary += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
				// Stores a new event in the selected week and keeps it as the summary's user data,
				// so later edit, remove and state handlers can find it.
				if (sender.currentTimer > -1)
				{
					byte daysMask = (byte)summary.maskDays;
					// Sets bit 7 unless the summary is disabled; e.g. maskDays 5, enabled, gives 5
					// | 128 = 133, and disabled stays 5. New events always start with the value
					// "0".
					daysMask |= (byte)(summary.disable ? 0 : 128);

					SceneWeekTimer week = timers.GetTimerWeekByIndex(sender.currentTimer);
					SceneWeekTimer.Event eventWeek = week.AddEvent(summary.hours, summary.minutes, 0, daysMask, "0");
					sender.SetEventUserData(summary, eventWeek);
					_lockNode.SetTimer(week);
				}
			};
			
			//Remover un evento resumen, del controlador... (eliminar data)
			_timerGfx.onEventRemoveCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
				// Only removes an event that was tied to the summary; a summary with no user data
				// changes nothing.
				if (sender.currentTimer > -1)
				{
                    SceneWeekTimer week = timers.GetTimerWeekByIndex(sender.currentTimer);
					SceneWeekTimer.Event eventWeek = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
					if (eventWeek != null)
					{
						week.RemoveEvent(eventWeek);
						_lockNode.SetTimer(week);
					}
				}
			};
			
			//Evento editar
			_timerGfx.onEventEditCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary) {
				// Edits replace the event: the old one is removed and a new one is added with the
				// editor's time and days, the old value kept and bit 7 taken from the summary's
				// disable flag.
				if (sender.currentTimer > -1)
				{
					int daysMask = edit.maskDays;
					if (summary.disable)
						daysMask &= ~(1 << 7);
					else
						daysMask |= (1 << 7);
					
                    SceneWeekTimer week = timers.GetTimerWeekByIndex(sender.currentTimer);
					SceneWeekTimer.Event eventWeek = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
					if (eventWeek != null)
					{
						string value = eventWeek.value;
						week.RemoveEvent(eventWeek);
						SceneWeekTimer.Event newEvent = week.AddEvent(edit.hours, edit.minutes, 0, (byte)daysMask, value);
						// The user data is pointed at the replacement; otherwise a later callback
						// would look up the removed event.
						sender.SetEventUserData(summary, newEvent);
						_lockNode.SetTimer(week);
					}
				}
			};
			
			//Evento editar value... (en este caso(texto))
			_timerGfx.onEventEditValueCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
				// Keeps the stored hour, minutes and day mask and only swaps in the summary's
				// current value, again by remove and add.
				if (sender.currentTimer > -1)
				{
                    SceneWeekTimer week = timers.GetTimerWeekByIndex(sender.currentTimer);
					SceneWeekTimer.Event eventWeek = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
					if (eventWeek != null)
					{
						byte hour = eventWeek.hour;
						byte minutes = eventWeek.minutes;
						byte daysMask = eventWeek.daysMask;
						week.RemoveEvent(eventWeek);
						SceneWeekTimer.Event newEvent = week.AddEvent(hour, minutes, 0, daysMask, summary.GetValue());
						sender.SetEventUserData(summary, newEvent);
						_lockNode.SetTimer(week);
					}
				}
			};
			
			//Evento activar y desactivar el summary...
			_timerGfx.onEventStateCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
				// Recomputes only bit 7 from the summary's disable flag and keeps its time, days
				// and stored value; e.g. maskDays 3 becomes 131 when enabled and 3 when disabled.
				if (sender.currentTimer > -1)
				{
					int daysMask = summary.maskDays;
					if (summary.disable)
						daysMask &= ~(1 << 7);
					else
						daysMask |= (1 << 7);
					
                    SceneWeekTimer week = timers.GetTimerWeekByIndex(sender.currentTimer);
					SceneWeekTimer.Event eventWeek = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
					if (eventWeek != null)
					{
						string value = eventWeek.value;
						week.RemoveEvent(eventWeek);
						SceneWeekTimer.Event newEvent = week.AddEvent(summary.hours, summary.minutes, 0, (byte)daysMask, value);
						sender.SetEventUserData(summary, newEvent);
						_lockNode.SetTimer(week);
					}
				}
			};
			
			// Assigned with = so it replaces any earlier back handler; clearing _timerGfx is what
			// makes onTimerChange stop refreshing the closed view.
			_timerGfx.onBackCallback = delegate(syvelinIGui3dEveTimerProController sender) {
				UnityEngine.Object.Destroy(_timerGfx.item.gameObject);
				_timerGfx = null;
			};
			
			//Evento para Gfx event !!!
			syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
			
			// The event editor is one shared popup for the whole timer view; both its back and its
			// delete actions only hide it.
			oEventGfx.onBackCallback += delegate(syvelinIGui3dEventProController senders) {
				int daysMask = senders.maskDays;
				string daysWeek = string.Empty;
				
				if ( (daysMask & 1) == 1 )
					daysWeek+= "MO ";
				if ( (daysMask & 2) == 2 )
					daysWeek+= "TU ";
				if ( (daysMask & 4) == 4 )
					daysWeek+= "WE ";
				if ( (daysMask & 8) == 8 )
					daysWeek+= "TH ";
				if ( (daysMask & 16) == 16 )
					daysWeek+= "FR ";
				if ( (daysMask & 32) == 32 )
					daysWeek+= "SA ";
				if ( (daysMask & 64) == 64 )
					daysWeek+= "SU ";

				oEventGfx.item.Show(false, true);
			};
			
			oEventGfx.onDeleteCallback += delegate(syvelinIGui3dEventProController senders) {
				oEventGfx.item.Show(false, true);
			};
			
			// Fills the camera's visible area, centered, 0.1 in front of the timer view on z, and
			// keeps those values when the screen changes.
			oEventGfx.item.size = new UnityEngine.Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
			oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			oEventGfx.item.transform.localPosition = new UnityEngine.Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
			oEventGfx.item.onScreenChangedCallback = delegate(float w, float h) {
				oEventGfx.item.size = new UnityEngine.Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
				oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				oEventGfx.item.transform.localPosition = new UnityEngine.Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
			};
			
			// Starts hidden; the timer view receives it through SetEventController and opens it
			// when an event is edited.
			oEventGfx.item.isActive = false;
			_timerGfx.SetEventController(oEventGfx);
			oEventGfx.Update();
			
			//Seleccionar el dia (para que las barras y eventos, se muestren desde las 00)
			_timerGfx.SelectToday();
			// Today is selected first so the rebuild that DispatchEvents triggers fills the list
			// for that day.
			_timerGfx.RemoveAllEvents();
			_timerGfx.DispatchEvents();
			_timerGfx.Update();
			break;
		case EEditMode.EditUI: 
			// Opens the UI editor for this node and row with true as its third argument.
			var editUIMVCont = new editUIMVController (_lockNode, _lockGfx, true);
			// Removing detaches the node from its parent; the scene is redrawn only when a scene
			// controller was passed in.
			editUIMVCont.onRemoveClicked = delegate(editUIMVController sender) {
				// Eliminar nodo y actualizar escena.
				_lockNode.parent.RemoveChild (_lockNode);
				if (_msSceneController != null)
					_msSceneController.RefreshCurrentNode ();
			};
			break;
		}
	}
	
	/// <summary>
	/// Raises the timer change callback.
	/// Esta funcion se ejecuta cuando el modelo es
	/// cambiado.
	/// <param name="sender">Sender.</param>
	/// <param name="oTimer">Timer.</param>
	/// <param name="eChanger">Set by.</param>
	/// </summary>
	void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
	{
		// Refreshes the row's timed marker on every timer change, whichever side made it.
		_lockGfx.baseItemRow.isTimed = _lockNode.isTimed;
		
		// The feedback bar is only shown while the timer view is open and the node still waits for
		// Eve to confirm this timer.
		if (_timerGfx != null)
			_timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
		
		// Same split as for values: local edits go to Eve, while Eve updates replace the cached
		// collection.
		switch (eChanger) {
		case EChanger.Model:
			_eve.DispatchTimer(oTimer);
			break;
		case EChanger.Eve:
			// A new snapshot replaces the old one, so any open view is rebuilt from Eve's data
			// through the day callback.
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
	/// Clones the component.
	/// Esta funcion crea un objeto grafico de tipo
	/// lock para incrustarlo en el timer del editor 
	/// en modo summary.
	/// </summary>
	/// <returns>The component.</returns>
	syvelinIGui3dEveRowLockProController CloneComponent()
	{
		// Builds a separate lock row for summaries from this row's label, icon and value, without
		// background and in summary style; callers then set the value for the event.
		syvelinIGui3dEveRowLockProController lockGfx = msFactory.CreateLock(_lockGfx.baseItemRow.label);
		lockGfx.SetIcon(_lockGfx.GetIcon());
		lockGfx.SetValue(_lockGfx.GetValue());
		lockGfx.baseItemRow.withoutBackground = true;
		lockGfx.password = msUtility.CalculateMD5Hash(_lockNode.password);
		
		lockGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
		
		return lockGfx;
	}
	
	void onChangeEditMode(EEditMode mode)
	{
		// Timer and EditUI put the row in timer mode, and Info, Normal and Recording take it out;
		// other modes leave it as it is.
		switch (mode) 
		{
		case EEditMode.Info:
			if (_lockGfx != null)
				_lockGfx.isTimerMode = false;
			break;
		case EEditMode.Normal:
			if (_lockGfx != null)
				_lockGfx.isTimerMode = false;
			break;
		case EEditMode.Recording:
			if (_lockGfx != null)
				_lockGfx.isTimerMode = false;
			break;
		case EEditMode.Timer:
			if (_lockGfx != null)
				_lockGfx.isTimerMode = true;
			break;
		case EEditMode.EditUI: 
			if (_lockGfx != null)
				_lockGfx.isTimerMode = true;
			break;
		}
	}
	
	bool isValid()
	{
		// True only while all three references are set; Destroy clears them.
		return (_lockGfx != null && _eve != null && _lockNode != null);
	}
	
	public void Destroy()
	{
		// A new delegate over the same method and instance compares equal, so this removes the
		// subscription made in the constructor.
		msUtility.onChangeEditMode -= new msUtilityEvent(onChangeEditMode);

		if (_lockNode != null)
		{
			_lockNode.onValueChangeCallback -= onValueChangeCallback;
			_lockNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
			_lockNode.onTimerChangeCallback -= onTimerChange;
		}

		// Also closes an open timer view so its GameObject does not outlive the controller.
		if (_timerGfx != null)
		{
			UnityEngine.Object.Destroy(_timerGfx.item.gameObject);
			_timerGfx = null;
		}
		
		// Cleared last so isValid fails and referenceID returns "-1" for any callback that still
		// arrives.
		_eve = null;
		_lockNode = null;
		_lockGfx = null;
	}

	/// <summary>
	/// Redraws the row only; any open timer view is not touched.
	/// </summary>
	public void UpdatePresentation()
	{
		if (_lockGfx != null) {
			_lockGfx.Update ();
		}
	}

	private Lock _lockNode;
	private IEveClientController _eve;
	private syvelinIGui3dEveRowLockProController _lockGfx;
	/// <summary>
	/// Non-null only while a timer view opened by onBuildOptions is on screen.
	/// </summary>
	private syvelinIGui3dEveTimerProController _timerGfx;

	/// <summary>
	/// Cached weeks for the open timer view, replaced on each open and on each Eve timer change.
	/// </summary>
	private SceneWeekTimerCollection timers;

	/// <summary>
	/// Optional; null skips the scene refresh after a node is removed.
	/// </summary>
	private msSceneController _msSceneController;
}
