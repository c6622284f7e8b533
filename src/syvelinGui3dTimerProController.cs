/*
 * Builds and drives a timer screen: a title bar with back and add buttons, a rotating tab strip of
 * timers, a single-day selector and a vertical list of event summaries under them. onAwake creates
 * the child controls and wires their callbacks, and update_presentation stacks them top to bottom
 * inside the base item's size. When the day or the timer tab changes, the list is emptied and the
 * owner's callbacks are raised so it can refill the list through AddEvent. Adding or editing an
 * event opens a separate event editor, set through SetEventController, in front of this panel;
 * closing the editor turns its values into a summary row in the list.
 */
using UnityEngine;
using syvelin.Unity.Gui;
using syvelinGui = syvelin.Unity.Gui.System;

public class syvelinGui3dTimerProController : syvelinIGui3dTimerProController{
	
	private MonoBehaviour				_behaviour;
	private syvelinGui3dItem			 	_baseItem;
	private syvelinGui3dMeshText		 	_textItem;
	private syvelinIGui3dTitleBarProController		_titleBar;
	private syvelinIGui3dTabProController			_timersTab;
	private syvelinIGui3dButtonProController		_timerShadow0;
	private syvelinIGui3dButtonProController		_timerShadow1;
	private syvelinIGui3dDaysProController			_days;
	private syvelinIGui3dListProController			_list;
	
	private int					_currentDay			= 0;
	/// <summary>
	/// Shared editor panel used both by the add button and by every summary's edit action; while it
	/// is null the add button opens nothing, though onAddCallback still fires.
	/// </summary>
	private syvelinIGui3dEventProController			_eventController		= null;
	
	private syvelinGui3dTimerProControllerEvent		_onBackCallback			= null;
	private syvelinGui3dTimerProControllerEvent		_onAddCallback			= null;
	private syvelinGui3dTimerProControllerEvent		_onDayCallback			= null;
	private syvelinGui3dTimerProControllerEvent		_onDayRebuildCallback	= null;
	private syvelinGui3dTimerProControllerEvent		_onTimerCallback		= null;
	
	private syvelinGui3dTimerProControllerEventChange	_onEventAddCallback			= null;
	private syvelinGui3dTimerProControllerEventChange	_onEventRemoveCallback		= null;
	private syvelinGui3dTimerProControllerEventEdit		_onEventEditCallback		= null;
	private syvelinGui3dTimerProControllerEventChange	_onEventEditValueCallback	= null;
	private syvelinGui3dTimerProControllerEventChange	_onEventStateCallback		= null;
		
	public syvelinIGui3dItem		item	{ get { return _baseItem; } }
	public syvelinIGui3dMeshText	text	{ get { return _textItem; } }
	public float				zHeight	{ get { return 0.0f; } }
	public string label { 
		set { _titleBar.label = value; }
		get { return _titleBar.label; }
	}
	
	public int currentTimer {
		get { return _timersTab.currentID; }
		set { _timersTab.currentID = value; }
	}
	
	/// <summary>
	/// Maps a single-bit day mask to its bit index, bit 0 giving 0 and bit 6 giving 6. Any other
	/// mask, such as none or several bits, reads as 0. The days control is set to always keep
	/// exactly one day selected, which this mapping relies on.
	/// </summary>
	public int currentDay {
		get {
			int idx = 0;
			switch (_days.maskDays) {
			case (1<<0): idx = 0; break;
			case (1<<1): idx = 1; break;
			case (1<<2): idx = 2; break;
			case (1<<3): idx = 3; break;
			case (1<<4): idx = 4; break;
			case (1<<5): idx = 5; break;
			case (1<<6): idx = 6; break;
			default: {
				idx = 0;
			} break;
			}
			return idx;
		}
		// Clamps to the range 0..6: values above 6 select bit 6 and values below 1 select bit 0.
		// For example, currentDay = 3 sets the mask to 8, and reading it back gives 3.
		set {
			if(value > 6) { _days.maskDays = 1<<6; return; }
			if(value < 1) { _days.maskDays = 1<<0; return; }
			_days.maskDays = 1<<(value%7);
		}
	}
	
