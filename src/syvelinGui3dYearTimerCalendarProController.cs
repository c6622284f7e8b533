/*
 * Combines a title bar, a year calendar and a tab strip of named timers into one panel in which
 * each calendar day belongs to one timer at most. Assignments live in _mapDays, which maps a day
 * key in yyyyMMdd form to a tab id. Clicking a day toggles it for the current tab, and
 * onGfxCalendar colors every day from that map. onAwake must run first: it builds all children and
 * connects the title bar arrows to the back and options callbacks. It also connects the tab
 * strip's drag events to two shadow buttons that mirror the tabs being dragged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class syvelinGui3dYearTimerCalendarProController : syvelinIGui3dYearTimerCalendarProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Keys are a four-digit year, a two-digit month and a two-digit day, so year 12, month 3, day
	/// 4 gives 00120304. Unique keys mean each day has one owner at most.
	/// </summary>
	private Dictionary<string, int> _mapDays = new Dictionary<string, int> ();

	private MonoBehaviour _behaviour;
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinIGui3dTitleBarProController _titleBar;
	private syvelinIGui3dYearCalendarProController _yearCalendar;
	private syvelinIGui3dTabProController _timersTab;
	/// <summary>
	/// Non-interactive buttons parented to the tab strip that display up to two tab names during a
	/// drag; each is hidden while its tab index is -1.
	/// </summary>
	private syvelinIGui3dButtonProController _timerShadow0;
	private syvelinIGui3dButtonProController _timerShadow1;

	//UI
	syvelinGui3dYearTimerCalendarProControllerEvent _onBackCallback;
	syvelinGui3dYearTimerCalendarProControllerEvent _onOptionsCallback;
	syvelinGui3dYearTimerCalendarProControllerEvent _onTimerCallback;

	#region syvelinIGui3dYearTimerCalendarProController interface
	public syvelinIGui3dItem item{ get{return _baseItem;} }
	public syvelinIGui3dMeshText text{ get{return _textItem;} }
	public float zHeight{ get{return 0f;} }
	public syvelinIGui3dTitleBarProController titleBar{ get{return _titleBar;} }
	public syvelinIGui3dYearCalendarProController calendar{ get{return _yearCalendar;} }
	public string label{ get{return _titleBar.label;} set{_titleBar.label = value;} }
	public int currentTimer{ get{return _timersTab.currentID;} set{_timersTab.currentID = value;} }
	public int timersCount{ get{return _timersTab.tabsCount;} }
	public string GetTimerName(int id)
	{
		return _timersTab.GetTabName(id);
	}
	public void AddTimer(string name)
	{
		_timersTab.AddTab(name);
	}
	/// <summary>
	/// Scans the whole map, so cost grows with the number of assigned days. Keys come back in
	/// dictionary enumeration order, which is not date order, and an id with no days yields an
	/// empty list.
	/// </summary>
	public List<string> GetTimerDays(int id)
	{
		var days = new List<string> ();
		foreach (var kvp in _mapDays)
		{
			if(kvp.Value == id)
				days.Add (kvp.Key);
		}
		return days;
	}
	/// <summary>
	/// Same scan as GetTimerDays, but it splits each key back into fixed fields: characters 0-3
	/// give the year, 4-5 the month and 6-7 the day, so 00120304 becomes year 12, month 3, day 4.
	/// </summary>
	public List<DateTime> GetTimerDays2(int id)
	{
		var days = new List<DateTime> ();
		foreach (var kvp in _mapDays)
		{
			if(kvp.Value == id)
			{
				var key = kvp.Key;
				var date = new DateTime(int.Parse(key.Substring(0,4)), int.Parse(key.Substring(4,2)), int.Parse(key.Substring(6,2)));
				days.Add (date);
			}
		}
		return days;
	}
	/// <summary>
	/// Builds the same zero-padded key that the calendar handlers make with yyyyMMdd, then adds the
	/// day or moves it to this id. Unlike a calendar click, setting a day to its current owner
	/// leaves it assigned.
	/// </summary>
	public void SetTimerDay(int id, UInt16 year, Byte month, Byte day)
	{
		var key = string.Concat (year.ToString ("D4"), month.ToString ("D2"), day.ToString ("D2"));
		if (_mapDays.ContainsKey (key))
			_mapDays[key] = id;
		else
			_mapDays.Add (key, id);
	}
	public void SetTimerDay(int id, System.DateTime date)
	{
		SetTimerDay (id, (UInt16)date.Year, (Byte)date.Month, (Byte)date.Day);
	}
	public void SelectMonthYear(DateTime date)
	{
		_yearCalendar.SelectMonthYear (date);
	}
	/// <summary>
	/// Clears the tabs and the day assignments together, so no day keeps an id of a removed tab.
	/// </summary>
	public void RemoveAllTimers()
	{
		_timersTab.ClearAllTabs ();
		_mapDays.Clear ();
	}
	/// <summary>
	/// The tab strip updates before the layout, which reads _timersTab.visibleSize to size the
	/// shadow buttons.
	/// </summary>
	public void Update()
	{
		_timersTab.Update ();

		update_presentation ();
	}
	#endregion
	
	#region UI
	public syvelinGui3dYearTimerCalendarProControllerEvent onBackCallback{ get{return _onBackCallback;} set{_onBackCallback = value;} }
	public syvelinGui3dYearTimerCalendarProControllerEvent onOptionsCallback{ get{return _onOptionsCallback;} set{_onOptionsCallback = value;} }
	
	public syvelinGui3dYearTimerCalendarProControllerEvent onTimerCallback{ get{return _onTimerCallback;} set{_onTimerCallback = value;} }
	#endregion
	
	#region syvelinIGui3dBaseController interface
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		
		var gameObject = _behaviour.gameObject;
		
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init (gameObject, gameObject.GetComponent<BoxCollider>(), this);
		
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

		var th = new Vector3(0f, 0f, -0.001f);
		
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = gameObject.transform;
		_textItem.gameObject.transform.localPosition = th;

		_titleBar = syvelin.Unity.Gui.System.CreateTitleBar ();
		_titleBar.label = "CALENDAR";
		_titleBar.item.name = "_titleBar";
		_titleBar.item.transform.parent = gameObject.transform;
		_titleBar.item.transform.localPosition = th;
		_titleBar.item.mesh.color = Color.black;
		_titleBar.item.mesh.texture = null;

		// The left button is a non-toggle back arrow. icons.Get returns a Vector4 whose x and y
		// become the texture size and whose z and w become the offset into the icon sheet, shown
		// at half scale.
		var buttonLeft = _titleBar.buttonLeft;
		{
			buttonLeft.item.isActive = true;
			buttonLeft.toggle = false;
			var uv = syvelin.Unity.Gui.System.skin.icons.Get ("arrow_left");
			buttonLeft.item.mesh.textureSize = new Vector3(uv.x, uv.y);
			buttonLeft.item.mesh.textureOffset = new Vector3 (uv.z, uv.w);
			buttonLeft.item.mesh.scale = new Vector3(0.5f, 0.5f, 0f);
			// Selected switches to the selected icon sheet, and LongDown halves the background and
			// text colors. NotSelected and Disable return to the normal icon sheet with the
			// selected or disabled background color.
			buttonLeft.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
				switch (eState)
				{
				case syvelinGui3dButtonProController.EGfxState.Selected:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
					break;
					
				case syvelinGui3dButtonProController.EGfxState.LongDown:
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
			};
			// Raises the back callback with this controller as sender, only when one is set.
			buttonLeft.onClickedCallback = delegate (syvelinIGui3dButtonProController sender) {
				if(_onBackCallback != null)
					_onBackCallback (this);
			};
		}

		// Mirrors the left button with the "more" icon and raises the options callback instead.
		var buttonRight = _titleBar.buttonRight;
		{
			buttonRight.item.isActive = true;
			buttonRight.toggle = false;
			var uv = syvelin.Unity.Gui.System.skin.icons.Get ("more");
			buttonRight.item.mesh.textureSize = new Vector3(uv.x, uv.y);
			buttonRight.item.mesh.textureOffset = new Vector3 (uv.z, uv.w);
			buttonRight.item.mesh.scale = new Vector3(0.5f, 0.5f, 0f);
			buttonRight.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
				switch (eState)
				{
				case syvelinGui3dButtonProController.EGfxState.Selected:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
					break;
					
				case syvelinGui3dButtonProController.EGfxState.LongDown:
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
			};
			buttonRight.onClickedCallback = delegate (syvelinIGui3dButtonProController sender) {
				if(_onOptionsCallback != null)
					_onOptionsCallback (this);
			};
		}

		_yearCalendar = syvelin.Unity.Gui.System.CreateYearCalendar ();
		_yearCalendar.item.name = "_yearCalendar";
		_yearCalendar.item.transform.parent = gameObject.transform;
		_yearCalendar.item.transform.localPosition = th;
		_yearCalendar.item.mesh.isEmpty = true;
		_yearCalendar.titleBar.item.mesh.isEmpty = true;
		_yearCalendar.bottomTitleBar = true;
		// These hooks let this controller color each day from _mapDays and update the map when a
		// day is clicked.
		_yearCalendar.onGfxStateCallback = onGfxCalendar;
		_yearCalendar.onDaySelectedCallback = onCalendarDaySelect;

		_timersTab = syvelin.Unity.Gui.System.CreateTab ();
		_timersTab.mode = syvelinGui3dTabProController.EMode.Rotate;
		_timersTab.item.name = "_timersTab";
		_timersTab.item.transform.parent = gameObject.transform;
		_timersTab.item.transform.localPosition = th;
		_timersTab.item.mesh.color = Color.black;
		_timersTab.item.mesh.texture = null;
		// The changed event drives the calendar redraw, and the three interaction events move the
		// shadow buttons during a drag.
		_timersTab.onChangedCallback += onTabChanged;
		_timersTab.onInteractStartCallback += onTabInteractStart;
		_timersTab.onInteractCallback += onTabInteract;
		_timersTab.onInteractEndCallback += onTabInteractEnd;
	
		{
			// Both shadows start hidden, with an empty mesh and no interaction; onGfxShadowState
			// colors them.
			_timerShadow0 = syvelin.Unity.Gui.System.CreateButton ();
			_timerShadow0.label = string.Empty;
			_timerShadow0.item.name = "_timerShadow0";
			_timerShadow0.onGfxStateCallback += onGfxShadowState;
			_timerShadow0.item.isInteractive = false;
			_timerShadow0.item.mesh.isEmpty = true;
			_timerShadow0.item.isActive = false;
		}{
			_timerShadow1 = syvelin.Unity.Gui.System.CreateButton ();
			_timerShadow1.label = string.Empty;
			_timerShadow1.item.name = "_timerShadow1";
			_timerShadow1.onGfxStateCallback += onGfxShadowState;
			_timerShadow1.item.isInteractive = false;
			_timerShadow1.item.mesh.isEmpty = true;
			_timerShadow1.item.isActive = false;
		}
		_timerShadow0.item.transform.parent = _timersTab.item.transform;
		_timerShadow0.item.transform.localPosition = th;
		_timerShadow1.item.transform.parent = _timersTab.item.transform;
		_timerShadow1.item.transform.localPosition = th;
	}

	public void onDestroy()
	{
		_textItem.Term ();
		_baseItem.Term ();
	}
	#endregion
	#region on callbacks
	private void onScreenChanged(float w, float h)
	{
		// Layout runs first, so the tab strip already has its new size when it updates.
		update_presentation ();
		_timersTab.Update ();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		var titleBar = _titleBar.item;
		var layer = oObj.layer;
		_textItem.gameObject.layer = layer;
		_timerShadow1.item.layer = layer;
		_timerShadow0.item.layer = layer;
		_timersTab.item.layer = layer;
		_yearCalendar.item.layer = layer;
		titleBar.layer = layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation ();
	}

	private void onTransparencyChanged(float transparency)
	{
		var titleBar = _titleBar.item;
		_textItem.transparency = transparency;
		_timerShadow1.item.transparency = transparency;
		_timerShadow0.item.transparency = transparency;
		_timersTab.item.transparency = transparency;
		_yearCalendar.item.transparency = transparency;
		titleBar.transparency = transparency;
	}
	
	private void onGfxShadowState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		// eState is ignored, so a shadow always looks selected.
		sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
		sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
	}
	
	/// <summary>
	/// Slot 0 of each array drives _timerShadow0 and slot 1 drives _timerShadow1, and an index of
	/// -1 hides that shadow. Each shadow keeps its world y and z and jumps to the given world x and
	/// rotation with a duration of 0.
	/// </summary>
	private void onTabInteractStart(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		_timerShadow0.item.isActive = indices[0] != -1 ? true : false;
		_timerShadow1.item.isActive = indices[1] != -1 ? true : false;

		_timerShadow0.label = sender.GetTabName (indices[0]);
		_timerShadow1.label = sender.GetTabName (indices[1]);

		var vTo = _timerShadow0.item.transform.position;
		vTo.x = positions[0];
		_timerShadow0.item.TranslateInTime (vTo, 0f);
		_timerShadow0.item.RotateInTime (rotations[0], 0f);
		vTo = _timerShadow1.item.transform.position;
		vTo.x = positions[1];
		_timerShadow1.item.TranslateInTime (vTo, 0f);
		_timerShadow1.item.RotateInTime (rotations[1], 0f);
	}
	
	/// <summary>
	/// Same as the start handler; it runs on each drag step, so the shadows follow the tabs with no
	/// animation.
	/// </summary>
	private void onTabInteract(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		_timerShadow0.item.isActive = indices[0] != -1 ? true : false;
		_timerShadow1.item.isActive = indices[1] != -1 ? true : false;

		_timerShadow0.label = sender.GetTabName (indices[0]);
		_timerShadow1.label = sender.GetTabName (indices[1]);

		var vTo = _timerShadow0.item.transform.position;
		vTo.x = positions[0];
		_timerShadow0.item.TranslateInTime (vTo, 0f);
		_timerShadow0.item.RotateInTime (rotations[0], 0f);
		vTo = _timerShadow1.item.transform.position;
		vTo.x = positions[1];
		_timerShadow1.item.TranslateInTime (vTo, 0f);
		_timerShadow1.item.RotateInTime (rotations[1], 0f);
	}
	
	/// <summary>
	/// A visible shadow glides to its final x and rotation with a duration of 0.5. A hidden shadow
	/// is set there directly instead of being animated.
	/// </summary>
	private void onTabInteractEnd(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		_timerShadow0.item.isActive = indices[0] != -1 ? true : false;
		_timerShadow1.item.isActive = indices[1] != -1 ? true : false;
		
		_timerShadow0.label = sender.GetTabName (indices[0]);
		_timerShadow1.label = sender.GetTabName (indices[1]);
		
		var vTo = _timerShadow0.item.transform.position;
		if (_timerShadow0.item.isActive)
		{
			vTo.x = positions[0];
			_timerShadow0.item.TranslateInTime (vTo, 0.5f);
			_timerShadow0.item.RotateInTime (rotations[0], 0.5f);
		}
		else
		{
			vTo.x = positions[0] ;
			_timerShadow0.item.transform.position = vTo;
			_timerShadow0.item.transform.rotation = rotations[0];
		}
		vTo = _timerShadow1.item.transform.position;
		if (_timerShadow1.item.isActive)
		{
			vTo.x = positions[1];
			_timerShadow1.item.TranslateInTime (vTo, 0.5f);
			_timerShadow1.item.RotateInTime (rotations[1], 0.5f);
		}
		else
		{
			vTo.x = positions[1] ;
			_timerShadow1.item.transform.position = vTo;
			_timerShadow1.item.transform.rotation = rotations[1];
		}
	}

	/// <summary>
	/// Raises the timer callback, then redraws the calendar so the days are drawn again against the
	/// new current tab.
	/// </summary>
	private void onTabChanged (syvelinIGui3dTabProController sender)
	{
		if (_onTimerCallback != null)
			_onTimerCallback (this);

		_yearCalendar.Draw ();
	}

	/// <summary>
	/// Toggles the clicked day for the current tab. Example with current tab 2: a free day becomes
	/// 2, a day held by tab 1 moves to 2, and a day already held by 2 is removed.
	/// </summary>
	private void onCalendarDaySelect (syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController button)
	{
		var day = sender.selectedDate.ToString ("yyyyMMdd");

		var prevTimerID = -1;
		if (_mapDays.ContainsKey (day))
		{
			prevTimerID = _mapDays [day];
			if(prevTimerID != _timersTab.currentID)
				_mapDays[day] = _timersTab.currentID;
			else
				_mapDays.Remove (day);			
		}
		else
			_mapDays.Add (day, _timersTab.currentID);
	}

	/// <summary>
	/// A day owned by another tab gets the disabled background and one of the current tab gets the
	/// selected background, both with selected text. An unassigned day gets a transparent mesh and
	/// normal text. Today then gets bold alert-colored text, and the text is rebuilt last so every
	/// change shows.
	/// </summary>
	private void onGfxCalendar (syvelinIGui3dYearCalendarProController sender, bool isTodayDay, System.DateTime date, syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState)
	{
		var curTimerID = _timersTab.currentID;
		var day = date.ToString ("yyyyMMdd");
	
		if (_mapDays.ContainsKey (day)) {
			button.item.mesh.isTrasparent = false;
			var timerID = _mapDays [day];
			if (timerID != curTimerID) {
				button.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
				button.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
			} else {
				button.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
				button.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
			}
		} 
		else 
		{
			button.item.mesh.isTrasparent = true;
			button.text.color = syvelin.Unity.Gui.System.skin.textColor;
		}

		if(isTodayDay)
		{
			button.text.fontStyle = FontStyle.Bold;
			button.text.color = syvelin.Unity.Gui.System.skin.alertColor;
		}
		else
			button.text.fontStyle = FontStyle.Normal;
		
		button.text.Update ();
	}
	#endregion	
	#region internals
	/// <summary>
	/// Stacks three bands downward at the full base width: the title bar at skin height, the
	/// calendar filling the remaining height and the tab strip at skin height. pos comes from the
	/// text item, so every band takes its z of -0.001. Example: a base height of 10 and a bar
	/// height of 1 place the title at y 0, the calendar at y -1 with height 8 and the tabs at y -9.
	/// </summary>
	private void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update ();
		
		var s = _baseItem.size;
		var pos = _textItem.transform.localPosition;
		pos.x = 0f;
		pos.y = 0f;
		s.y = syvelin.Unity.Gui.System.skin.titelBarHeight;
		_titleBar.item.size = s;
		_titleBar.item.transform.localPosition = pos;
		pos.y -= s.y;
		s.y = _baseItem.size.y - s.y - syvelin.Unity.Gui.System.skin.titelBarHeight;
		_yearCalendar.item.size = s;
		_yearCalendar.item.transform.localPosition = pos;
		pos.y -= s.y;
		s.y = syvelin.Unity.Gui.System.skin.titelBarHeight;
		_timersTab.item.size = s;
		_timersTab.item.transform.localPosition = pos;
		
		// Each shadow matches the visible size of one tab as reported by the strip.
		_timerShadow0.item.size = _timersTab.visibleSize;
		_timerShadow1.item.size = _timersTab.visibleSize;
	}
	#endregion
}
