public delegate void syvelinGui3dEventSummaryProControllerEvent(syvelinIGui3dEventSummaryProController sender);

public interface syvelinIGui3dEventSummaryProController : syvelinIGui3dBaseController
{
	bool disable { get; set; }
	byte hours { get; set; }
	int maskDays { get; set; }
	byte minutes { get; set; }
	syvelinGui3dEventSummaryProControllerEvent onEditTimeCallback { get; set; }
	syvelinGui3dEventSummaryProControllerEvent onEditValueCallback { get; set; }
	syvelinGui3dEventSummaryProControllerEvent onStateCallback { get; set; }
	syvelinIGui3dButtonProController valueController { get; }
}
