/*
 * Turns a button controller held in _base into a date picker. onAwake builds a year calendar as a
 * child of the base item. It forwards layer and transparency changes to that calendar and resizes
 * it to fill the base item on every Update and on each screen or size change. When a day is
 * selected, the calendar's date is stored and the back callback fires. onAwake must run before
 * Update, SetValue or any item event, because _calendar is only created there.
 */
using UnityEngine;

/// DatePicker template class.
public class syvelinGui3dEveDatePickerProController : syvelinIGui3dEveDatePickerProController, syvelinIGui3dBaseController
{
	/// constructor.
	public syvelinGui3dEveDatePickerProController()
	{
	}

    public syvelinGui3dEveDatePickerProEvent onBackCallback
    {
        set
        {
            _onBackCallback = value;
        }
        get
        {
            return _onBackCallback;
        }
    }
    public syvelinIGui3dItem item
    {
        get
        {
            return _base.item;
        }
    }
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _base.text;
		}
	}
	public float zHeight
	{
		get
		{
			// Sums the base depth and the offset stored in onAwake. For example, a base zHeight of
			// 0 stores _zHeight = -0.001, so this returns -0.001.
			return _base.zHeight + _zHeight;
		}
	}
	public string label
	{
		set
		{
			_base.text.text = value;
		}
		get
		{
			return _base.text.text;
		}
	}

	public void Update()
	{
        _base.Update();
        update_presentation();
	}

	/// called immediately after instantiating the scripted object.
	public void onAwake(MonoBehaviour behaviour)
	{
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(onGfxState);

		item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
		item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);


        text.anchor = TextAnchor.MiddleLeft;
		text.Update();

		Vector3 v3Position = Vector3.zero;
		// Places the calendar one 0.001 step in front of the base. This value only feeds _zHeight;
		// update_presentation places the calendar itself at z = -0.001.
		v3Position.z = (_base.zHeight + (-0.001f));

        _calendar = syvelin.Unity.Gui.System.CreateYearCalendar();
		_calendar.item.transform.parent = _base.item.transform;
        _calendar.item.name = "_calendar";
        _calendar.onDaySelectedCallback += delegate (syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController button)
        {
            // The date is stored before the callback runs, so a handler that calls GetValue
            // already sees the new selection.
            _value = sender.selectedDate;
			if (_onBackCallback != null)
			{
                _onBackCallback(this);
			}
        };
		_zHeight = v3Position.z;
	}
    

	/// called before the last Update() call, right before the object is destroyed.
	public new void onDestroy()
	{
        _base.onDestroy();
	}

	/// called when the screen resolution is changed.
	private void onScreenChanged(float width, float height)
	{
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
	{
        _calendar.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _calendar.item.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    private void update_presentation()
    {
        // The two-argument Vector3 copies only the base item's width and height, so the calendar's
        // z size is 0.
        _calendar.item.size = new Vector3(_base.item.size.x, _base.item.size.y);
		// Each offset is half the size difference, with y negated. The calendar was just given the
		// base size, so both offsets come out 0 and only the -0.001 depth remains.
		_calendar.item.transform.localPosition = new Vector3((_base.item.size.x - _calendar.item.size.x)/2,
															-(_base.item.size.y - _calendar.item.size.y)/2,
															-0.001f);
	}

	public void SetValue(System.DateTime date)
	{
		// Marks the day in the calendar and shows its month and year. _value is not assigned here;
		// it changes only in the day-selected handler.
		_calendar.SelectDays(new System.DateTime[] {date});
		_calendar.SelectMonthYear(date);
    }

    public System.DateTime GetValue()
	{
		return _value;
	}




    syvelinIGui3dYearCalendarProController _calendar;
    syvelinGui3dEveDatePickerProEvent _onBackCallback;
    syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    /// <summary>
    /// Until a day is selected, GetValue returns the time at which this controller was constructed.
    /// </summary>
    System.DateTime _value = System.DateTime.Now;
    float _zHeight = 0;
}
