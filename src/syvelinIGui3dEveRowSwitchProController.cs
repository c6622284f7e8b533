using System.Collections.Generic;

public delegate void syvelinGui3dEveRowSwitchProEvent(syvelinIGui3dEveRowSwitchProController sender);

public interface syvelinIGui3dEveRowSwitchProController : syvelinIGui3dBaseController
{
	void DisableAllInteraction(bool value);
	List<IconModel> GetIcons();
	bool GetValue();
	string GetValueAsString();
	bool IsDisable { get; set; }
	bool IsHide { get; set; }
	void SetIcon(IconModel iconOff, IconModel iconOn);
	void SetValue(bool newValue);
	syvelinGui3dEveRowProController baseItemRow { get; }
	bool isArrowSubMenuVisible { get; set; }
	bool isFeedbackBarVisible { get; set; }
	bool isTimerMode { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	syvelinGui3dEveRowSwitchProEvent onValueChangeCallback { get; set; }
	EGfxSwitchMode switchMode { get; set; }
	syvelinIGui3dMeshText switchText { get; }
}
