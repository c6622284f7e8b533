using System;
using System.Collections.Generic;

public delegate void syvelinGui3dYearTimerCalendarProControllerEvent(syvelinIGui3dYearTimerCalendarProController sender);

public interface syvelinIGui3dYearTimerCalendarProController : syvelinIGui3dBaseController
{
	void AddTimer(string name);
	void RemoveAllTimers();
	void SelectMonthYear(DateTime date);
	void SetTimerDay(int id, UInt16 year, Byte month, Byte day);
	syvelinIGui3dYearCalendarProController calendar { get; }
	int currentTimer { get; set; }
	string label { get; set; }
	syvelinGui3dYearTimerCalendarProControllerEvent onBackCallback { get; set; }
	List<string> GetTimerDays(int id);
	int timersCount { get; }
}
