public delegate void syvelinGui3dEveRowWeekTimerCalendarProEvent(syvelinIGui3dEveRowWeekTimerCalendarProController sender);

public interface syvelinIGui3dEveRowWeekTimerCalendarProController : syvelinIGui3dBaseController
{
	bool IsDisable { get; set; }
	bool IsHide { get; set; }
	void SetIcon(IconModel icon);
	syvelinGui3dEveRowProController baseItemRow { get; }
	bool isTimerMode { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	syvelinGui3dEveRowWeekTimerCalendarProEvent onYearTimerCalendarPopUpClick { get; set; }
}
