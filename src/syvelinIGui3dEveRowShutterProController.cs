public delegate void syvelinGui3dEveRowShutterProEvent(syvelinIGui3dEveRowShutterProController sender);

public interface syvelinIGui3dEveRowShutterProController : syvelinIGui3dBaseController
{
	void DisableAllInteraction(bool value);
	int GetValue();
	EShutterState GetValueAsEnum();
	bool IsDisable { get; set; }
	bool IsHide { get; set; }
	void SetIcons(IconModel leftIcon, IconModel handIcon, IconModel rightIcon, EShutterState state);
	void SetValue(int newValue);
	IconModel arrowLeftIcon { get; }
	IconModel arrowRightIcon { get; }
	syvelinGui3dEveRowProController baseItemRow { get; }
	IconModel handIcon { get; }
	bool isArrowSubMenuVisible { get; set; }
	bool isFeedbackBarVisible { get; set; }
	bool isTimerMode { get; set; }
	bool isTimerRow { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	syvelinGui3dEveRowShutterProEvent onValueChangeCallback { get; set; }
}