	public int currentDayMask {
		get { return _days.maskDays; }
	}
	
	/// <summary>
	/// add_event captures whichever controller is set at the time of the call, so this should be
	/// set before AddEvent is used.
	/// </summary>
	public void	SetEventController(syvelinIGui3dEventProController eventController) { _eventController = eventController; }
	
	public string GetTimerName(int id) { return _timersTab.GetTabName(id); }
	public void AddTimer(string name) { _timersTab.AddTab(name); }
	/// <summary>
	/// The list is cleared as well because its rows belong to the timer that was shown.
	/// </summary>
	public void RemoveAllTimers() { _timersTab.ClearAllTabs();  _list.RemoveAllItems(true); }
	
	/// <summary>
	/// Adds a summary row from stored values, for example when the owner refills the list after a
	/// day or timer change.
	/// </summary>
	public syvelinIGui3dEventSummaryProController AddEvent(int maskDays, byte hours, byte minutes, bool disable) {
		return add_event(_eventController, maskDays, hours, minutes, disable);
	}
	
	public void RemoveEvent(syvelinIGui3dBaseController oItem) {
		_list.RemoveItem(oItem, true);
	}
	public void RemoveAllEvents() {
		_list.RemoveAllItems(true);
	}
	
	public void SetEventUserData(syvelinIGui3dBaseController oItem, object userData) {
		_list.SetItemUserData(oItem, userData);
	}
	
	public object GetEventUserData(syvelinIGui3dBaseController oItem) {
		return _list.GetItemUserData(oItem);
	}
	
	/// <summary>
	/// DayOfWeek counts Sunday as 0, and adding 6 then taking the remainder by 7 shifts this so
	/// Monday is bit 0 and Sunday is bit 6. For example, Wednesday (3) gives 9 % 7 = 2, so the mask
	/// is 4.
	/// </summary>
	public void	SelectToday() {
		int todayIndex = (int)System.DateTime.Now.DayOfWeek + 6;
		_days.maskDays = 1<<(todayIndex%7);
	}
	
	/// <summary>
	/// Raises the timer callback and then the day callback, in the same order as a tab change but
	/// without clearing the list first.
	/// </summary>
	public void	DispatchEvents(){
		if(_onTimerCallback != null) _onTimerCallback(this);
		if(_onDayCallback != null) _onDayCallback(this);
	}
	
	/// <summary>
	/// Relayout runs first so the tab updates with its current size.
	/// </summary>
	public void	Update() {
		update_presentation();
		_timersTab.Update();
	}
	
	public syvelinGui3dTimerProControllerEvent		onBackCallback		{ get { return _onBackCallback; } 		set { _onBackCallback = value;} }
	public syvelinGui3dTimerProControllerEvent		onAddCallback		{ get { return _onAddCallback; } 		set { _onAddCallback = value;} }
	public syvelinGui3dTimerProControllerEvent		onDayCallback 		{ get { return _onDayCallback; } 		set { _onDayCallback = value;} }
	public syvelinGui3dTimerProControllerEvent		onDayRebuildCallback{ get { return _onDayRebuildCallback; } set { _onDayRebuildCallback = value;}}
	public syvelinGui3dTimerProControllerEvent		onTimerCallback		{ get { return _onTimerCallback; }		set { _onTimerCallback = value;} }
	
