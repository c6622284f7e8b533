public delegate void syvelinGui3dEveRowSliderProEvent(syvelinIGui3dEveRowSliderProController sender);

public interface syvelinIGui3dEveRowSliderProController : syvelinIGui3dBaseController
{
	void DisableAllInteraction(bool value);
	bool IsDisable { get; set; }
	bool IsHide { get; set; }
	void SetIcon(IconModel icon);
	void SetValue(float value);
	syvelinGui3dEveRowProController baseItemRow { get; }
	int digits { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	bool isFeedbackBarVisible { get; set; }
	bool isTimerMode { get; set; }
	float max { get; set; }
	float min { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	syvelinGui3dEveRowSliderProEvent onSliderUpCallback { get; set; }
	float step { get; set; }
	string suffix { get; set; }
	float value { get; }
}
