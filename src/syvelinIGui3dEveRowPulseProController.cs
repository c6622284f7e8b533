/*
 * Declares a pulse row contract holding a boolean, read with GetValue and written with SetValue,
 * with an icon. It has two event delegates: onClickedCallback uses the base row event type and
 * passes a base row, while onValueChangeCallback passes this row.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowPulseProEvent(syvelinIGui3dEveRowPulseProController sender);

public interface syvelinIGui3dEveRowPulseProController : syvelinIGui3dBaseController {
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	bool GetValue();
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}	
	bool isTimerMode { get; set; }
	
	void SetValue(bool newValue);
	void DisableAllInteraction(bool value);

	
	void SetIcon(IconModel icon);
	
	syvelinGui3dEveRowProEvent 				onClickedCallback { get; set; }
	syvelinGui3dEveRowPulseProEvent 		onValueChangeCallback { get; set; }
	
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	IconModel GetIcon();
};
