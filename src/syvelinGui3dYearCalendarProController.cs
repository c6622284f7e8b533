/*
 * Drives a 3D month-view calendar in which a user toggles individual days on and off, on top of a
 * MonoBehaviour's GameObject. onAwake must run first: it builds the title bar with previous/next
 * arrows and 49 buttons (7 weekday headers plus 42 day cells), then lays out the current month.
 * The month shown (_dateTime), the set of toggled days (_dates) and the cell indexes from
 * update_daysPerMonth are shared by the click and style handlers. Those handlers map a button back
 * to a day through its position in _daysPerMonth. update_presentation places the buttons, and runs
 * on Update and on screen or size changes.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dYearCalendarProController : syvelinIGui3dYearCalendarProController, syvelinIGui3dBaseController
{
	private MonoBehaviour _behaviour 							= null;
	private syvelinGui3dItem _baseItem 								= null;
	private syvelinGui3dMeshText _textItem 							= null;

	private syvelinIGui3dTitleBarProController _titleBar			= null;

	/// <summary>
	/// _dateTimeSelected is the last day clicked. _dateTime is always kept at midnight on the 1st
	/// of the displayed month.
	/// </summary>
	private DateTime _dateTimeSelected;
	private DateTime _dateTime;
	private DateTime _dateTimeMin								= DateTime.MinValue;
	private DateTime _dateTimeMax								= DateTime.MaxValue;
	private CultureInfo _culture								= null;
	private bool _bottomTitleBar								= false;

	syvelinGui3dYearCalendarProControllerEvent _onPreviousCallback	= null;
	syvelinGui3dYearCalendarProControllerEvent _onNextCallback		= null;
	syvelinGui3dYearCalendarProControllerEvent _onChangeMonthCallback = null;
	syvelinGui3dYearCalendarProControllerDaySelectedEvent _onDaySelectedCallback = null;
	syvelinGui3dYearCalendarProControllerGfxEvent _onGfxStateCallback = null;

	/// <summary>
	/// Indexes 0–6 are the weekday header buttons and 7–48 are six rows of day cells. A day's cell
	/// is found from its index, so this order must not change.
	/// </summary>
	private List<syvelinIGui3dButtonProController> _daysPerMonth	= new List<syvelinIGui3dButtonProController>();
	/// <summary>
	/// Keys are "yyyyMMdd", so each calendar day is stored once whatever its time of day. The
	/// sorted keys keep the values in date order.
	/// </summary>
	private SortedDictionary<string, DateTime> _dates			= new SortedDictionary<string, DateTime>();
	/// <summary>
	/// First and last day-cell indexes of the shown month, and today's cell or -1.
	/// update_daysPerMonth recomputes them on every redraw.
	/// </summary>
	private int _startDayIndex;
	private int _endDayIndex;
	private int _todayDayIndex									= -1;

	public syvelinIGui3dItem item								{ get { return _baseItem; } }
	public syvelinIGui3dMeshText text							{ get { return _textItem; } }
	/// <summary>
	/// The calendar reports no depth of its own.
	/// </summary>
	public float zHeight									{ get { return (0f); } }

	public syvelinIGui3dTitleBarProController titleBar			{ get { return _titleBar; } }

	public bool bottomTitleBar								{ get { return _bottomTitleBar; } set { _bottomTitleBar = value; } }

	public DateTime min										{ get { return _dateTimeMin; } set { _dateTimeMin = value; } }
	public DateTime max										{ get { return _dateTimeMax; } set { _dateTimeMax = value; } }
	public DateTime currentMonthYear						{ get { return _dateTime; } }
	public DateTime selectedDate							{ get { return _dateTimeSelected; } }

	/// <summary>
	/// Passing any day other than the 1st differs from _dateTime, so even a date in the shown month
	/// redraws and fires onChangeMonthCallback.
	/// </summary>
	public void SelectMonthYear(DateTime date)
	{
		if(_dateTime != date) select_date(date);
	}

	/// <summary>
	/// Replaces the whole selection and then redraws the shown month so the toggle states match.
	/// days must not be null.
	/// </summary>
	public void SelectDays(DateTime[] days)
	{
		_dates.Clear();

		for(int i = 0; i < days.Length; i++)
		{
			string s = days[i].ToString("yyyyMMdd");
			// Duplicates of the same calendar day keep the first DateTime given, including its
			// time.
			if(!_dates.ContainsKey(s)) _dates.Add(s, days[i]);
		}

		update_daysPerMonth();
	}

	/// <summary>
	/// The array is built by walking the sorted dictionary, so it comes back in ascending date
	/// order.
	/// </summary>
	public DateTime[] GetSelectedDays()
	{
		DateTime[] _dts = new DateTime[_dates.Count];
			
		int i = 0;
		foreach(KeyValuePair<string, DateTime> _pair in _dates)
		{
			_dts[i] = _pair.Value;
			i ++;	
		}

		return _dts;
	}

	public syvelinGui3dYearCalendarProControllerEvent onPreviousCallback		{ get { return _onPreviousCallback; } set { _onPreviousCallback = value; } }
	public syvelinGui3dYearCalendarProControllerEvent onNextCallback			{ get { return _onNextCallback; } set { _onNextCallback = value; } }
	public syvelinGui3dYearCalendarProControllerEvent onChangeMonthCallback		{ get { return _onChangeMonthCallback; } set { _onChangeMonthCallback = value; } }
	public syvelinGui3dYearCalendarProControllerDaySelectedEvent onDaySelectedCallback { get { return _onDaySelectedCallback; } set { _onDaySelectedCallback = value; } }
	public syvelinGui3dYearCalendarProControllerGfxEvent onGfxStateCallback		{ get { return _onGfxStateCallback; } set { _onGfxStateCallback = value; } }

	public void onAwake(MonoBehaviour behaviour)
	{
		try
		{
			// Any failure to resolve the mesh text locale falls back to en-us. The month names in
			// the title come from this culture.
			_culture = CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale);
		}
		catch(Exception)
		{
			_culture = CultureInfo.GetCultureInfo("en-us");
		}
		
		_behaviour = behaviour;
		GameObject _root = _behaviour.gameObject;

		DateTime _dtNow = DateTime.Now;
		// The displayed month is normalised to the 1st, while the selected date keeps today's day
		// but drops the time.
		_dateTime = new DateTime(_dtNow.Year, _dtNow.Month, 1);
		_dateTimeSelected = new DateTime(_dtNow.Year, _dtNow.Month, _dtNow.Day);

		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(_root, _root.GetComponent<BoxCollider>(), this, 0);
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		_baseItem.onTransparencyCallback	+= onTransparencyChanged;

		_baseItem.mesh.color				= syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture				= syvelin.Unity.Gui.System.skin.backgroundTexture;

		// Every child starts at this small negative z. update_presentation copies it from
		// _textItem, so the children keep that offset after layout.
		Vector3 _pos 				= new Vector3(0f, 0f, -0.001f);

		_textItem 					= new syvelinGui3dMeshText(0);
		_textItem.Init();
		_textItem.gameObject.name	= "_textItem";
		_textItem.text				= string.Empty;
		_textItem.anchor			= TextAnchor.MiddleCenter;
		_textItem.color				= syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = _root.transform;
		_textItem.gameObject.transform.localPosition	= _pos;

		_titleBar					= syvelin.Unity.Gui.System.CreateTitleBar();
		_titleBar.label				= string.Empty;
		_titleBar.item.gameObject.name = "_titleBar";
		_titleBar.item.gameObject.transform.parent = _root.transform;
		_titleBar.item.gameObject.transform.localPosition	= _pos;
		_titleBar.item.mesh.color 	= Color.black;
		_titleBar.item.mesh.texture = null;

		syvelinIGui3dButtonProController _left = _titleBar.buttonLeft;
		_left.item.isActive			= true;
		_left.toggle				= false;
		// The Vector4 from icons.Get is used as an atlas rectangle: x and y are the size, z and w
		// are the offset.
		Vector4 _iconSize			= syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
		_left.item.mesh.textureSize	= new Vector3(_iconSize.x, _iconSize.y);
		_left.item.mesh.textureOffset = new Vector3(_iconSize.z, _iconSize.w);
		_left.item.mesh.scale		= new Vector3(0.5f, 0.5f, 0f);

		_left.onGfxStateCallback	+= (sender, eState) =>
		{
			switch(eState)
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
		// The previous-month callback fires on every click, even when remove_month refuses to go
		// below min and the month does not change.
		_left.onClickedCallback += (sender) => { remove_month(); if(_onPreviousCallback != null) _onPreviousCallback(this); };

		syvelinIGui3dButtonProController _right = _titleBar.buttonRight;
		_right.item.isActive		= true;
		_right.toggle				= false;
		_iconSize					= syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
		_right.item.mesh.textureSize = new Vector3(_iconSize.x, _iconSize.y);
		_right.item.mesh.textureOffset = new Vector3(_iconSize.z, _iconSize.w);
		_right.item.mesh.scale		= new Vector3(0.5f, 0.5f, 0f);

		_right.onGfxStateCallback	+= (sender, eState) =>
		{
			switch(eState)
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
		// The same rule applies here: onNextCallback fires even when add_month is stopped by max.
		_right.onClickedCallback	+= (sender) => { add_month(); if(_onNextCallback != null) _onNextCallback(this); };

		// Headers take name entries 1 to 6 and then 0. update_daysPerMonth places Monday in column
		// 0 and Sunday in column 6.
		string[] _dayNames = syvelin.Unity.Gui.System.GetShortDays();
		int _currentDay = 1;
		// 49 buttons form a 7 by 7 grid. The first row holds the non-interactive headers and the
		// other six rows hold toggle day cells.
		for(int i = 0; i < 49; i ++)
		{
			if(i >= 0 && i < 7)
			{
				syvelinIGui3dButtonProController _text = syvelin.Unity.Gui.System.CreateButton();
				_text.label 				= string.Empty;
				_text.item.name				= i.ToString();
				_text.item.gameObject.transform.parent = _root.transform;
				_text.item.gameObject.transform.localPosition = _pos;
				_text.item.isInteractive	= false;
				_text.item.mesh.isEmpty		= true;
				_text.text.lineSpacing		= 0.8f;
				
				_text.label					= _dayNames[_currentDay].ToUpper();
				_currentDay++;
				if(_currentDay == 7) _currentDay = 0;
				
				_daysPerMonth.Add(_text);
			}
			else
			{
				syvelinIGui3dButtonProController _item = syvelin.Unity.Gui.System.CreateButton();
				_item.label					= string.Empty;
				_item.toggle				= true;
				_item.selected				= false;
				// All day cells share one click handler, which works out the day from the cell's
				// index.
				_item.onClickedCallback 	= onDayClicked;
				_item.item.name				= i.ToString();
				_item.item.gameObject.transform.parent = _root.transform;
				_item.item.gameObject.transform.localPosition = _pos;
				_item.item.mesh.texture		= syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
				_item.text.lineSpacing		= 0.8f;

				_item.onGfxStateCallback	+= (sender, eState) =>
				{
					switch(eState)
					{
						case syvelinGui3dButtonProController.EGfxState.Selected: 
							sender.item.mesh.isTrasparent = false;
							sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
							sender.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
							sender.text.Update();
							break;
						case syvelinGui3dButtonProController.EGfxState.LongDown: 
							sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f; 
							sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f; 
							sender.text.Update();
							break;
						case syvelinGui3dButtonProController.EGfxState.NotSelected: 
							sender.item.mesh.isTrasparent = true;
							sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor; 
							sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
							sender.text.Update();
							break;
						case syvelinGui3dButtonProController.EGfxState.Disable:
							sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor; 
							sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
							sender.text.Update();
							break;
					}
				};
				
				_daysPerMonth.Add(_item);
			}
		}

		// _dateTime is midnight on the 1st, so DateTime.Now normally differs from it. This call
		// therefore sets the title, lays out the days and fires onChangeMonthCallback.
		set_current_month_year(DateTime.Now);
	}

	public void Draw()
	{
		update_daysPerMonth();
	}

	public void Update()
	{
		update_presentation();
	}

	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	/// <summary>
	/// Copies the root's new layer to every button, the title bar and the text so they render
	/// together.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		for (int i = 0; i < _daysPerMonth.Count; i ++) 
		{
			_daysPerMonth[i].item.layer = oObj.layer;
		}
		_titleBar.item.layer = _textItem.gameObject.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		for(int i = 0; i < _daysPerMonth.Count; i++)
		{
			_daysPerMonth[i].item.transparency = transparency;
		}
		_titleBar.item.transparency = _textItem.transparency = transparency;
	}

	/// <summary>
	/// Worked example: if the month starts on a Wednesday, _startDayIndex is 9. Clicking cell 20
	/// then gives day 20 - 9 + 1 = 12.
	/// </summary>
	private void onDayClicked(syvelinIGui3dButtonProController sender)
	{
		int _index 	= _daysPerMonth.FindIndex(_startDayIndex, (obj) => { return(obj == sender); });
		int _day	= (_index - _startDayIndex) + 1;
		_dateTimeSelected = new DateTime(_dateTime.Year, _dateTime.Month, _day);

		string _buf = _dateTimeSelected.ToString("yyyyMMdd");
		// The toggle state of the clicked button decides whether its day is added to or removed
		// from _dates.
		if(sender.selected)
		{
			if(!_dates.ContainsKey(_buf)) _dates.Add(_buf, _dateTimeSelected);
		}
		else
		{
			if(_dates.ContainsKey(_buf)) _dates.Remove(_buf);
		}

		if(_onDaySelectedCallback != null) _onDaySelectedCallback(this, sender);

		if(_onGfxStateCallback != null)
		{
			bool _isToday = false;
			// Today counts only when today's cell is in the shown month, and its day number equals
			// the clicked day.
			if(_todayDayIndex != -1)
			{
				int _i = _todayDayIndex - _startDayIndex + 1;
				if(_i == _day) _isToday = true;
			}

			DateTime _dtToday	= new DateTime(_dateTimeSelected.Year, _dateTimeSelected.Month, _day);

			_onGfxStateCallback(this, 
			                    _isToday, 
			                    _dtToday, 
			                    sender, 
			                    (sender.selected) ? syvelinGui3dButtonProController.EGfxState.Selected : syvelinGui3dButtonProController.EGfxState.NotSelected);
		}
	}

	private void set_current_month_year(DateTime dateTime)
	{
		// The incoming date is compared before it is normalised to the 1st. Only an exact match
		// with the current _dateTime skips the redraw and the callback.
		if(_dateTime != dateTime)
		{
			_dateTime = new DateTime(dateTime.Year, dateTime.Month, 1);

			// The title is the month name from _culture followed by the year, for example "March
			// 2025" under en-us.
			string _currentTitle 	= _culture.DateTimeFormat.MonthNames[_dateTime.Month - 1] + " " + _dateTime.Year;
			_titleBar.label			= _currentTitle;

			update_daysPerMonth();

			if(_onChangeMonthCallback != null) _onChangeMonthCallback(this);
		}
	}

	private void select_date(DateTime dateTime)
	{
		set_current_month_year(dateTime);
	}

	private void add_month()
	{
		// The check uses the 1st of the shown month, so moving forward stops once that 1st is no
		// longer before max.
		if(_dateTime < _dateTimeMax) set_current_month_year(_dateTime.AddMonths(1));
	}

	private void remove_month()
	{
		// This mirrors add_month: moving back stops once the 1st of the shown month is no longer
		// after min.
		if(_dateTime > _dateTimeMin) set_current_month_year(_dateTime.AddMonths(-1));
	}

	/// <summary>
	/// Fills the day cells for the shown month, hides the unused ones, refreshes each toggle from
	/// _dates and gives today's cell its own styling handler.
	/// </summary>
	private void update_daysPerMonth()
	{
		DateTime _month 	= new DateTime(_dateTime.Year, _dateTime.Month, 1);
		int _dow 			= (int)_month.DayOfWeek;
		if(_dow == 0) _dow = 7;
		// DayOfWeek numbers Sunday as 0, so it is moved to 7 to make the week Monday-first. A
		// month starting on a Monday begins at cell 7, and one starting on a Sunday begins at cell
		// 13.
		_startDayIndex 		= 7 + (_dow - 1);

		for (int i = 7; i < _startDayIndex; i++) 
		{
			_daysPerMonth[i].item.isActive = false;
		}
		
		int _dim 			= DateTime.DaysInMonth(_dateTime.Year, _dateTime.Month);
		// _end starts one row past the first row plus the month length. The first-row loop lowers
		// it once per day, so it ends at _startDayIndex + days in month.
		int _end			= 14 + _dim;
		int _day			= 1;

		// Fills the rest of the first week row. For a Wednesday start this covers cells 9 to 13
		// with days 01 to 05 and lowers _end by 5.
		for(int i = _startDayIndex; i < 14; i++)
		{
			syvelinIGui3dButtonProController _item = _daysPerMonth[i];
			_item.item.isActive 	= true;
			// Each visible cell is styled through onGfxDay. Today's cell is switched to onGfxToday
			// further down.
			_item.onGfxStateCallback= onGfxDay;
			_item.label 			= _day.ToString("D2");
			string _buf 			= new DateTime(_dateTime.Year, _dateTime.Month, _day).ToString("yyyyMMdd");
			_item.selected 			= _dates.ContainsKey(_buf);
			_item.Draw();
			_day++;
			_end--;
		}

		// Continues from the second row. For a 31-day month starting Wednesday, _end is 40, so
		// days 06 to 31 fill cells 14 to 39.
		for(int i = 14; i < _end; i++)
		{
			syvelinIGui3dButtonProController _item = _daysPerMonth[i];
			_item.item.isActive 	= true;
			_item.onGfxStateCallback= onGfxDay;
			_item.label 			= _day.ToString("D2");
			string _buf 			= new DateTime(_dateTime.Year, _dateTime.Month, _day).ToString("yyyyMMdd");
			_item.selected 			= _dates.ContainsKey(_buf);
			_item.Draw();
			_day++;
		}

		// Cells after the last day are hidden. The latest possible _end is 13 + 31 = 44, so it
		// always stays inside the 49 buttons.
		for (int i = _end; i < _daysPerMonth.Count; i ++) 
		{
			_daysPerMonth[i].item.isActive = false;
		}

		_endDayIndex = _end - 1;

		_todayDayIndex 		= -1;

		DateTime _dt		= DateTime.Now;
		// Today's cell index is the start index plus today's day minus one. For example, the 12th
		// with a start of 9 gives cell 20.
		if(_dateTime.Year == _dt.Year && _dateTime.Month == _dt.Month)
		{
			_todayDayIndex = _dt.Day;
			if(_todayDayIndex == 0) _todayDayIndex = 7;
			_todayDayIndex--;
			_todayDayIndex += _startDayIndex;
			// Redraws the cell straight away so its today styling is applied.
			_daysPerMonth[_todayDayIndex].onGfxStateCallback = onGfxToday;
			_daysPerMonth[_todayDayIndex].Draw();
		}
	}

	private void onGfxDay(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		// When an outer style callback is set, it takes over all day styling and receives the
		// cell's date with isToday false.
		if(_onGfxStateCallback != null)
		{
			int _index 	= _daysPerMonth.FindIndex(_startDayIndex, (obj) => { return(obj == sender); });
			int _day	= (_index - _startDayIndex) + 1;

			DateTime _dtToday	= new DateTime(_dateTime.Year, _dateTime.Month, _day);
			
			_onGfxStateCallback(this, 
			                    false, 
			                    _dtToday, 
			                    sender, 
			                    eState);
		}
		else
		{
			// Resets to Normal, clearing any Bold left from onGfxToday when this cell showed today
			// in another month.
			sender.text.fontStyle = FontStyle.Normal;
			
			switch(eState)
			{
		case syvelinGui3dButtonProController.EGfxState.Selected: 
				sender.item.mesh.isTrasparent = false;
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
				sender.text.Update();
				break;
		case syvelinGui3dButtonProController.EGfxState.LongDown: 
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f; 
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f; 
				sender.text.Update();
				break;
		case syvelinGui3dButtonProController.EGfxState.NotSelected: 
				sender.item.mesh.isTrasparent = true;
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor; 
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
				sender.text.Update();
				break;
		case syvelinGui3dButtonProController.EGfxState.Disable:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor; 
				sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
				sender.text.Update();
				break;
			}
		}
	}

	
	private void onGfxToday(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{

		// Today's cell follows the same rule as onGfxDay, but isToday is true.
		if(_onGfxStateCallback != null)
		{
			int _index 	= _daysPerMonth.FindIndex(_startDayIndex, (obj) => { return(obj == sender); });
			int _day	= (_index - _startDayIndex) + 1;

			DateTime _dtToday	= new DateTime(_dateTime.Year, _dateTime.Month, _day);

			_onGfxStateCallback(this, 
			                    true, 
			                    _dtToday, 
			                    sender, 
			                    eState);
		}
		else
		{
			// Without an outer callback, today is drawn in bold with the alert colour in both the
			// selected and unselected states.
			sender.text.fontStyle = FontStyle.Bold;
			
			switch(eState)
			{
				case syvelinGui3dButtonProController.EGfxState.Selected: 
					sender.item.mesh.isTrasparent = false;
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.text.color = syvelin.Unity.Gui.System.skin.alertColor;
					sender.text.Update();
					break;
				case syvelinGui3dButtonProController.EGfxState.LongDown: 
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f; 
					sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f; 
					sender.text.Update();
					break;
				case syvelinGui3dButtonProController.EGfxState.NotSelected: 
					sender.item.mesh.isTrasparent = true;
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor; 
					sender.text.color = syvelin.Unity.Gui.System.skin.alertColor;
					sender.text.Update();
					break;
				case syvelinGui3dButtonProController.EGfxState.Disable:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor; 
					sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
					sender.text.Update();
					break;
			}
		}
	}

	/// <summary>
	/// Sizes the text, the title bar and the 7 by 7 grid from the base item's size. The title bar
	/// sits either above the grid or, when bottomTitleBar is set, below it.
	/// </summary>
	private void update_presentation()
	{
		_textItem.containerSize				= _baseItem.size;
		_textItem.Update();

		Vector3 _scale						= Vector3.one;

		Vector3 _size						= _baseItem.size;
		// Keeps the z offset set in onAwake for every placed child.
		Vector3 _pos 						= _textItem.transform.localPosition;
		if(_bottomTitleBar)
		{
			// The grid gets the height left after the title bar, split into seven rows and seven
			// columns.
			_size.y 						= _baseItem.size.y - syvelin.Unity.Gui.System.skin.titelBarHeight;
			
			_size.x 						/= 7f;
			_size.y							/= 7f;
			
			// Cell meshes are scaled toward square. For a 2 by 1 cell the aspect is 2, so scale x
			// becomes 0.5 and then 0.45 after the 0.9 margin.
			float _aspectR					= _size.x / _size.y;
			
			if(_aspectR >= 1f)	_scale.x /= _aspectR;
			else 				_scale.y *= _aspectR;
			
			_scale							*= 0.9f;
			
			// Starting one row up means the first row-break subtraction places row 0 at y 0.
			_pos.y 							= _size.y;
			
			for(int i = 0; i < _daysPerMonth.Count; i++)
			{
				if(i % 7 == 0)
				{
					_pos.y 					-= _size.y;
					_pos.x 					= 0f;
				}
				else
				{
					_pos.x 					+= _size.x;
				}
				
				_daysPerMonth[i].item.mesh.scale		= _scale;
				_daysPerMonth[i].item.size				= _size;
				_daysPerMonth[i].item.transform.localPosition	= _pos;
			}
			
			
			// After the loop y is at the top of row 6, so one more row down places the full-width
			// title bar under the grid.
			_pos.x 							= 0f;
			_pos.y 							-= _size.y;
			_size.x 						= _baseItem.size.x;
			_size.y 						= syvelin.Unity.Gui.System.skin.titelBarHeight;
			
			_titleBar.item.size				= _size;
			_titleBar.item.transform.localPosition	= _pos;
		}
		else
		{
			// Top mode: the title bar sits at the origin with the full width of the base item.
			_pos.x 							= 0f;
			_pos.y 							= 0f;
			_size.y 						= syvelin.Unity.Gui.System.skin.titelBarHeight;
			
			_titleBar.item.size				= _size;
			_titleBar.item.transform.localPosition	= _pos;
			
			_size.y 						= _baseItem.size.y - syvelin.Unity.Gui.System.skin.titelBarHeight;
			
			_size.x 						/= 7f;
			_size.y							/= 7f;
			
			float _aspectR					= _size.x / _size.y;
			
			if(_aspectR >= 1f)	_scale.x 	/= _aspectR;
			else 				_scale.y 	*= _aspectR;
			
			_scale							*= 0.9f;
			
			// After the first row break this becomes minus the title bar height, so row 0 starts
			// directly below the title bar.
			_pos.y 							= _size.y - syvelin.Unity.Gui.System.skin.titelBarHeight;
			
			for(int i = 0; i < _daysPerMonth.Count; i++)
			{
				if(i % 7 == 0)
				{
					_pos.y 					-= _size.y;
					_pos.x 					= 0f;
				}
				else
				{
					_pos.x 					+= _size.x;
				}
				
				_daysPerMonth[i].item.mesh.scale		= _scale;
				_daysPerMonth[i].item.size				= _size;
				_daysPerMonth[i].item.transform.localPosition	= _pos;
			}
		}
	}
}
