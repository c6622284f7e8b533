using System;

public delegate void syvelinGui3dYearCalendarProControllerDaySelectedEvent(syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController day);
public delegate void syvelinGui3dYearCalendarProControllerEvent(syvelinIGui3dYearCalendarProController sender);
public delegate void syvelinGui3dYearCalendarProControllerGfxEvent(syvelinIGui3dYearCalendarProController sender, bool selected, System.DateTime date, syvelinIGui3dButtonProController day, syvelinGui3dButtonProController.EGfxState eState);

public interface syvelinIGui3dYearCalendarProController : syvelinIGui3dBaseController
{
	void Draw();
	void SelectDays(DateTime[] days);
	void SelectMonthYear(DateTime date);
	bool bottomTitleBar { get; set; }
	DateTime min { get; set; }
	syvelinGui3dYearCalendarProControllerDaySelectedEvent onDaySelectedCallback { get; set; }
	syvelinGui3dYearCalendarProControllerGfxEvent onGfxStateCallback { get; set; }
	DateTime selectedDate { get; }
	syvelinIGui3dTitleBarProController titleBar { get; }
}
