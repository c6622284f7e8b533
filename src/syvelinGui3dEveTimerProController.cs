/*
 * Builds and lays out a 3D GUI panel for timers. The panel stacks a title bar with back and add
 * buttons, a rotating strip of timer tabs, a single-day selector and a vertical list of event
 * summary rows. onAwake must run first, because it creates every child widget and wires its
 * handlers. update_presentation then stacks the widgets from the base item's size, and it runs
 * again on screen or size changes and on every Update. Changing the tab or the day clears the list
 * and raises the day callback so the host can refill rows through AddEvent. A separate event
 * editor, supplied through SetEventController, is shown over the panel to create or edit rows, and
 * _bkgColoA alternates the row colours.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plain class rather than a component: it reaches the scene only through the MonoBehaviour
/// passed to onAwake, and every widget field stays null until that call.
/// </summary>
public class syvelinGui3dEveTimerProController : syvelinIGui3dEveTimerProController
{
	/// <summary>
	/// Host whose GameObject carries the base item and becomes the transform parent of the title
	/// bar, tab, days and list.
	/// </summary>
	private MonoBehaviour _behaviour;
	
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinGui3dMesh _feedbackBar;
	private syvelinIGui3dTitleBarProController _titleBar;	
	private syvelinIGui3dTabProController _timersTab;
	private syvelinIGui3dButtonProController _timerShadow0;
	private syvelinIGui3dButtonProController _timerShadow1;
	private syvelinIGui3dDaysProController _days;
	private	syvelinIGui3dListProController _list;
	private int _currentDay;
	/// <summary>
	/// Editor shared by new rows and by edits of existing rows; it stays null until
	/// SetEventController, and the add button opens nothing while it is null.
	/// </summary>
	private syvelinIGui3dEventProController _eventController;
	private syvelinGui3dEveTimerProControllerEvent _onBackCallback;
	private syvelinGui3dEveTimerProControllerEvent _onAddCallback;
	private syvelinGui3dEveTimerProControllerEvent _onDayCallback;
	private syvelinGui3dEveTimerProControllerEvent _onTimerCallback;
	private syvelinGui3dEveTimerProControllerEventChange _onEventAddCallback;
	private syvelinGui3dEveTimerProControllerEventChange _onEventRemoveCallback;
	private syvelinGui3dEveTimerProControllerEventEdit _onEventEditCallback;
	private syvelinGui3dEveTimerProControllerEventChange _onEventEditValueCallback;
	private syvelinGui3dEveTimerProControllerEventChange _onEventStateCallback;
	private syvelinGui3dEveTimerProControllerEventChange _onCreateEventSummary;
	private syvelinGui3dEveTimerProControllerEvent _onDayRebuildCallback;
	
	/// <summary>
	/// Chooses colour A or B for the next summary row; add_event and add_event_summary flip it
	/// after each row, so rows alternate A, B, A.
	/// </summary>
	bool _bkgColoA = true;
	
	#region PUBLIC REGION

	public syvelinGui3dEveTimerProController()
	{
		
	}
	
	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}
	
	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}
	
	/// <summary>
	/// Always 0; the panel reports no depth of its own.
	/// </summary>
	public float zHeight
	{
		get { return 0.0f; }
	}
	
	public string label
	{
		get { return _titleBar.label; }
		set { _titleBar.label = value; }
	}
	
	public int currentTimer
	{
		get { return _timersTab.currentID; }
		set { _timersTab.currentID = value; }
	}
	
	public int currentDay
	{
		get
		{
			// Maps the selector's one-bit mask to an index, e.g. mask 8 (1<<3) gives 3; a mask
			// with no bit or several bits set matches no case and yields 0.
			int day = 0;
			
			switch (_days.maskDays)
			{
				case 1<<0: day = 0; break;
				case 1<<1: day = 1; break;
				case 1<<2: day = 2; break;
				case 1<<3: day = 3; break;
				case 1<<4: day = 4; break;
				case 1<<5: day = 5; break;
				case 1<<6: day = 6; break;
			}
						
			return day;
		} 
		set
		{
			// Clamps out-of-range input: 9 becomes bit 6 and 0 or any negative value becomes bit
			// 0, while 1..6 give 1<<value, because %7 leaves that range unchanged.
			if(value > 6)
				_days.maskDays = 1<<6;
			else if(value < 1)
				_days.maskDays = 1<<0;			
			else
				_days.maskDays = 1<<((value)%7);
		}
	}
	
	public int currentDayMask
	{
		get { return _days.maskDays; }
	}
	
	/// <summary>
	/// Reads _titleBar, so it must be called after onAwake; it gives the editor the same skin
	/// textures, colours and texture sizing that onAwake gives the panel.
	/// </summary>
	public void SetEventController(syvelinIGui3dEventProController eventController)
	{
		_eventController = eventController;
		
		_eventController.item.name = "_eventController";
		_eventController.titleBar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
		_eventController.titleBar.item.mesh.color = Color.white;
		
		_eventController.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_eventController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
		_eventController.item.mesh.textureSize = new Vector2(1.0f, msScreen.AppHeight / msUtility.CalculateHeightRow(0.0f)); 
		_eventController.item.mesh.Update();
		
		_eventController.titleBarSizeY = msUtility.CalculateHeightRow(0.0f);
		// Copies the title text as it is at this call; later changes to label do not reach the
		// editor.
		_eventController.titleBar.text.text = _titleBar.text.text;
		_eventController.titleBar.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
		_eventController.titleBar.text.fontStyle = FontStyle.Normal;
		_eventController.titleBar.text.Update();
	}

	public string GetTimerName(int id)
	{
		return _timersTab.GetTabName(id);
	}
	
	public void AddTimer(string name)
	{
		_timersTab.AddTab(name);
	}
	
	/// <summary>
	/// Clears tabs and rows but leaves _bkgColoA as it is, so the next row's colour depends on
	/// earlier adds.
	/// </summary>
	public void RemoveAllTimers()
	{
		_timersTab.ClearAllTabs();
		_list.RemoveAllItems(true);
	}
	
	/// <summary>
	/// Creates a row from stored values without opening the editor and without raising onEventAdd
	/// or onCreateEventSummary. The row's edit handlers capture the editor that is current at this
	/// call.
	/// </summary>
	public syvelinIGui3dEveEventSummaryProController AddEvent(int maskDays, byte hours, byte minutes, bool disable)
	{
		return add_event(_eventController, maskDays, hours, minutes, disable);
	}
	
	public void RemoveEvent(syvelinIGui3dBaseController oItem)
	{
		_list.RemoveItem(oItem, true);
	}
	
	public void SetEventUserData(syvelinIGui3dBaseController oItem, object userData)
	{
		_list.SetItemUserData(oItem, userData);
	}
	
	public object GetEventUserData(syvelinIGui3dBaseController oItem)
	{
		return _list.GetItemUserData(oItem);
	}
	
	/// <summary>
	/// DayOfWeek counts Sunday as 0, and adding 6 modulo 7 puts Monday at bit 0 and Sunday at bit
	/// 6. For example, Wednesday (3) gives 9 % 7 = 2, which is mask 4.
	/// </summary>
	public void SelectToday()
	{
	    int i = (int)System.DateTime.Now.DayOfWeek+6;
		_days.maskDays = 1<<(i%7);		
	}
	
	/// <summary>
	/// Raises the timer callback, then the day callback, without clearing the list first; this lets
	/// the host fill rows for the current selection.
	/// </summary>
	public void DispatchEvents()
	{
		if (_onTimerCallback != null)
			_onTimerCallback(this);
		
		if (_onDayCallback != null)
		{
			_onDayCallback(this);
			// The reset comes after the callback, so rows added inside the callback take their
			// colour from whatever value was left before.
			_bkgColoA = true;
		}
	}
	
	public bool isFeedbackBarVisible
	{
		get { return _feedbackBar.gameObject.activeSelf; }
		set { _feedbackBar.gameObject.SetActive(value); }
	}
	
	/// <summary>
	/// Redoes the full layout on each call, then lets the tab strip update.
	/// </summary>
	public void Update()
    {
        update_presentation();
		
		_timersTab.Update();
    }
    
    #endregion
	
	#region EVENTS
	
	public syvelinGui3dEveTimerProControllerEvent onBackCallback
	{
		get { return _onBackCallback; }
		set { _onBackCallback = value; }		
	}
	
	public syvelinGui3dEveTimerProControllerEvent onAddCallback
	{
		get { return _onAddCallback; }
		set { _onAddCallback = value; }		
	}
	
	public syvelinGui3dEveTimerProControllerEvent onDayCallback
	{
		get { return _onDayCallback; }
		set { _onDayCallback = value; }		
	}
	
	public syvelinGui3dEveTimerProControllerEvent onTimerCallback
	{
		get { return _onTimerCallback; }
		set { _onTimerCallback = value; }		
	}
	
	public syvelinGui3dEveTimerProControllerEventChange onEventAddCallback
	{
		get { return _onEventAddCallback; }
		set { _onEventAddCallback = value; }		
	}
	
	public syvelinGui3dEveTimerProControllerEventChange onEventRemoveCallback
	{
		get { return _onEventRemoveCallback; }
		set { _onEventRemoveCallback = value; }		
	}
	
	public syvelinGui3dEveTimerProControllerEventEdit onEventEditCallback
	{
		get { return _onEventEditCallback; }
		set { _onEventEditCallback = value; }		
	}
	
	public syvelinGui3dEveTimerProControllerEventChange onEventEditValueCallback
	{
		get { return _onEventEditValueCallback; }
		set { _onEventEditValueCallback = value; }		
	}
	
	public syvelinGui3dEveTimerProControllerEventChange onEventStateCallback
	{
		get { return _onEventStateCallback; }
		set { _onEventStateCallback = value; }		
	}
	
	public syvelinGui3dEveTimerProControllerEventChange onCreateEventSummary
	{
		get { return _onCreateEventSummary; }
		set { _onCreateEventSummary = value; }		
	}
	
	public syvelinGui3dEveTimerProControllerEvent onDayRebuildCallback
	{
		get { return _onDayRebuildCallback; }
		set { _onDayRebuildCallback = value; }		
	}
	
	#endregion
	
	
	#region INTERNALDELEGATES
	
    public void onAwake(MonoBehaviour behaviour)
    {
		_behaviour = behaviour;
		// All the panel's own widgets hang under this object; the shadows go under the tab strip
		// and the feedback bar under item.transform, which is this same object.
		GameObject gameObject = this._behaviour.gameObject;
		
		//SetBaseItem---------------------------------------------------------------
		_baseItem = new syvelinGui3dItem();
		// Passing this makes the panel the owner of the base item; the handlers below keep the
		// children in step with its screen, layer, size, transparency and show changes.
		_baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this, 0);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onShowStartCallback += onShowStart;
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		// The texture's vertical size is the app height divided by one row height, and the editor
		// gets the same sizing in SetEventController.
		_baseItem.mesh.textureSize = new Vector2(1.0f, msScreen.AppHeight / msUtility.CalculateHeightRow(0.0f)); 
		
		//SetText-------------------------------------------------------------------
		Vector3 titleBarItemPos = new Vector3(0.0f, 0.0f, -0.01f);		
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = gameObject.transform;
		// titleBarItemPos has z -0.01 and is shared by the text, title bar, tab, shadows and days;
		// its z is set to 0 before the list and feedback bar use it.
		_textItem.gameObject.transform.localPosition = titleBarItemPos;
		
		//Title bar--------------------------------------------------------------
		_titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
		// Default caption; the label property reads and writes this same title bar.
		_titleBar.label = "TIMER";
		_titleBar.item.name = "_titleBar";
		_titleBar.item.transform.parent = gameObject.transform;
		_titleBar.item.transform.localPosition = titleBarItemPos;
		_titleBar.item.mesh.color = Color.white;
		_titleBar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
		_titleBar.item.mesh.Update();
		
		//Title bar left button
		syvelinIGui3dButtonProController titleBarButtonLeft = _titleBar.buttonLeft;
		// Both title buttons are active, non-toggle icon buttons whose look is driven by
		// onGfxTitleBarState.
		titleBarButtonLeft.item.isActive = true;
		titleBarButtonLeft.toggle = false;
		
		Vector4 _currentIconFrame = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
		// icons.Get packs an atlas frame into a Vector4: x and y become the texture size, and z
		// and w become the offset.
		titleBarButtonLeft.item.mesh.textureSize = new Vector3(_currentIconFrame.x, _currentIconFrame.y);
		titleBarButtonLeft.item.mesh.textureOffset = new Vector3(_currentIconFrame.z, _currentIconFrame.w);
		titleBarButtonLeft.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);		
		titleBarButtonLeft.onGfxStateCallback += onGfxTitleBarState;
		titleBarButtonLeft.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
			// The back button only forwards to the host; the panel does nothing else on back.
			if (_onBackCallback != null) 
				_onBackCallback(this);
		};
		
		//Title bar right button
		syvelinIGui3dButtonProController titleBarButtonRight = _titleBar.buttonRight;
		titleBarButtonRight.item.isActive = true;
		titleBarButtonRight.toggle = false;
		_currentIconFrame = syvelin.Unity.Gui.System.skin.icons.Get("add");
		titleBarButtonRight.item.mesh.textureSize = new Vector3(_currentIconFrame.x, _currentIconFrame.y);
		titleBarButtonRight.item.mesh.textureOffset = new Vector3(_currentIconFrame.z, _currentIconFrame.w);
		titleBarButtonRight.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
		titleBarButtonRight.onGfxStateCallback += onGfxTitleBarState;
		titleBarButtonRight.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
			// Opens the editor first, then raises the add callback at once, before the user
			// confirms or discards the new event.
			add_event_from_gui();
			
			if (_onAddCallback != null) 
				_onAddCallback(this);
		};

		//Tab--------------------------------------------------------------
		_timersTab = syvelin.Unity.Gui.System.CreateTab();
		// Rotate mode makes the tab strip report neighbouring tabs with positions and rotations
		// while dragging, and the shadow buttons use these values.
		_timersTab.mode = syvelinGui3dTabProController.EMode.Rotate;
		_timersTab.item.name = "_timersTab";
		_timersTab.item.transform.parent = gameObject.transform;
		_timersTab.item.transform.localPosition = titleBarItemPos;
		_timersTab.onChangedCallback += onTabChanged;
		_timersTab.onInteractStartCallback += onTabInteractStart;
		_timersTab.onInteractCallback += onTabInteract;
		_timersTab.onInteractEndCallback += onTabInteractEnd;			
		_timersTab.item.mesh.texture = null;
		_timersTab.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_timersTab.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		
		//Tab shadow 0--------------------------------------------------------------
		_timerShadow0 = syvelin.Unity.Gui.System.CreateButton();
		// The two shadows are non-interactive, empty-mesh buttons parented under the tab strip;
		// they stay hidden until a drag and then show the names of the neighbouring tabs.
		_timerShadow0.label = string.Empty;
		_timerShadow0.item.name = "_timerShadow0";
		_timerShadow0.onGfxStateCallback += onGfxShadowState;
		_timerShadow0.item.isInteractive = false;
		_timerShadow0.item.mesh.isEmpty = true;
		_timerShadow0.item.isActive = false;
		
		//Tab shadow 1--------------------------------------------------------------
		_timerShadow1 = syvelin.Unity.Gui.System.CreateButton();
		_timerShadow1.label = string.Empty;
		_timerShadow1.item.name = "_timerShadow1";
		_timerShadow1.onGfxStateCallback += onGfxShadowState;	
		_timerShadow1.item.isInteractive = false;
		_timerShadow1.item.mesh.isEmpty = true;
		_timerShadow1.item.isActive = false;
		
		_timerShadow0.item.transform.parent = _timersTab.item.transform;
		_timerShadow0.item.transform.localPosition = titleBarItemPos;
		_timerShadow1.item.transform.parent = _timersTab.item.transform;
		_timerShadow1.item.transform.localPosition = titleBarItemPos;

		//Days----------------------------------------------------------------------
		_days = syvelin.Unity.Gui.System.CreateDays();
		// Toggle with one selection that must always stay set keeps the mask at exactly one bit,
		// which is what the currentDay getter expects.
		_days.toggle = true;
		_days.multiSelection = false;
		_days.alwaysOneSelected = true;
		_days.item.gameObject.name = "_days";
		_days.item.gameObject.transform.parent = gameObject.transform;
		_days.item.gameObject.transform.localPosition = titleBarItemPos;
		_days.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_days.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_days.onChangeCallback += onDayChange;
		
		// Sets z to 0 for the list and the feedback bar, which sit level with the base mesh.
		titleBarItemPos.z = 0.0f;
		//List-----------------------------------------------------------------------
		_list = syvelin.Unity.Gui.System.CreateList();
		// The list has no outline or background mesh, so only its rows are drawn.
		_list.item.name = "_list";
		_list.outline = false;
		_list.item.transform.parent = gameObject.transform;
		_list.item.transform.localPosition = titleBarItemPos;
		_list.item.mesh.isEmpty = true;
		_list.horizontal = false;

		// Runs before the first layout, so the panel opens on today's day.
		SelectToday();
		
		// The feedback bar starts hidden with a placeholder size; update_presentation resizes it
		// into a thin strip beside the tab and days.
		GameObject feedbackBarObject = new GameObject("_feedbackBar");
		feedbackBarObject.transform.parent = this.item.transform;
		feedbackBarObject.transform.localPosition = titleBarItemPos;
		_feedbackBar = new syvelinGui3dMesh();
		_feedbackBar.Init(feedbackBarObject);
		_feedbackBar.color = syvelin.Unity.Gui.System.skin.eveFeedbackColor;
		_feedbackBar.size = this.item.size;
		_feedbackBar.gameObject.SetActive(false);
		_feedbackBar.Update();
    }
    
    public void onDestroy()
    {
		// The editor's GameObject is destroyed here, and the field is cleared so later code sees
		// no editor.
		if (_eventController != null)
        {
            GameObject.Destroy(_eventController.item.gameObject);
            _eventController = null;
        }
        
		_feedbackBar.Term();
		_textItem.Term();
		_baseItem.Term();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    
    void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Propagates the base object's new layer to each direct child widget; rows inside the list
		// are not set here.
		_textItem.gameObject.layer = oObj.layer;
		_titleBar.item.layer = oObj.layer;
		_timerShadow1.item.layer = oObj.layer;
		_timerShadow0.item.layer = oObj.layer;
		_timersTab.item.layer = oObj.layer;
		_days.item.layer = oObj.layer;
		_list.item.layer = oObj.layer;
		_feedbackBar.gameObject.layer = oObj.layer;;
	}
	
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
		// Forwards the base item's transparency to every child so the whole panel fades together.
		_textItem.transparency = transparency;
		_titleBar.item.transparency = transparency;
		_timerShadow1.item.transparency = transparency;
		_timerShadow0.item.transparency = transparency;
		_timersTab.item.transparency = transparency;
		_days.item.transparency = transparency;
		_list.item.transparency = transparency;	
		_feedbackBar.transparency = transparency;
	}
	
	private void onShowStart(bool bShow)
	{
		// Hides the editor whenever the panel starts to show or hide, whatever bShow is.
		if (_eventController != null)
			_eventController.item.Show(false, false, 0.0f, true);
	}
    
    void onDayChange(syvelinIGui3dDaysProController sender)
    {
    	// Drops the old day's rows before asking the host for the new day's rows.
    	_list.RemoveAllItems(true);

        if (_onDayCallback != null)
		{	
			_onDayCallback(this);
			_bkgColoA = true;
		}
    }
    
    void onDayRebuild()
    {
    	// The reset comes before the clear and the callback, so the rebuilt list starts with
    	// colour A.
    	_bkgColoA = true;
		_list.RemoveAllItems(true);

        if (_onDayRebuildCallback != null)
            _onDayRebuildCallback(this);
    }
	
	void onGfxTitleBarState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		// Only the mesh texture and colour change here. The icon frame size and offset set in
		// onAwake stay as they are, so the same frame is read from whichever atlas is active.
		switch (eState)
		{
			case syvelinGui3dButtonProController.EGfxState.Selected:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
				break;

			case syvelinGui3dButtonProController.EGfxState.LongDown:
				// A long press dims the background and the text to half their skin colours.
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
				sender.text.Update();
				break;
			
			case syvelinGui3dButtonProController.EGfxState.NotSelected:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
				break;
				
			case syvelinGui3dButtonProController.EGfxState.Disable:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
				break;
		}
	}

	private void onGfxShadowState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		// Shadows look selected in every state, so they read as the highlighted tab while
		// dragging.
		sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
		sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;		
	}
	
	void onTabInteractStart(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		// indices holds the two tabs beside the current one, and -1 means there is no tab there,
		// which hides that shadow.
		_timerShadow0.item.isActive = (indices[0] != -1) ? true : false;
		_timerShadow1.item.isActive = (indices[1] != -1) ? true : false;
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);
		
		// Only x is taken from the tab strip; the shadow keeps its own y and z, and a duration of
		// 0 applies the move at once.
		Vector3 pos = _timerShadow0.item.transform.position;
		pos.x = positions[0];
		_timerShadow0.item.TranslateInTime(pos, 0.0f);
		_timerShadow0.item.RotateInTime(rotations[0], 0.0f);
		
		pos = _timerShadow1.item.transform.position;
		pos.x = positions[1];
		_timerShadow1.item.TranslateInTime(pos, 0.0f);		
		_timerShadow1.item.RotateInTime(rotations[1], 0.0f);
	}

	void onTabInteract(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		// Runs on each drag step with the same immediate placement as at the start, so the shadows
		// follow the drag.
		_timerShadow0.item.isActive = (indices[0] != -1) ? true : false;
		_timerShadow1.item.isActive = (indices[1] != -1) ? true : false;
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);
		
		Vector3 pos = _timerShadow0.item.transform.position;
		pos.x = positions[0];
		_timerShadow0.item.TranslateInTime(pos, 0.0f);
		_timerShadow0.item.RotateInTime(rotations[0], 0.0f);
		
		pos = _timerShadow1.item.transform.position;
		pos.x = positions[1];
		_timerShadow1.item.TranslateInTime(pos, 0.0f);		
		_timerShadow1.item.RotateInTime(rotations[1], 0.0f);
	}

	void onTabInteractEnd(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		_timerShadow0.item.isActive = (indices[0] != -1) ? true : false;
		_timerShadow1.item.isActive = (indices[1] != -1) ? true : false;
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);

		// At the end of a drag, visible shadows animate to their final place with duration 0.5,
		// while hidden ones jump there directly.
		Vector3 pos = _timerShadow0.item.transform.position;
		
		if (_timerShadow0.item.isActive)
		{
			pos.x = positions[0];
			_timerShadow0.item.TranslateInTime(pos, 0.5f);
			_timerShadow0.item.RotateInTime(rotations[0], 0.5f);
		}
		else
		{
			pos.x = positions[0];
			_timerShadow0.item.transform.position = pos;
			_timerShadow0.item.transform.rotation = rotations[0];
		}
		
		pos = _timerShadow1.item.transform.position;
		
		if (_timerShadow1.item.isActive)
		{
			pos.x = positions[1];
			_timerShadow1.item.TranslateInTime(pos, 0.5f);		
			_timerShadow1.item.RotateInTime(rotations[1], 0.5f);
		}
		else
		{
			pos.x = positions[1];
			_timerShadow1.item.transform.position = pos;		
			_timerShadow1.item.transform.rotation = rotations[1];
		}
	}
	
	/// <summary>
	/// The order is timer callback, then list clear, then day callback; the host learns the new
	/// timer before it is asked for rows.
	/// </summary>
	void onTabChanged(syvelinIGui3dTabProController sender)
	{
		if (_onTimerCallback != null)
			_onTimerCallback(this);
		
		_list.RemoveAllItems (true);

        if (_onDayCallback != null)
		{	
			_onDayCallback(this);
			_bkgColoA = true;
		}
	}
	
	#endregion
	#region INTERNALFUNC
	
	/// <summary>
	/// Sets up single-use callbacks on the shared editor, places it over the panel and opens it
	/// with the current time and the selected day mask.
	/// </summary>
	void add_event_from_gui()
	{
		if (_eventController != null)
		{
			_eventController.onDeleteCallback = delegate(syvelinIGui3dEventProController sender)
			{
				// Delete on a new event only closes the editor; no row is created.
				sender.item.Show(false, true, 0.0f, true);
				sender.onDeleteCallback = null;
			};
			
			_eventController.onBackCallback = delegate(syvelinIGui3dEventProController sender)
			{
				sender.onBackCallback = null;
				
				// Confirming adds a row from the editor's values, and the add and create callbacks
				// fire inside it.
				add_event_summary(sender);
				
				sender.item.Show(false, true, 0.0f, true);
				sender.onBackCallback = null;
				// onDayRebuild clears the whole list, including the row just added, and asks the
				// host to rebuild; the host must keep the new event during the add or create
				// callback to see it again.
				this.onDayRebuild();
			};
			
			_eventController.item.size = _baseItem.size;
			_eventController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 pos = _eventController.item.transform.position;
			// One unit less in z than the base item, so the editor is placed in front of the
			// panel.
			pos.z = _baseItem.transform.position.z-1;
			_eventController.item.transform.position = pos;
			_eventController.SetNowDateTime();
			// The new event starts on the day currently selected in the panel.
			_eventController.maskDays = _days.maskDays;
			_eventController.Update();
			_eventController.item.Show(true, true, 0.0f, true);
			_eventController.item.layer = _baseItem.layer;
		}
	}
	
	/// <summary>
	/// Builds a list row from the editor's current values; the row's later edits and deletes reuse
	/// that same editor instance.
	/// </summary>
	void add_event_summary(syvelinIGui3dEventProController oEvent)
	{
		syvelinIGui3dEveEventSummaryProController oEventSummary = msFactory.CreateEventSummary("_eventSummary");

		// Each edit request installs fresh single-use back and delete handlers, loads the row's
		// values into the editor and shows it.
		oEventSummary.onEditTimeCallback = delegate(syvelinIGui3dEveEventSummaryProController summary)
		{
			oEvent.onBackCallback = delegate(syvelinIGui3dEventProController sender)
			{
				if (_onEventEditCallback != null)
					_onEventEditCallback(this, oEvent, summary);
				
				// Confirming an edit copies the editor's time and mask back into the row; unlike
				// add_event, no day rebuild follows.
				oEventSummary.hours = oEvent.hours;
				oEventSummary.minutes = oEvent.minutes;
				oEventSummary.maskDays = oEvent.maskDays;
				oEventSummary.Update();

				oEvent.item.Show(false, true, 0.0f, true);				
				oEvent.onBackCallback = null;
			};

			oEvent.onDeleteCallback = delegate(syvelinIGui3dEventProController sender)
			{
				if (_onEventRemoveCallback != null)
					_onEventRemoveCallback(this, oEventSummary);
				
				// Delete removes only this row and raises the remove callback first, so the host
				// still sees the row.
				_list.RemoveItem(oEventSummary, true);
				
				oEvent.onDeleteCallback = null;
				oEvent.item.Show(false, true, 0.0f, true);				
			};
						
			oEvent.item.size = _baseItem.size;
			oEvent.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 pos = oEvent.item.transform.position;
			pos.z = _baseItem.transform.position.z-1;
			oEvent.item.transform.position = pos;
			oEvent.hours = summary.hours;
			oEvent.minutes = summary.minutes;
			oEvent.maskDays = summary.maskDays;
			oEvent.Update();
			oEvent.item.Show(true, true, 0.0f, true);
		};
		
		oEventSummary.onEditValueCallback = delegate(syvelinIGui3dEveEventSummaryProController sender)
		{
			if (_onEventEditValueCallback != null)
				_onEventEditValueCallback(this, oEventSummary);
		};
		
		oEventSummary.onStateCallback = delegate(syvelinIGui3dEveEventSummaryProController sender)
		{
			if (_onEventStateCallback != null)
				_onEventStateCallback(this, oEventSummary);
		};

		oEventSummary.hours = oEvent.hours;
		oEventSummary.minutes = oEvent.minutes;
		oEventSummary.maskDays = oEvent.maskDays;
		
		// Each row spans the list's width and is one row height tall, the same size
		// update_presentation gives rows on relayout.
		oEventSummary.item.size = new Vector3(_list.item.size.x, msUtility.CalculateHeightRow(0.0f), 0.0f);
		oEventSummary.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;

		// With the flag true, false, true for three adds, the rows get colours A, B, A.
		if (_bkgColoA)
			oEventSummary.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
		else
			oEventSummary.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		
		// This parses as _bkgColoA = !_bkgColoA, so the flag flips for the next row.
		_bkgColoA =! _bkgColoA;
		oEventSummary.Update();
		
		_list.AddItem(oEventSummary);
		
		if (_onEventAddCallback != null)
			_onEventAddCallback(this, oEventSummary);
			
			// Raised after the add callback, once the row is already in the list.
			if (_onCreateEventSummary != null)
			_onCreateEventSummary(this, oEventSummary);
	}
	
	/// <summary>
	/// Builds a row from given values for the host. Unlike add_event_summary, it raises no add or
	/// create callback. Its edit-confirm and delete handlers also call onDayRebuild, so the whole
	/// day is rebuilt after either one.
	/// </summary>
	syvelinIGui3dEveEventSummaryProController add_event(syvelinIGui3dEventProController oEvent, int maskDays, byte hours, byte minutes, bool disable)
	{
		syvelinIGui3dEveEventSummaryProController oEventSummary = msFactory.CreateEventSummary("_eventSummary");

		oEventSummary.onEditTimeCallback = delegate(syvelinIGui3dEveEventSummaryProController summary)
		{
			oEvent.onBackCallback = delegate(syvelinIGui3dEventProController sender)
			{
				if (_onEventEditCallback != null)
					_onEventEditCallback(this, oEvent, oEventSummary);
				
				oEventSummary.hours = oEvent.hours;
				oEventSummary.minutes = oEvent.minutes;
				oEventSummary.maskDays = oEvent.maskDays;
				oEventSummary.Update();
				
				oEvent.item.Show(false, true, 0.0f, true);				
				oEvent.onBackCallback = null;
				
				this.onDayRebuild();
			};

			oEvent.onDeleteCallback = delegate(syvelinIGui3dEventProController sender)
			{
				if (_onEventRemoveCallback != null)
					_onEventRemoveCallback(this, oEventSummary);
				
				_list.RemoveItem(oEventSummary, true);
				
				oEvent.onDeleteCallback = null;
				oEvent.item.Show(false, true, 0.0f, true);				
				
				this.onDayRebuild();
			};
						
			oEvent.item.size = _baseItem.size;
			oEvent.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 pos = oEvent.item.transform.position;
			pos.z = _baseItem.transform.position.z-1;
			oEvent.item.transform.position = pos;
			oEvent.hours = summary.hours;
			oEvent.minutes = summary.minutes;
			oEvent.maskDays = summary.maskDays;
			oEvent.Update();
			oEvent.item.Show(true, true, 0.0f, true);
		};
		
		oEventSummary.onEditValueCallback = delegate(syvelinIGui3dEveEventSummaryProController sender)
		{
			if (_onEventEditValueCallback != null)
				_onEventEditValueCallback(this, oEventSummary);
		};
		
		oEventSummary.onStateCallback = delegate(syvelinIGui3dEveEventSummaryProController sender)
		{
			if (_onEventStateCallback != null)
				_onEventStateCallback(this, oEventSummary);
		};

		// disable is set only here; rows made from the editor keep the summary's default.
		oEventSummary.disable = disable;
		oEventSummary.hours = hours;
		oEventSummary.minutes = minutes;
		oEventSummary.maskDays = maskDays;
		
		oEventSummary.item.size = new Vector3(_list.item.size.x, msUtility.CalculateHeightRow(0.0f), 0.0f);
		oEventSummary.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;

		if (_bkgColoA)
			oEventSummary.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
		else
			oEventSummary.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		
		_bkgColoA =! _bkgColoA;
		oEventSummary.Update();
		
		_list.AddItem(oEventSummary);
		
		return oEventSummary;
	}
		
	/// <summary>
	/// Stacks the widgets downward from y 0 inside the base size. For example, with base height 2
	/// and row height 0.3, the title bar is at 0, the tab is at -0.3 (height 0.2), the days are at
	/// -0.5 (height 0.2) and the list is at -0.7 with height 1.3.
	/// </summary>
	void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;					
		_textItem.Update();
		
		Vector3 _currentSize = _baseItem.size;		
		// Starts from the text item's z, so the title bar, tab and days keep its -0.01 depth.
		Vector3 _currentPosition = _textItem.transform.localPosition;
		_currentPosition.x = 0.0f;
		_currentPosition.y = 0.0f;
		
		//TitleBar	
		_currentSize.y = msUtility.CalculateHeightRow(0.0f);
		// The title bar is one row tall, and its font is 0.3 of that row height.
		_titleBar.item.size = _currentSize;
		_titleBar.item.transform.localPosition = _currentPosition;
		_titleBar.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
		_titleBar.text.fontStyle = FontStyle.Normal;
		_titleBar.text.Update();
		
		_currentPosition.y -= _currentSize.y;
		
		//Tab
		_currentSize.y = 0.2f;
		_timersTab.item.size = _currentSize;
		_timersTab.item.transform.localPosition = _currentPosition;
		// Shadows match the size of one visible tab so they line up with the tabs they imitate.
		_timerShadow0.item.size = _timersTab.visibleSize;
		_timerShadow1.item.size = _timersTab.visibleSize;

		_currentPosition.y -= _currentSize.y;

		//Days
		_currentSize.y = 0.2f;
		_days.item.size = _currentSize;
		_days.item.transform.localPosition = _currentPosition;
		
		_currentPosition.y -= _currentSize.y;

		//List
		_currentSize.y = _baseItem.size.y-(-_currentPosition.y);
		_list.item.size = _currentSize;
		// The list keeps its own z (0 from onAwake) instead of taking the text item's depth.
		_currentPosition.z = _list.item.transform.localPosition.z;
		_list.item.transform.localPosition = _currentPosition;
		
		// Rows are resized to the new list width before Reorder so they are laid out at their
		// current size.
		foreach (syvelinIGui3dBaseController listItem in _list.children)
		{
			listItem.item.size = new Vector3(_list.item.size.x, msUtility.CalculateHeightRow(0.0f));
		}
		
		_list.Reorder(true);

		// A 0.01-wide bar spanning the tab and days heights, placed at the tab's y and the days'
		// x, 0.01 in front of the days.
		_feedbackBar.size = new Vector3(0.01f, _days.item.size.y+_timersTab.item.size.y);
		_feedbackBar.gameObject.transform.localPosition = new Vector3(_days.item.transform.localPosition.x, _timersTab.item.transform.localPosition.y, _days.item.transform.localPosition.z-0.01f);
		_feedbackBar.Update();
		
	}
	
	public void RemoveAllEvents()
	{
		_bkgColoA = true;
		
		// The loop casts every child to the summary interface, so the list must hold only summary
		// rows; any open edit mode is closed before the rows are removed.
		foreach (syvelinIGui3dEveEventSummaryProController item in _list.children)
		{
			item.CloseEditMode();
		}

		_list.RemoveAllItems(true);
	}
	
	#endregion
}