	public syvelinGui3dTimerProControllerEventChange	onEventAddCallback		{ get { return _onEventAddCallback; } 		set { _onEventAddCallback = value;} }
	public syvelinGui3dTimerProControllerEventChange	onEventRemoveCallback	{ get { return _onEventRemoveCallback; } 	set { _onEventRemoveCallback = value;} }
	public syvelinGui3dTimerProControllerEventEdit		onEventEditCallback		{ get { return _onEventEditCallback; } 		set { _onEventEditCallback = value;} }
	public syvelinGui3dTimerProControllerEventChange	onEventEditValueCallback	{ get { return _onEventEditValueCallback; } set { _onEventEditValueCallback = value;} }
	public syvelinGui3dTimerProControllerEventChange	onEventStateCallback	{ get { return _onEventStateCallback; } 	set { _onEventStateCallback = value;} }
	
	/// <summary>
	/// Must run before any other member is used, because it creates every child control that the
	/// properties and handlers read.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour){

		_behaviour = behaviour;
		GameObject oGameObject = _behaviour.gameObject;
		
		_baseItem				= new syvelinGui3dItem();
		_baseItem.Init(oGameObject, oGameObject.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback		+= onScreenChanged;
		_baseItem.onLayerChangedCallback		+= onLayerChanged;
		_baseItem.onSizeChangedCallback			+= onSizeChanged;
		_baseItem.onTransparencyCallback		+= onTransparencyChanged;
		_baseItem.onShowStartCallback			+= onShowStart;
		
		_baseItem.mesh.color = syvelinGui.skin.backgroundColor;
		_baseItem.mesh.texture = syvelinGui.skin.backgroundTexture;
		
		// Child controls are offset by -0.01 on z relative to the base item; the list later gets
		// an offset of 0.
		Vector3 aZ = new Vector3(0,0,-0.01f);
	
		_textItem				= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name	= "_textItem";
		_textItem.text			= string.Empty;
		_textItem.anchor		= TextAnchor.MiddleCenter;
		_textItem.color			= syvelinGui.skin.textColor;
		_textItem.gameObject.transform.parent = oGameObject.transform;
		_textItem.gameObject.transform.localPosition = aZ;
		
		_titleBar = syvelinGui.CreateTitleBar ();
		_titleBar.label = "TIMER";
		_titleBar.item.name = "_titleBar";
		_titleBar.item.transform.parent = oGameObject.transform;
		_titleBar.item.transform.localPosition = aZ;
		_titleBar.item.mesh.color = Color.black;
		_titleBar.item.mesh.texture = null;
		
		// The left button is repurposed as a back button that only forwards to onBackCallback. Its
		// icon's UV rectangle comes from the skin as size in x,y and offset in z,w.
		syvelinIGui3dButtonProController btnLeft = _titleBar.buttonLeft;
		btnLeft.item.isActive = true;
		btnLeft.toggle = false;
		Vector4 vUV = syvelinGui.skin.icons.Get("arrow_left");
		btnLeft.item.mesh.textureSize = new Vector3(vUV.x, vUV.y);
		btnLeft.item.mesh.textureOffset = new Vector3(vUV.z, vUV.w);
		btnLeft.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
		btnLeft.onGfxStateCallback	+= onGfxTitleBarState;
		btnLeft.onClickedCallback	+= delegate(syvelinIGui3dButtonProController sender) {
			if(_onBackCallback != null) _onBackCallback(this);	
		};
		
		// The right button first opens the event editor and then notifies the owner through
		// onAddCallback.
		syvelinIGui3dButtonProController btnRight = _titleBar.buttonRight;
		btnRight.item.isActive = true;
		btnRight.toggle = false;
		vUV = syvelinGui.skin.icons.Get("add");
		btnRight.item.mesh.textureSize = new Vector3(vUV.x, vUV.y);
		btnRight.item.mesh.textureOffset = new Vector3(vUV.z, vUV.w);
		btnRight.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
		btnRight.onGfxStateCallback += onGfxTitleBarState;
		btnRight.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			add_event_from_gui();
			if(_onAddCallback != null) _onAddCallback(this);	
		};
		
