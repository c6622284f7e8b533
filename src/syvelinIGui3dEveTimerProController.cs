public delegate void syvelinGui3dEveTimerProControllerEvent(syvelinIGui3dEveTimerProController sender);
public delegate void syvelinGui3dEveTimerProControllerEventChange(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary);
public delegate void syvelinGui3dEveTimerProControllerEventEdit(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary);

public interface syvelinIGui3dEveTimerProController : syvelinIGui3dBaseController
{
	syvelinIGui3dEveEventSummaryProController AddEvent(int maskDays, byte hours, byte minutes, bool disable);
	void AddTimer(string name);
	void DispatchEvents();
	object GetEventUserData(syvelinIGui3dBaseController oItem);
	void RemoveAllEvents();
	void SelectToday();
	void SetEventController(syvelinIGui3dEventProController eventController);
	void SetEventUserData(syvelinIGui3dBaseController oItem, object userData);
	int currentDay { get; set; }
	int currentDayMask { get; }
	int currentTimer { get; set; }
	bool isFeedbackBarVisible { get; set; }
	string label { get; set; }
	syvelinGui3dEveTimerProControllerEvent onBackCallback { get; set; }
	syvelinGui3dEveTimerProControllerEventChange onCreateEventSummary { get; set; }
	syvelinGui3dEveTimerProControllerEvent onDayCallback { get; set; }
	syvelinGui3dEveTimerProControllerEvent onDayRebuildCallback { get; set; }
	syvelinGui3dEveTimerProControllerEventEdit onEventEditCallback { get; set; }
	syvelinGui3dEveTimerProControllerEventChange onEventEditValueCallback { get; set; }
	syvelinGui3dEveTimerProControllerEventChange onEventRemoveCallback { get; set; }
	syvelinGui3dEveTimerProControllerEventChange onEventStateCallback { get; set; }
}
