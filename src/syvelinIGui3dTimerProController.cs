public delegate void syvelinGui3dTimerProControllerEvent(syvelinIGui3dTimerProController sender);
public delegate void syvelinGui3dTimerProControllerEventChange(syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary);
public delegate void syvelinGui3dTimerProControllerEventEdit(syvelinIGui3dTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEventSummaryProController summary);

public interface syvelinIGui3dTimerProController : syvelinIGui3dBaseController
{
	void AddTimer(string name);
	void DispatchEvents();
	void RemoveAllTimers();
	void SelectToday();
	void SetEventController(syvelinIGui3dEventProController eventController);
	int currentTimer { get; set; }
	string label { get; set; }
	syvelinGui3dTimerProControllerEvent onBackCallback { get; set; }
	syvelinGui3dTimerProControllerEvent onDayCallback { get; set; }
	syvelinGui3dTimerProControllerEvent onDayRebuildCallback { get; set; }
	syvelinGui3dTimerProControllerEventChange onEventAddCallback { get; set; }
	syvelinGui3dTimerProControllerEventEdit onEventEditCallback { get; set; }
	syvelinGui3dTimerProControllerEventChange onEventEditValueCallback { get; set; }
	syvelinGui3dTimerProControllerEventChange onEventRemoveCallback { get; set; }
	syvelinGui3dTimerProControllerEventChange onEventStateCallback { get; set; }
	syvelinGui3dTimerProControllerEvent onTimerCallback { get; set; }
	syvelinIGui3dEventSummaryProController AddEvent(int maskDays, byte hours, byte minutes, bool disable);
	object GetEventUserData(syvelinIGui3dBaseController oItem);
	string GetTimerName(int id);
	void SetEventUserData(syvelinIGui3dBaseController oItem, object userData);
	int currentDayMask { get; }
}