		// The two shadow buttons below are parented to this tab, so they move along with it.
		_timersTab = syvelinGui.CreateTab();
		_timersTab.mode = syvelinGui3dTabProController.EMode.Rotate;
		_timersTab.item.name = "_timersTab";
		_timersTab.item.transform.parent = oGameObject.transform;
		_timersTab.item.transform.localPosition = aZ;
		_timersTab.onChangedCallback += onTabChanged;
		_timersTab.onInteractStartCallback += onTabInteractStart;
		_timersTab.onInteractCallback += onTabInteract;
		_timersTab.onInteractEndCallback += onTabInteractEnd;
		
		// The shadows are inactive, non-interactive labels that show neighbouring tab names while
		// the tab strip is being dragged. They stay hidden until the tab reports an interaction.
		_timerShadow0 = syvelinGui.CreateButton();
		_timerShadow0.label = string.Empty;
		_timerShadow0.item.name = "_timerShadow0";
		_timerShadow0.onGfxStateCallback += onGfxShadowState;
		_timerShadow0.item.isInteractive = false;
		_timerShadow0.item.mesh.isEmpty = true;
		_timerShadow0.item.isActive = false;
		
		_timerShadow1 = syvelinGui.CreateButton();
		_timerShadow1.label = string.Empty;
		_timerShadow1.item.name = "_timerShadow1";
		_timerShadow1.onGfxStateCallback += onGfxShadowState;
		_timerShadow1.item.isInteractive = false;
		_timerShadow1.item.mesh.isEmpty = true;
		_timerShadow1.item.isActive = false;
		
		_timerShadow0.item.transform.parent = _timersTab.item.transform;
		_timerShadow0.item.transform.localPosition = aZ;
		
		_timerShadow1.item.transform.parent = _timersTab.item.transform;
		_timerShadow1.item.transform.localPosition = aZ;
		
		// Single selection with one day always selected keeps maskDays to a single bit, which
		// currentDay expects.
		_days = syvelinGui.CreateDays();
		_days.toggle					= true;
		_days.multiSelection			= false;
		_days.alwaysOneSelected			= true;
		_days.item.gameObject.name		= "_days";
		_days.item.gameObject.transform.parent = oGameObject.transform;
		_days.item.gameObject.transform.localPosition = aZ;
		_days.item.mesh.color			= Color.black;
		_days.onChangeCallback			+= onDayChange;
		
		// The list uses z = 0, unlike the other children, which keep the -0.01 offset.
		aZ.z = 0.0f;
		_list = syvelinGui.CreateList();
		_list.item.name					= "_list";
		_list.outline					= false;
		_list.item.transform.parent		= oGameObject.transform;
		_list.item.transform.localPosition = aZ;
		_list.item.mesh.isEmpty			= true;
		_list.horizontal				= false;
		
