/*
 * Declares a row contract that reports a request for a check-in pop-up through onCheckInPopUpClick
 * and child component clicks through onClickComponentCallback. It has an icon, an arrow flag and
 * hide, disable and timer flags.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowCheckInProEvent(syvelinIGui3dEveRowCheckInProController sender);

public interface syvelinIGui3dEveRowCheckInProController : syvelinIGui3dBaseController {	
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowCheckInProEvent   onCheckInPopUpClick	{get; set;}
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	bool isArrowSubMenuVisible { get; set; }
	bool isTimerMode { get; set; }
	bool IsDisable{ get; set;}	
	bool IsHide{ get; set;}	
	void SetIcon(IconModel icon);
};
