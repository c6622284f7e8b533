public delegate void syvelinGui3dEventProControllerEvent(syvelinIGui3dEventProController sender);

public interface syvelinIGui3dEventProController : syvelinIGui3dBaseController
{
	void SetNowDateTime();
	byte hours { get; set; }
	int maskDays { get; set; }
	byte minutes { get; set; }
	syvelinGui3dEventProControllerEvent onBackCallback { get; set; }
	syvelinGui3dEventProControllerEvent onDeleteCallback { get; set; }
	syvelinIGui3dTitleBarProController titleBar { get; }
	float titleBarSizeY { get; set; }
}
