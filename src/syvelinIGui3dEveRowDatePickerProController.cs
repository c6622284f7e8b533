/*
 * Declares a row contract that reports a request for the date picker pop-up through
 * onDatePickerPopUpClick and child component clicks through onClickComponentCallback. It has an
 * icon and hide, disable and timer flags.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowDatePickerProEvent(syvelinIGui3dEveRowDatePickerProController sender);

public interface syvelinIGui3dEveRowDatePickerProController : syvelinIGui3dBaseController {	
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowDatePickerProEvent    onDatePickerPopUpClick	{get; set;}
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	void SetIcon(IconModel icon);
	
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}	
	bool isTimerMode { get; set; }
};
