/*
 * Declares a row contract that reports a request for a remote control pop-up through
 * onRemoteControlPopUpClick and child component clicks through onClickComponentCallback. It has an
 * icon, an arrow flag and lowercase hide, disable and timer flags.
 */
using UnityEngine;
using syvelin.Eden;

public delegate void syvelinGui3dEveRemoteControlRowProEvent(syvelinIGui3dEveRowRemoteControlProController sender);

public interface syvelinIGui3dEveRowRemoteControlProController : syvelinIGui3dBaseController {	
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRemoteControlRowProEvent   onRemoteControlPopUpClick	{get; set;}
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	bool isArrowSubMenuVisible { get; set; }
	bool isTimerMode { get; set; }
	bool isDisable { get; set; }
	bool isHide { get; set; }
	void SetIcon(IconModel icon);
};
