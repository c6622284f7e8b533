public delegate void syvelinGui3dEveRowTunerProEvent(syvelinIGui3dEveRowTunerProController sender);

public interface syvelinIGui3dEveRowTunerProController : syvelinIGui3dBaseController
{
	void DispatchEvents();
	double GetValue();
	bool IsDisable { get; set; }
	bool IsHide { get; set; }
	void SetValue(double newValue);
	syvelinGui3dEveRowProController baseItemRow { get; }
	bool forceTextValueFontSize { get; set; }
	float increment { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	bool isFeedbackBarVisible { get; set; }
	bool isTimerMode { get; set; }
	float maxValue { get; set; }
	string measurementUnit { get; set; }
	float minValue { get; set; }
	int numberOfDigit { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	syvelinGui3dEveRowTunerProEvent onValueChangeCallback { get; set; }
	void setIcons(IconModel componentIcon, IconModel rightIcon, IconModel leftIcon);
	syvelinIGui3dMeshText textValue { get; }
	float zHeigthNumericPad { get; set; }
}
