/*
 * Declares a row contract holding a boolean switch shown with a text label. The value is read with
 * GetValue or GetValueAsString and written with SetValue. Value changes and pop-up requests are
 * reported through two delegates of the same type, and DisableAllInteraction takes a flag.
 */
using UnityEngine;

public delegate void syvelinGui3dEveChronothermostatRowProEvent(syvelinIGui3dEveRowChronothermostatProController sender);

public interface syvelinIGui3dEveRowChronothermostatProController : syvelinIGui3dBaseController {
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveChronothermostatRowProEvent onValueChangeCallback { get; set; }
	
	syvelinGui3dEveChronothermostatRowProEvent onChronothermostatPopUpClick	{get; set;}
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	
	//////////////////////////////////////////
	//Public Methods
	//////////////////////////////////////////
	bool GetValue();
	
	syvelinIGui3dMeshText switchLabel { get; }
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}
	bool isTimerMode { get; set; }
	void SetIcon(IconModel icon);
	void DisableAllInteraction(bool value);
	
	void SetValue(bool value);
	
	IconModel GetIcon();
	string GetValueAsString();
};
