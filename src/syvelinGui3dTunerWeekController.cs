/*
 * Drives a 3D GUI widget that edits a weekly schedule of 168 values, one per hour of each day,
 * shown as 24 hour sliders and seven day buttons. onAwake builds every child button, slider and
 * label and allocates the week array. update_presentation lays them out again whenever the screen
 * or size changes. Selecting a day loads its 24 values into the sliders, and slider changes write
 * back into that day's row. Edit mode lets several days be toggled and, when left, stamps the
 * slider values onto every selected day. A static reference shared by all instances carries copy
 * and paste between widgets, and the on and off buttons flip a mode bit that is reported through a
 * callback.
 */
using System;
using UnityEngine;

public class syvelinGui3dTunerWeekController : syvelinIGui3dTunerWeekController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Static, so shared by every instance: the widget last confirmed in the Copy dialog, which
	/// Paste on any other instance reads. It is null when nothing is copied or the copy dialog was
	/// cancelled.
	/// </summary>
	public static syvelinGui3dTunerWeekController sourceCopy = null;

	private syvelinGui3dItem _baseItem = null;
	private syvelinGui3dMeshText _textItem = null;

	private syvelinIGui3dButtonController _on = null;
	private syvelinIGui3dButtonController _off = null;
	private syvelinIGui3dButtonController _paste = null;
	private syvelinIGui3dButtonController _copy = null;
	private syvelinIGui3dButtonController _edit = null;

	private syvelinGui3dMeshText _textInteract = null;
	/// <summary>
	/// One hour label per slider, with indexes 0..23 matching _hours.
	/// </summary>
	private syvelinGui3dMeshText[] _textHours = null;
	private syvelinIGui3dSliderController[] _hours;
	private syvelinIGui3dButtonController[] _days;
	/// <summary>
	/// Allocated in onAwake with 168 entries, laid out day by day: entry day * 24 + hour, with day
	/// 0 Monday through 6 Sunday as labelled in init_days. For example, Wednesday 14:00 is 2 * 24 +
	/// 14 = 62.
	/// </summary>
	private float[] _weekHours = null;
	/// <summary>
	/// Index 0..6 of the day whose row the sliders show and the slider handlers write into.
	/// </summary>
	private byte _currentDay = 0;
	/// <summary>
	/// Bitmask of the days picked in edit mode, bit d for day d. Outside edit mode it holds only
	/// the current day's bit, or zero.
	/// </summary>
	private byte _multiDays = 0;
	private syvelinTunerWeekOnModeChangeCallback _onModeChangeCallback = null;
	/// <summary>
	/// Bit 0 is read as manual and is set by select_button(0); bit 2 marks edit mode. It starts at
	/// 1, so manual reads true before any button is used, though onAwake highlights neither button.
	/// </summary>
	private int _state = 1;

	#region syvelinIGui3dTunerWeekController

	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}

	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}

	public float zHeight
	{
		get { return 0; }
	}

	public syvelinIGui3dButtonController btnOn
	{
		get { return _on; }
	}

	public syvelinIGui3dButtonController btnOff
	{
		get { return _off; }
	}

	public syvelinIGui3dButtonController btnPaste
	{
		get { return _paste; }
	}

	public syvelinIGui3dButtonController btnCopy
	{
		get { return _copy; }
	}

	public syvelinIGui3dButtonController btnEdit
	{
		get { return _edit; }
	}

	/// <summary>
	/// Returns the internal array itself, so writes through it change this widget's schedule
	/// directly; SetData on another widget copies the values out.
	/// </summary>
	public float[] hoursWeekValues
	{
		get { return _weekHours; }
	}

	public bool manual
	{
		// true maps to select_button(0), which sets bit 0 and highlights the Off button; false
		// selects the On button and clears the bit.
		set { select_button(value == true ? (byte)(0) : (byte)(1)); }
		get { return (_state & (1 << 0)) == (1 << 0) ? true : false; }
	}

	public bool edit
	{
		set { edit_mode(value); }
		get { return (_state & (1 << 2)) == (1 << 2) ? true : false; }
	}

	public syvelinIGui3dButtonController GetDay(byte id)
	{
		// Ids above 6 are clamped to Sunday, so any byte gives a valid index.
		if(id > 6) id = 6;
		return _days[id];
	}

	public void SelectToday()
	{
		DateTime oDate = DateTime.Now;
		// DayOfWeek counts from Sunday as 0. Adding 6 and taking the remainder by 7 shifts it to
		// Monday-first indexing: Sunday 0 -> 6, Monday 1 -> 0, Saturday 6 -> 5.
		int offset = (int)oDate.DayOfWeek + 6;
		SelectDay((byte)(offset % 7));
	}

	public void SelectDay(byte id)
	{
		if(id > 6) id = 6;
		byte selectDay = (byte)(1 << id);
		// In edit mode a click toggles the day in _multiDays without touching the sliders, so the
		// slider values stay as they are until they are stamped onto the whole set when edit mode
		// ends.
		if((_state & (1 << 2)) == (1 << 2)) // edit mode
		{
			if((_multiDays & selectDay) == selectDay) // was selected, remove it
			{
				_multiDays &= (byte)(~selectDay);
				_days[id].item.mesh.color = syvelinGui3dSystem.backgroundColor;
				// When the current day is dropped, the lowest remaining selected day becomes
				// current; if none remain, _currentDay keeps the dropped index.
				if(_currentDay == id)
				{
					for(byte d = 0; d < 7; d++)
					{
						if((_multiDays & (1 << d)) != 0)
						{
							_currentDay = d;
							break;
						}
					}
				}
			}
			else // was not selected, add it
			{
				_multiDays |= selectDay;
				_days[id].item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
				_currentDay = id;
			}
		}
		else
		{
			// Outside edit mode a click is a single selection: the old day is unhighlighted, then
			// the 24 sliders are loaded from the new day's row of _weekHours.
			_multiDays = selectDay;
			_days[_currentDay].item.mesh.color = syvelinGui3dSystem.backgroundColor;
			_currentDay = id;
			for(int i = 0; i < 24; i++)
				_hours[i].value = _weekHours[_currentDay * 24 + i];
			_days[_currentDay].item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
		}
	}

	public void SetParameters(float min, float max, float step, string suffix, syvelinSliderFormatInfoCallback onFormatCallBack = null)
	{
		// Applies the same range, step, suffix and format callback to all 24 sliders and redraws
		// each one. The format callback is also what update_presentation uses to size the slider
		// text.
		for(int i = 0; i < 24; i++)
		{
			_hours[i].min = min;
			_hours[i].max = max;
			_hours[i].step = step;
			_hours[i].suffix = suffix;
			_hours[i].onFormatInfoCallback = onFormatCallBack;
			_hours[i].moveInfoWithSlider = true;
			_hours[i].Update();
		}
	}

	public void SetData(float[] hoursWeek)
	{
		// Copies exactly 168 floats (168 * 4 bytes) by value, so later edits to the source array
		// do not reach this widget. A source shorter than 168 makes Buffer.BlockCopy throw, and
		// _weekHours must already exist, which only onAwake ensures. The sliders are not refreshed
		// here.
		System.Buffer.BlockCopy(hoursWeek, 0, _weekHours, 0, 168 * System.Runtime.InteropServices.Marshal.SizeOf(typeof(float)));
	}

	public syvelinTunerWeekOnModeChangeCallback onModeChangeCallback
	{
		set { _onModeChangeCallback = value; }
		get {  return _onModeChangeCallback; }
	}

	public void Update()
	{
		update_presentation();
	}

	/// <summary>
	/// Builds the whole widget under oObj in a fixed order: the base item with its screen, layer
	/// and size callbacks, the header text, the five tool buttons, the day buttons, the hour
	/// sliders, the hour labels and the hidden value popup. _weekHours is allocated only after
	/// these, and update_presentation runs last because it sizes and positions every child.
	/// </summary>
	public void onAwake(GameObject oObj)
	{
		// create base item
		BoxCollider oCollider = oObj.GetComponent<BoxCollider>();
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oCollider, this, 0);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;		
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
		_baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;
		_baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget; 
		_baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;

		// header text
		_textItem = new syvelinGui3dMeshText(0);
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.editable = false;
		_textItem.anchor = TextAnchor.UpperCenter;
		_textItem.color = syvelinGui3dSystem.skin.textColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);

		// ON
		_on = init_btn(oObj, "_on", string.Empty);
		_on.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget; 
		_on.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_on.item.selectionCallbacks.onClickedCallback += on_on_Clicked;
		// OFF
		_off = init_btn(oObj, "_off", string.Empty);
		_off.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget; 
		_off.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_off.item.selectionCallbacks.onClickedCallback += on_off_Clicked;
		// Paste
		_paste = init_btn(oObj, "_paste", string.Empty);
		_paste.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget; 
		_paste.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_paste.item.selectionCallbacks.onClickedCallback += paste_Clicked;
		// Copy
		_copy = init_btn(oObj, "_copy", string.Empty);
		_copy.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget; 
		_copy.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_copy.item.selectionCallbacks.onClickedCallback += copy_Clicked;
		// Edit
		_edit = init_btn(oObj, "_edit", string.Empty);
		_edit.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget; 
		_edit.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_edit.item.selectionCallbacks.onClickedCallback += on_edit_Clicked;

		// days of week
		_days = init_days(oObj);

		// hours
		_hours = init_hours(oObj);
		// hours text
		_textHours = init_hours_text(oObj);

		// interact text
		_textInteract = new syvelinGui3dMeshText(0);
		// This popup floats above the pointer showing the value of the slider being dragged. It
		// starts hidden and is shown by a slider press or by pointer hits in edit mode.
		_textInteract.Init();
		_textInteract.gameObject.name = "_textInteract";
		_textInteract.text = string.Empty;
		_textInteract.fontSize = syvelinGui3dSystem.fontSize * 2;
		_textInteract.editable = false;
		_textInteract.anchor = TextAnchor.UpperLeft;
		_textInteract.color = syvelinGui3dSystem.fontColor;
		_textInteract.gameObject.transform.parent = oObj.transform;
		_textInteract.gameObject.transform.localPosition = new Vector3(0, 0, -0.1f);
		_textInteract.Update();
		_textInteract.gameObject.SetActive(false);

		// 24 hours by 7 days, all zero until SetData or slider changes fill it, even though each
		// slider starts at value 1.
		_weekHours = new float[24 * 7];

		update_presentation();		
	}

	public void onDestroy()
	{
		_baseItem.Term();
	}
	
	#endregion

	#region override

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	/// <summary>
	/// Copies the base object's new layer onto every child object so that all of them share the
	/// base's layer.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		int layer = oObj.layer;
		_textInteract.gameObject.layer = layer;
		_textItem.gameObject.layer =
			_edit.item.layer =
			_paste.item.layer =
			_copy.item.layer =
			_off.item.layer =
			_on.item.layer = layer;

		foreach(syvelinIGui3dButtonController day in _days)
			day.item.layer = oObj.layer;

		foreach(syvelinIGui3dSliderController hour in _hours)
			hour.item.layer = oObj.layer;

		foreach(syvelinGui3dMeshText text in _textHours)
			text.gameObject.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	// button clicked	
	private void on_on_Clicked(syvelinSelectionManager.SelectionData oData)
	{
		// select_button(1) clears bit 0, then the whole _state, including the edit bit, is passed
		// to the listener if one is set.
		select_button(1);
		if(_onModeChangeCallback != null) _onModeChangeCallback(_state);
	}

	private void paste_Clicked(syvelinSelectionManager.SelectionData oData)
	{
		// The paste button stays tinted while the dialog is open, and on_paste_messagebox clears
		// the tint. The dialog names the source widget's parent object, or the source itself if it
		// has no parent.
		_paste.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
		// dialog
		if(sourceCopy != null)
		{
			GameObject src = sourceCopy.item.gameObject;
			syvelinGui3dSystem.ShowMessageBox("Paste Setting from " + (src.transform.parent != null ? src.transform.parent.name : src.name) + " ?",
				false, 5, "OK",string.Empty,"Cancel", on_paste_messagebox);
		}
	}

	private void on_paste_messagebox(byte id)
	{
		// Id 0 copies the source widget's whole week into this one; id 2 and any other id just
		// close the box.
		switch(id)
		{
			case 0:
			{
				syvelinIGui3dTunerWeekController o = sourceCopy as syvelinIGui3dTunerWeekController;
				SetData(o.hoursWeekValues);
				// Re-selecting the current day reloads the sliders from the pasted values when not
				// in edit mode.
				SelectDay(_currentDay);
				break;
			}
			case 2:
				break;
		}
		syvelinGui3dSystem.HideMessageBox(false);
		_paste.item.mesh.alphaColor = new Color(0, 0, 0, 0);
	}

	private void copy_Clicked(syvelinSelectionManager.SelectionData oData)
	{
		_copy.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
		// dialog
		syvelinGui3dSystem.ShowMessageBox("Copy Setting ?",
			false, 5, "OK",string.Empty,"Cancel", on_copy_messagebox);
	}

	private void on_copy_messagebox(byte id)
	{
		switch(id)
		{
			case 0:
				// Id 0 makes this instance the Paste source for every widget; id 2 clears the
				// shared source; other ids leave it unchanged.
				sourceCopy = this;
				break;
			case 2:
				sourceCopy = null;
				break;
		}
		syvelinGui3dSystem.HideMessageBox(false);
		_copy.item.mesh.alphaColor = new Color(0, 0, 0, 0);
	}

	private void on_off_Clicked(syvelinSelectionManager.SelectionData oData)
	{
		select_button(0);
		// Reports the same way as on_on_Clicked, but with bit 0 set.
		if(_onModeChangeCallback != null) _onModeChangeCallback(_state);
	}

	private void on_edit_Clicked(syvelinSelectionManager.SelectionData oData)
	{
		// Toggles edit mode based on bit 2.
		if((_state & (1 << 2)) == (1 << 2))
			edit_mode(false);
		else
			edit_mode(true);
	}

	private void on_monday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(0);
	}

	private void on_tuesday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(1);
	}

	private void on_wednesday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(2);
	}

	private void on_thursday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(3);
	}

	private void on_friday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(4);
	}

	private void on_saturday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(5);
	}

	private void on_sunday_clicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectDay(6);
	}

	/// <summary>
	/// Attached to the main selection manager only while edit mode is on. Because the sliders' own
	/// selectables are disabled then, pointer hits on a slider collider are routed here and set the
	/// value directly; hits on anything else are ignored.
	/// </summary>
	private void on_selection_manager(RaycastHit hit)
	{
		syvelinIGui3dSliderController item = get_from_raycast(hit);
		if(item != null)
		{
			// no finger up to let slider be updated
			if(syvelinHIDManager.touchCount > 0)
			{
				// While any touch is down, the slider follows the hit point and the popup shows;
				// once no touch remains, the popup hides.
				item.SetValueFromRayCast(hit);
				_textInteract.gameObject.SetActive(true);
			}
			else
				_textInteract.gameObject.SetActive(false);
		}
	}

	#endregion

	#region on_update_presentation
	private void edit_mode(bool bEdit)
	{
		if(bEdit)
		{
			// Entering edit mode starts the set with just the current day, so its highlighted
			// button already counts as selected.
			_state |= (1 << 2);
			_multiDays = (byte)(1 << _currentDay);
			_edit.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
			syvelinGui3dSystem.mainSelectionManager.onHitCallback += on_selection_manager;
			// Disabling the sliders' selectables hands pointer input over to on_selection_manager.
			enable_hours_edit(false);
		}
		else
		{
			_state &= ~(1 << 2);
			_edit.item.mesh.alphaColor = new Color(0, 0, 0, 0);
			syvelinGui3dSystem.mainSelectionManager.onHitCallback -= on_selection_manager;
			enable_hours_edit(true);

			// Leaving edit mode writes the current slider values into the row of every day in
			// _multiDays. For example, with Monday and Friday selected, entries 0..23 and 96..119
			// receive the same 24 values.
			for(int i = 0; i < 7; i++)
			{
				byte selectDay = (byte)(1 << i);
				if((_multiDays & selectDay) == selectDay) // was selected, now remove
				{
					_days[i].item.mesh.color = syvelinGui3dSystem.backgroundColor;
					for(int h = 0; h < 24; h++)
						_weekHours[i * 24 + h] = _hours[h].value;
				}
			}

			// After the set is cleared, SelectDay runs with edit mode off, which restores the
			// single selection and reloads the sliders from _weekHours.
			_multiDays = 0;
			_days[_currentDay].item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
			this.SelectDay(_currentDay);
		}
	}

	private void select_button(byte id)
	{
		// Case 0 sets bit 0, highlights Off and gives the slider bars the placeholder color. Case
		// 1 clears bit 0, highlights On and colors the bars with the selection color. Any other id
		// only refreshes the two labels.
		switch(id)
		{
			case 0:
			{
				_state |= (1 << 0);
				_off.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
				_on.item.mesh.alphaColor = new Color(0, 0, 0, 0);
				for(int i = 0; i < 24; i++)
					_hours[i].slider.mesh.color = syvelinGui3dSystem.fontColorPlaceholder;
				break;
			}
			case 1:
			{
				_state &= ~(1 << 0);
				_on.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
				_off.item.mesh.alphaColor = new Color(0, 0, 0, 0);
				for(int i = 0; i < 24; i++)
					_hours[i].slider.mesh.color = syvelinGui3dSystem.skin.selectionColor;
				break;
			}
		}
		_on.text.Update();
		_off.text.Update();
	}

	private void select_multi_days(byte id)
	{
	}

	private void update_presentation()
	{
		// Recomputes the layout from the base item's size and corner radius; it runs on awake, on
		// screen and size changes, and through Update.
		_baseItem.mesh.Update();

		_textItem.containerSize = _textInteract.containerSize = _baseItem.size;
		_textItem.offset = new Vector3(0, -_baseItem.mesh.cornerRadius, 0);
		_textItem.Update();

		// comput edit style
		float fFontSize = syvelinGui3dSystem.fontSize;
		// Spacing is half the corner radius. The top-row buttons are 0.225 square (0.15 * 1.5) and
		// sit just below the header text.
		float fSpace = _baseItem.mesh.cornerRadius * 0.5f;
		float fSpaceFine = 0.01f;
		float fSpaceFineHalf = fSpaceFine * 0.5f;
		float fBtnSize = 0.15f;
		Vector3 vButtonSize = new Vector3(fBtnSize*1.5f,fBtnSize*1.5f,0);

		// off btn
		float fLeft = fSpace;
		Vector3 vPos = new Vector3(fLeft, -_textItem.textBounds.size.y, -0.01f);
		_off.item.size = vButtonSize;
		_off.item.transform.localPosition = vPos;

		// on btn
		_on.item.size = vButtonSize;
		vPos.x = fSpace + fSpaceFine + vButtonSize.x;
		_on.item.transform.localPosition = vPos;

		// copy
		_copy.item.size = vButtonSize;
		// Copy, paste and edit are right-aligned in slots of button width + fSpace + 0.005. For
		// example, with width 2 and fSpace 0.05 a slot is 0.28, so copy sits at 1.16, paste at
		// 1.44 and edit at 1.72.
		vPos.x = _baseItem.size.x - ((vButtonSize.x+fSpace+fSpaceFineHalf) * 3);
		_copy.item.transform.localPosition = vPos;
		// paste
		_paste.item.size = vButtonSize;
		vPos.x = _baseItem.size.x - ((vButtonSize.x+fSpace+fSpaceFineHalf) * 2);
		_paste.item.transform.localPosition = vPos;
		// edit
		_edit.item.size = vButtonSize;
		vPos.x = _baseItem.size.x - (vButtonSize.x+fSpace+fSpaceFineHalf);
		_edit.item.transform.localPosition = vPos;

		// The day buttons split the width minus both margins into seven equal columns of height
		// 0.15 near the bottom edge. Each is drawn 0.01 narrower to leave a gap.
		vButtonSize = new Vector3((_baseItem.size.x - (fLeft*2))/7, fBtnSize, 0);
		vPos = new Vector3(fLeft, -(_baseItem.size.y - (fSpace + vButtonSize.y)), -0.01f);
		Vector3 vItemSize = new Vector3(vButtonSize.x - (fSpaceFine), vButtonSize.y, vButtonSize.z);

		for(int i = 0; i < 7; i++)
		{
			vPos.x = fSpace + fSpaceFineHalf + vButtonSize.x * i;

			_days[i].item.size = vItemSize;
			_days[i].item.transform.localPosition = vPos;
		}

		// hours
		vButtonSize.x = _baseItem.size.y - (_textItem.textBounds.size.y + fBtnSize * 3.5f);
		vButtonSize.y = (_baseItem.size.x - (fLeft*2))/24;
		vPos.y += fSpaceFine + fBtnSize * 0.5f;
		for(int i = 0; i < 24; i++)
		{
			vPos.x = fSpace + fSpaceFineHalf + vButtonSize.y * i;

			_hours[i].item.size = new Vector3(vButtonSize.x, vButtonSize.y - fSpaceFine, vButtonSize.z);
			_hours[i].item.transform.localPosition = vPos;

			// Only the first slider is measured, and the resulting font size applies to all 24.
			// The longer of the formatted min and max strings is measured, and if it is wider than
			// the slider thickness the font shrinks by that ratio: thickness 0.08 and text width
			// 0.1 give 0.8 of the system size. Without a format callback the system size is kept.
			if(i == 0 && _hours[i].onFormatInfoCallback != null)
			{
 				float Min = _hours[i].max;
				string minS = _hours[i].onFormatInfoCallback(_hours[i].max);
				string maxS = _hours[i].onFormatInfoCallback(_hours[i].min);
				if(maxS.Length > minS.Length)
				{
					minS = maxS;
					Min = _hours[i].min;
				}
				Vector3 size = _hours[i].text.MeasureText(_hours[i].onFormatInfoCallback(Min));
				if(size.x > _hours[i].item.size.y)
				{
					fFontSize = syvelinGui3dSystem.fontSize * (_hours[i].item.size.y / size.x);
				}
			}

			// Slider text is drawn at three quarters of that size.
			_hours[i].text.fontSize = fFontSize * 0.75f;
			_hours[i].text.color = syvelinGui3dSystem.skin.textSelectedColor;
			_hours[i].Update();
			_textHours[i].containerSize = _baseItem.size;
			// Each hour label sits just right of its slider's x and slightly below its y.
			_textHours[i].offset = new Vector3(vPos.x + fSpace + fSpaceFine, vPos.y - (fSpaceFine*2), 0);
			_textHours[i].color = syvelinGui3dSystem.skin.textColor;
			_textHours[i].Update();
		}
	}

	private syvelinIGui3dSliderController get_from_raycast(RaycastHit hit)
	{
		// Linear search over the 24 sliders for the one whose GameObject owns the hit collider;
		// returns null when the hit is elsewhere.
		foreach(syvelinIGui3dSliderController hour in _hours)
		{
			if(hour.item.gameObject == hit.collider.gameObject)
				return hour;
		}
		return null;
	}
	#endregion

	#region on_create_gui
	private syvelinIGui3dButtonController init_btn(GameObject oParent, string name, string text)
	{
		// Each button is parented to the widget at local z -0.01, given its label and font color,
		// and returned as its controller interface.
		syvelinGui3dButton oObj = syvelinGui3dSystem.Create3dButton() as syvelinGui3dButton;
		oObj.name = name;
		oObj.transform.parent = oParent.transform;
		oObj.transform.localPosition = new Vector3(0, 0, -0.01f);
		oObj.syvelinController.text.text = text;
		oObj.syvelinController.text.color = syvelinGui3dSystem.fontColor;
		return oObj.syvelinController;
	}

	private syvelinIGui3dButtonController[] init_days(GameObject oParent)
	{
		syvelinIGui3dButtonController[] oRet = new syvelinIGui3dButtonController[7];
		// Index 0 is Monday through 6 Sunday, the order SelectToday and _weekHours rely on. Only
		// the two end buttons get a rounded outer top corner.
		oRet[0] = init_btn(oParent, "_monday", "Mon");
		oRet[0].item.mesh.cornerMask = syvelin.RectCorners.TopLeft;
		oRet[0].item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget; 
		oRet[0].item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		oRet[0].item.selectionCallbacks.onClickedCallback += on_monday_clicked;

		oRet[1] = init_btn(oParent, "_tuesday", "Tue");
		oRet[1].item.selectionCallbacks.onClickedCallback += on_tuesday_clicked;

		oRet[2] = init_btn(oParent, "_wednesday", "Wed");
		oRet[2].item.selectionCallbacks.onClickedCallback += on_wednesday_clicked;

		oRet[3] = init_btn(oParent, "_thursday", "Thu");
		oRet[3].item.selectionCallbacks.onClickedCallback += on_thursday_clicked;

		oRet[4] = init_btn(oParent, "_friday", "Fri");
		oRet[4].item.selectionCallbacks.onClickedCallback += on_friday_clicked;

		oRet[5] = init_btn(oParent, "_saturday", "Sat");
		oRet[5].item.selectionCallbacks.onClickedCallback += on_saturday_clicked;

		oRet[6] = init_btn(oParent, "_sunday", "Sun");
		oRet[6].item.selectionCallbacks.onClickedCallback += on_sunday_clicked;
		oRet[6].item.mesh.cornerMask = syvelin.RectCorners.TopRight;
		oRet[6].item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget; 
		oRet[6].item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;

		return oRet;
	}

	private syvelinIGui3dSliderController[] init_hours(GameObject oParent)
	{
		syvelinIGui3dSliderController[] oRet = new syvelinIGui3dSliderController[24];
		// Sliders are named "00" to "23" and default to 0..100 in 0.5 steps with value 1 until
		// SetParameters. Each gets a 90 degree turn about z, while its text gets the opposite
		// turn.
		for(int i = 0; i < 24; i++)
		{
			syvelinGui3dSlider oSlide = syvelinGui3dSystem.Create3dSlider();
			oSlide.name = i < 10 ? "0" + i.ToString() : i.ToString ();
			oSlide.transform.parent = oParent.transform;
			oSlide.transform.localPosition = new Vector3(0, 0, -0.01f);
			syvelinIGui3dSliderController item = oSlide.syvelinController;
			item.text.transform.Rotate(0,0,-90.0f);
			item.min = 0;
			item.max = 100;
			item.step = 0.5f;
			item.value = 1;
			item.item.transform.Rotate(0,0,90.0f);
			item.item.selectionCallbacks.onUpCallback += onSliderAnyUp;
			item.item.selectionCallbacks.onDownCallback += onSliderAnyDown;
			oRet[i] = item;
		}

		// Each slider gets its own change handler because the callback passes only the value, and
		// the handler must know which hour slot to write.
		oRet[0].onChangedCallback += onSlider00Change;
		oRet[1].onChangedCallback += onSlider01Change;
		oRet[2].onChangedCallback += onSlider02Change;
		oRet[3].onChangedCallback += onSlider03Change;
		oRet[4].onChangedCallback += onSlider04Change;
		oRet[5].onChangedCallback += onSlider05Change;
		oRet[6].onChangedCallback += onSlider06Change;
		oRet[7].onChangedCallback += onSlider07Change;
		oRet[8].onChangedCallback += onSlider08Change;
		oRet[9].onChangedCallback += onSlider09Change;
		oRet[10].onChangedCallback += onSlider10Change;
		oRet[11].onChangedCallback += onSlider11Change;
		oRet[12].onChangedCallback += onSlider12Change;
		oRet[13].onChangedCallback += onSlider13Change;
		oRet[14].onChangedCallback += onSlider14Change;
		oRet[15].onChangedCallback += onSlider15Change;
		oRet[16].onChangedCallback += onSlider16Change;
		oRet[17].onChangedCallback += onSlider17Change;
		oRet[18].onChangedCallback += onSlider18Change;
		oRet[19].onChangedCallback += onSlider19Change;
		oRet[20].onChangedCallback += onSlider20Change;
		oRet[21].onChangedCallback += onSlider21Change;
		oRet[22].onChangedCallback += onSlider22Change;
		oRet[23].onChangedCallback += onSlider23Change;

		return oRet;
	}

	private void enable_hours_edit(bool bEnable)
	{
		// Toggles whether each slider's selectable reacts to input; edit mode turns them off.
		for(int i = 0; i < 24; i++)			
			_hours[i].item.selectable.enabled = bEnable;
	}

	private syvelinGui3dMeshText[] init_hours_text(GameObject oParent)
	{
		syvelinGui3dMeshText[] oRet = new syvelinGui3dMeshText[24];
		for(int i = 0; i < 24; i++)
		{
			// Hour labels "00" to "23", positioned later by update_presentation.
			syvelinGui3dMeshText oItem = new syvelinGui3dMeshText(0);
			oItem.Init();
			string name = i < 10 ? "0" + i.ToString() : i.ToString();
			oItem.gameObject.name = name;
			oItem.text = name;
			oItem.editable = false;
			oItem.anchor = TextAnchor.UpperLeft;
			oItem.color = syvelinGui3dSystem.fontColor;
			oItem.gameObject.transform.parent = oParent.transform;
			oItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);
			oItem.Update();
			oRet[i] = oItem;
		}

		return oRet;
	}

	private void onSlider00Change(float value)
	{
		// Writes the value into hour 0 of the current day's row and shows the slider's text in the
		// popup; the 23 handlers below differ only in the hour index. In edit mode this writes
		// only the current day, until leaving edit mode stamps the sliders onto every selected
		// day.
		_weekHours[_currentDay * 24 + 0] = value;
		onSliderAnyChange(_hours[0].text.text);
	}
	
	private void onSlider01Change(float value)
	{
		_weekHours[_currentDay * 24 + 1] = value;
		onSliderAnyChange(_hours[1].text.text);
	}
	
	private void onSlider02Change(float value)
	{
		_weekHours[_currentDay * 24 + 2] = value;
		onSliderAnyChange(_hours[2].text.text);
	}
	
	private void onSlider03Change(float value)
	{
		_weekHours[_currentDay * 24 + 3] = value;
		onSliderAnyChange(_hours[3].text.text);
	}
	
	private void onSlider04Change(float value)
	{
		_weekHours[_currentDay * 24 + 4] = value;
		onSliderAnyChange(_hours[4].text.text);
	}
	
	private void onSlider05Change(float value)
	{
		_weekHours[_currentDay * 24 + 5] = value;
		onSliderAnyChange(_hours[5].text.text);
	}

	private void onSlider06Change(float value)
	{
		_weekHours[_currentDay * 24 + 6] = value;
		onSliderAnyChange(_hours[6].text.text);
	}
	
	private void onSlider07Change(float value)
	{
		_weekHours[_currentDay * 24 + 7] = value;
		onSliderAnyChange(_hours[7].text.text);
	}
	
	private void onSlider08Change(float value)
	{
		_weekHours[_currentDay * 24 + 8] = value;
		onSliderAnyChange(_hours[8].text.text);
	}
	
	private void onSlider09Change(float value)
	{
		_weekHours[_currentDay * 24 + 9] = value;
		onSliderAnyChange(_hours[9].text.text);
	}
	
	private void onSlider10Change(float value)
	{
		_weekHours[_currentDay * 24 + 10] = value;
		onSliderAnyChange(_hours[10].text.text);
	}

	private void onSlider11Change(float value)
	{
		_weekHours[_currentDay * 24 + 11] = value;
		onSliderAnyChange(_hours[11].text.text);
	}
	
	private void onSlider12Change(float value)
	{
		_weekHours[_currentDay * 24 + 12] = value;
		onSliderAnyChange(_hours[12].text.text);
	}
	
	private void onSlider13Change(float value)
	{
		_weekHours[_currentDay * 24 + 13] = value;
		onSliderAnyChange(_hours[13].text.text);
	}
	
	private void onSlider14Change(float value)
	{
		_weekHours[_currentDay * 24 + 14] = value;
		onSliderAnyChange(_hours[14].text.text);
	}

	private void onSlider15Change(float value)
	{
		_weekHours[_currentDay * 24 + 15] = value;
		onSliderAnyChange(_hours[15].text.text);
	}

	private void onSlider16Change(float value)
	{
		_weekHours[_currentDay * 24 + 16] = value;
		onSliderAnyChange(_hours[16].text.text);
	}
	
	private void onSlider17Change(float value)
	{
		_weekHours[_currentDay * 24 + 17] = value;
		onSliderAnyChange(_hours[17].text.text);
	}
	
	private void onSlider18Change(float value)
	{
		_weekHours[_currentDay * 24 + 18] = value;
		onSliderAnyChange(_hours[18].text.text);
	}
	
	private void onSlider19Change(float value)
	{
		_weekHours[_currentDay * 24 + 19] = value;
		onSliderAnyChange(_hours[19].text.text);
	}

	private void onSlider20Change(float value)
	{
		_weekHours[_currentDay * 24 + 20] = value;
		onSliderAnyChange(_hours[20].text.text);
	}

	private void onSlider21Change(float value)
	{
		_weekHours[_currentDay * 24 + 21] = value;
		onSliderAnyChange(_hours[21].text.text);
	}
	
	private void onSlider22Change(float value)
	{
		_weekHours[_currentDay * 24 + 22] = value;
		onSliderAnyChange(_hours[22].text.text);
	}
	
	private void onSlider23Change(float value)
	{
		_weekHours[_currentDay * 24 + 23] = value;
		onSliderAnyChange(_hours[23].text.text);
	}

	private void onSliderAnyChange(string strValue)
	{
		// Puts the slider's displayed text in the popup and moves the popup to the pointer:
		// centered horizontally, lifted by twice its text height, kept at its own depth, then
		// clamped inside the base item's horizontal span. Example: base x 1, width 2, text width
		// 0.4, pointer at 2.9 gives 2.7; its right edge 3.1 passes 3, so x becomes 2.6.
		_textInteract.text = strValue;
		_textInteract.Update();
		
		// The pointer's screen position is converted to world space through the main camera.
		Vector3 v = syvelin.Unity.Gui.System.mainCamera.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, 0));
		v.x -= _textInteract.textBounds.size.x * 0.5f;
		v.y += _textInteract.textBounds.size.y*2;
		v.z = _textInteract.gameObject.transform.position.z;
		float edgeX = _baseItem.transform.position.x;
		if((v.x + _textInteract.textBounds.size.x) > (edgeX + _baseItem.size.x))
		{
			v.x = edgeX + _baseItem.size.x - _textInteract.textBounds.size.x;
		}
		else if(v.x < edgeX)
		{
			v.x = edgeX;
		}		
		_textInteract.gameObject.transform.position = v;
	}

	private void onSliderAnyUp(syvelinSelectionManager.SelectionData oData)
	{
		// Releasing any slider hides the popup.
		_textInteract.gameObject.SetActive(false);
	}

	private void onSliderAnyDown(syvelinSelectionManager.SelectionData oData)
	{
		// Shows the popup and places it with the same clamping as onSliderAnyChange, before any
		// value change arrives.
		_textInteract.gameObject.SetActive(true);
		Vector3 v = syvelin.Unity.Gui.System.mainCamera.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, 0));
		v.x -= _textInteract.textBounds.size.x * 0.5f;
		v.y += _textInteract.textBounds.size.y*2;
		v.z = _textInteract.gameObject.transform.position.z;
		float edgeX = _baseItem.transform.position.x;
		if((v.x + _textInteract.textBounds.size.x) > (edgeX + _baseItem.size.x))
		{
			v.x = edgeX + _baseItem.size.x - _textInteract.textBounds.size.x;
		}
		else if(v.x < edgeX)
		{
			v.x = edgeX;
		}		
		_textInteract.gameObject.transform.position = v;
	}
	#endregion
}