		// Starts the panel on the current weekday.
		SelectToday();
	}
	
	/// <summary>
	/// Only the items this class created with new are terminated; child controls made through the
	/// syvelinGui factory are not terminated here.
	/// </summary>
	public void onDestroy(){
		_textItem.Term();
		_baseItem.Term();
	}
	
	void onScreenChanged(float w, float h){
		update_presentation();
	}
	
	/// <summary>
	/// Copies the base object's new layer to every child control so they keep rendering with it.
	/// </summary>
	void onLayerChanged(GameObject oObj, int previousLayer){
		 _textItem.gameObject.layer	= _titleBar.item.layer = _timerShadow1.item.layer = _timerShadow0.item.layer = _timersTab.item.layer = _days.item.layer = _list.item.layer = oObj.layer;
	}
	
	void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation();
	}
	
	/// <summary>
	/// Applies one transparency value to every child control.
	/// </summary>
	void onTransparencyChanged(float transparency){
		 _textItem.transparency = _titleBar.item.transparency = _timerShadow1.item.transparency = _timerShadow0.item.transparency = _timersTab.item.transparency = _days.item.transparency = _list.item.transparency = transparency;
	}
		
	/// <summary>
	/// Hides the event editor whenever this panel starts to show or hide, whatever bShow is.
	/// </summary>
	void	onShowStart(bool bShow){
		if(_eventController != null)
			_eventController.item.Show(false, false);
	}
	
	/// <summary>
	/// The list is emptied before the callback, so whatever the owner adds with AddEvent from the
	/// callback becomes the entire list for the new day.
	/// </summary>
	void onDayChange(syvelinIGui3dDaysProController sender){
		_list.RemoveAllItems(true);
		if(_onDayCallback != null) _onDayCallback(this);
	}
	
	/// <summary>
	/// Same clearing as a day change, but raises onDayRebuildCallback. It is used after an event is
	/// added, edited or deleted through the editor.
	/// </summary>
	void onDayRebuild(){
		_list.RemoveAllItems(true);
		if(_onDayRebuildCallback != null) _onDayRebuildCallback(this);
	}
	
	/// <summary>
	/// Selected and NotSelected share the selected background colour and differ only in the icon
	/// texture. LongDown dims both the background and the text to half, and updates the text so the
	/// new colour takes effect.
	/// </summary>
	void onGfxTitleBarState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState){
		switch(eState){
		case syvelinGui3dButtonProController.EGfxState.Selected:
			sender.item.mesh.color = syvelinGui.skin.backgroundSelectedColor;
			sender.item.mesh.texture = syvelinGui.skin.iconsSelected.texture;
			break;
		case syvelinGui3dButtonProController.EGfxState.LongDown:
			sender.item.mesh.color = syvelinGui.skin.backgroundColor*0.5f;
			sender.text.color = syvelinGui.skin.textColor*0.5f;
			sender.text.Update();
			break;
		case syvelinGui3dButtonProController.EGfxState.NotSelected:
			sender.item.mesh.color = syvelinGui.skin.backgroundSelectedColor;
			sender.item.mesh.texture = syvelinGui.skin.icons.texture;
			break;
		case syvelinGui3dButtonProController.EGfxState.Disable:
			sender.item.mesh.color = syvelinGui.skin.backgroundDisabledColor;
			sender.item.mesh.texture = syvelinGui.skin.icons.texture;
			break;
		}
	}
	
	/// <summary>
	/// Shadows always get the selected look, whatever state is reported.
	/// </summary>
	void onGfxShadowState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState){
		sender.item.mesh.color = syvelinGui.skin.backgroundSelectedColor;
		sender.item.mesh.texture = syvelinGui.skin.iconsSelected.texture;
	}
	
	
	/// <summary>
	/// indices, positions and rotations hold two entries, one for each neighbouring tab, and -1
	/// means there is no neighbour. Each shadow takes its neighbour's name and keeps its current
	/// world y and z. It is moved at once to the reported x and rotation, since a duration of 0 is
	/// used.
	/// </summary>
	void onTabInteractStart(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations){
		
		_timerShadow0.item.isActive = indices[0] != -1;
		_timerShadow1.item.isActive = indices[1] != -1;
		
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);
		
		Vector3 oPos = _timerShadow0.item.transform.position;
		oPos.x = positions[0];
		_timerShadow0.item.TranslateInTime(oPos, 0);
		_timerShadow0.item.RotateInTime(rotations[0], 0);
		
		oPos = _timerShadow1.item.transform.position;
		oPos.x = positions[1];
		_timerShadow1.item.TranslateInTime(oPos,0);
		_timerShadow1.item.RotateInTime(rotations[1], 0);
	}
	
	/// <summary>
	/// Repeats the start handling on every drag step so the shadows follow the tab as it moves.
	/// </summary>
	void onTabInteract(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations){
		_timerShadow0.item.isActive = indices[0] != -1;
		_timerShadow1.item.isActive = indices[1] != -1;
		
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);
		
		Vector3 oPos = _timerShadow0.item.transform.position;
		oPos.x = positions[0];
		_timerShadow0.item.TranslateInTime(oPos, 0);
		_timerShadow0.item.RotateInTime(rotations[0], 0);
		
		oPos = _timerShadow1.item.transform.position;
		oPos.x = positions[1];
		_timerShadow1.item.TranslateInTime(oPos,0);
		_timerShadow1.item.RotateInTime(rotations[1],0);
	}
	
	/// <summary>
	/// At the end of a drag, visible shadows ease to their final x and rotation over 0.5 time
	/// units.
	/// </summary>
	void onTabInteractEnd(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations){
		_timerShadow0.item.isActive = indices[0] != -1;
		_timerShadow1.item.isActive = indices[1] != -1;
		
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);
		
		
		Vector3 oPos = _timerShadow0.item.transform.position;
		if(_timerShadow0.item.isActive){
			oPos.x = positions[0];
			_timerShadow0.item.TranslateInTime(oPos, 0.5f);
			_timerShadow0.item.RotateInTime(rotations[0], 0.5f);
		}else{
			oPos.x = positions[0];
			_timerShadow0.item.transform.position = oPos;
			_timerShadow0.item.transform.rotation = rotations[0];
		}
		
		oPos = _timerShadow1.item.transform.position;
		if(_timerShadow1.item.isActive){
			oPos.x = positions[1];
			_timerShadow1.item.TranslateInTime(oPos,0.5f);
			_timerShadow1.item.RotateInTime(rotations[1],0.5f);
		}else{
			oPos.x = positions[1];
			_timerShadow1.item.transform.position = oPos;
			_timerShadow1.item.transform.rotation = rotations[1];
		}
	}
	
	/// <summary>
	/// The timer callback runs before the list is cleared and the day callback after it. The owner
	/// can therefore switch data to the new timer and then refill the list for the current day.
	/// </summary>
	void onTabChanged(syvelinIGui3dTabProController sender){
		if(_onTimerCallback != null) _onTimerCallback(this);
		_list.RemoveAllItems(true);
		if(_onDayCallback != null) _onDayCallback(this);
	}
	
	/// <summary>
	/// Opens the shared editor for a new event. Its back and delete callbacks are replaced here,
	/// overwriting any that a summary's edit action left on it.
	/// </summary>
	void add_event_from_gui() {
		if(_eventController != null) {
			
			// For a new event there is no row to remove, so delete only hides the editor and
			// unhooks itself.
			_eventController.onDeleteCallback = delegate(syvelinIGui3dEventProController sender) {
				sender.item.Show(false, true);
				sender.onDeleteCallback = null;
			};
			
			// Closing the editor with back creates the summary row from its values, hides the
			// editor and rebuilds the day. The rebuild clears the list, so the row stays only if
			// the owner adds it again.
			_eventController.onBackCallback	= delegate(syvelinIGui3dEventProController sender) {
				
				sender.onBackCallback = null;
				
				// create now the control with this value
				add_event_summary(sender);
				
				sender.item.Show(false, true);
				sender.onBackCallback = null;
			
				onDayRebuild();
			};
			
			
			
			// The editor takes the panel's size, is centred on screen and is placed 1 unit lower
			// in z than the panel.
			_eventController.item.size =  _baseItem.size;
			_eventController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 aMorphPos = _eventController.item.transform.position;
			aMorphPos.z = _baseItem.transform.position.z-1.0f;
			_eventController.item.transform.position = aMorphPos;
			
			// The editor starts at the current time and preselects the day shown in the panel.
			_eventController.SetNowDateTime();
			_eventController.maskDays = _days.maskDays;
			
			_eventController.Update();
			_eventController.item.Show(true);
		}
	}
	
	/// <summary>
	/// Builds a summary row from the editor's current values, adds it to the list and then raises
	/// onEventAddCallback. Its edit action reopens the same editor and rebinds its back and delete
	/// callbacks to this row.
	/// </summary>
	void add_event_summary(syvelinIGui3dEventProController oEvent) {
		
		syvelinIGui3dEventSummaryProController oEventSummary = syvelinGui.CreateEventSummary ();
		oEventSummary.onEditTimeCallback = delegate(syvelinIGui3dEventSummaryProController summary) {
			oEvent.onBackCallback = delegate(syvelinIGui3dEventProController sender) {
				
				// The edit callback runs before the row is updated, so it sees the row's old
				// values next to the editor's new ones.
				if(_onEventEditCallback != null) _onEventEditCallback(this, oEvent, oEventSummary);
				
				// Unlike the matching handler in add_event, no day rebuild follows here.
				oEventSummary.hours = oEvent.hours;
				oEventSummary.minutes = oEvent.minutes;
				oEventSummary.maskDays = oEvent.maskDays;
				oEventSummary.Update();
				
				oEvent.item.Show(false, true);
				oEvent.onBackCallback = null;
			};
			
			// The remove callback is raised while the row is still in the list.
			oEvent.onDeleteCallback = delegate(syvelinIGui3dEventProController sender) {
				if(_onEventRemoveCallback != null) _onEventRemoveCallback(this, oEventSummary);
				_list.RemoveItem(oEventSummary, true);
							
				oEvent.onDeleteCallback = null;			
				oEvent.item.Show(false, true);
			};
			
			oEvent.item.size =  _baseItem.size;
			oEvent.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 aMorphPos = oEvent.item.transform.position;
			aMorphPos.z = _baseItem.transform.position.z-1.0f;
			oEvent.item.transform.position = aMorphPos;
			
			// The editor is loaded from the row at the moment edit is pressed, not from values
			// captured when the row was made.
			oEvent.hours = summary.hours;
			oEvent.minutes = summary.minutes;
			oEvent.maskDays = summary.maskDays;
			oEvent.Update();
			
			oEvent.item.Show(true);
		};
		
		oEventSummary.onEditValueCallback = delegate(syvelinIGui3dEventSummaryProController sender) {
			if(_onEventEditValueCallback != null) _onEventEditValueCallback(this, oEventSummary);
		};
		
		oEventSummary.onStateCallback = delegate(syvelinIGui3dEventSummaryProController sender) {
			if(_onEventStateCallback != null) _onEventStateCallback(this, oEventSummary);
		};
		
		oEventSummary.hours = oEvent.hours;
		oEventSummary.minutes = oEvent.minutes;
		oEventSummary.maskDays = oEvent.maskDays;
		// Rows take the list's width and a fixed height of 0.2.
		oEventSummary.item.size = new Vector3(_list.item.size.x, 0.2f, 0);
		oEventSummary.Update();
		
		_list.AddItem (oEventSummary);
		
		if(_onEventAddCallback != null) _onEventAddCallback(this, oEventSummary);
	}
	
	/// <summary>
	/// Builds a row from values supplied by the owner rather than by the editor, and raises no
	/// onEventAddCallback. The editor passed in is captured by the row's edit action, and both its
	/// back and delete handlers end with a day rebuild.
	/// </summary>
	syvelinIGui3dEventSummaryProController add_event(syvelinIGui3dEventProController oEvent, int maskDays, byte hours, byte minutes, bool disable) {
		
		syvelinIGui3dEventSummaryProController oEventSummary = syvelinGui.CreateEventSummary ();
		oEventSummary.onEditTimeCallback = delegate(syvelinIGui3dEventSummaryProController summary) {
			
			oEvent.onBackCallback = delegate(syvelinIGui3dEventProController sender) {
				if(_onEventEditCallback != null) _onEventEditCallback(this, oEvent, oEventSummary);
				
				oEventSummary.hours = oEvent.hours;
				oEventSummary.minutes = oEvent.minutes;
				oEventSummary.maskDays = oEvent.maskDays;
				oEventSummary.Update();
				
				oEvent.item.Show(false, true);
				oEvent.onBackCallback = null;
				
				// Rebuilding clears the list and asks the owner to refill it, so the edited row is
				// replaced by whatever the owner adds back.
				onDayRebuild();
			};
			
			oEvent.onDeleteCallback = delegate(syvelinIGui3dEventProController sender) {
				if(_onEventRemoveCallback != null) _onEventRemoveCallback(this, oEventSummary);
				
				_list.RemoveItem(oEventSummary, true);
				
				oEvent.onDeleteCallback = null;		
				oEvent.item.Show(false, true);
				onDayRebuild();
			};
			
			oEvent.item.size =  _baseItem.size;
			oEvent.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 aMorphPos = oEvent.item.transform.position;
			aMorphPos.z = _baseItem.transform.position.z-1.0f;
			oEvent.item.transform.position = aMorphPos;
			
			oEvent.hours = summary.hours;
			oEvent.minutes = summary.minutes;
			oEvent.maskDays = summary.maskDays;
			oEvent.Update();
			
			oEvent.item.Show(true);
		};
		
		oEventSummary.onEditValueCallback = delegate(syvelinIGui3dEventSummaryProController sender) {
			if(_onEventEditValueCallback != null) _onEventEditValueCallback(this, oEventSummary);
		};
		
		oEventSummary.onStateCallback = delegate(syvelinIGui3dEventSummaryProController sender) {
			if(_onEventStateCallback != null) _onEventStateCallback(this, oEventSummary);
		};
		
		// disable is set only on this path, not in add_event_summary.
		oEventSummary.disable = disable;
		oEventSummary.hours = hours;
		oEventSummary.minutes = minutes;
		oEventSummary.maskDays = maskDays;
		
		oEventSummary.item.size = new Vector3(_list.item.size.x, 0.2f, 0);
		oEventSummary.Update();
		
		_list.AddItem (oEventSummary);

		return oEventSummary;
	}
	
	/// <summary>
	/// Lays out the children downward from local y = 0: title bar, tab strip, day selector, then
	/// the list filling the rest.
	/// </summary>
	void update_presentation(){

		_textItem.containerSize				= _baseItem.size;
		_textItem.Update();
		
		Vector3 oSize = _baseItem.size;
		// Starting from the text item's local position gives the upper controls the text's z
		// offset.
		Vector3 oPosition = _textItem.transform.localPosition;
		
		oPosition.x = 0;
		oPosition.y = 0;

		// This row's height comes from the skin's titelBarHeight, while the tab strip and day rows
		// below use a fixed 0.2.
		oSize.y = syvelinGui.skin.titelBarHeight;
		_titleBar.item.size = oSize;
		_titleBar.item.transform.localPosition = oPosition;
		oPosition.y -= oSize.y;
		
		oSize.y = 0.2f;
		_timersTab.item.size = oSize;
		_timersTab.item.transform.localPosition = oPosition;
		
		// The shadows match the tab's visible area so they line up with the real tab labels.
		_timerShadow0.item.size = _timersTab.visibleSize;
		_timerShadow1.item.size = _timersTab.visibleSize;

		oPosition.y -= oSize.y;
		
		oSize.y = 0.2f;
		_days.item.size = oSize;
		_days.item.transform.localPosition = oPosition;
		oPosition.y -= oSize.y;
		
		// oPosition.y is now minus the height used so far, so this is the base height minus that
		// height. For example, with a base height of 2.0 and a title bar of 0.3, the list starts
		// at y = -0.7 with a height of 1.3.
		oSize.y = _baseItem.size.y - -oPosition.y;
		_list.item.size = oSize;
		// The list keeps its own z offset of 0 instead of the text item's.
		oPosition.z = _list.item.transform.localPosition.z;
		_list.item.transform.localPosition = oPosition;
	}
}
