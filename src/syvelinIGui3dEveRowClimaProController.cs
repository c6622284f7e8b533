/*
 * Declares a row contract that reports a request for the clima pop-up through onClimaPopUpClick
 * and child component clicks through onClickComponentCallback. It has an icon, an arrow flag and
 * hide, disable and timer flags.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowClimaProEvent(syvelinIGui3dEveRowClimaProController sender);

public interface syvelinIGui3dEveRowClimaProController : syvelinIGui3dBaseController {	
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowClimaProEvent onClimaPopUpClick	{get; set;}
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	bool isArrowSubMenuVisible { get; set; }
	bool isTimerMode { get; set; }
	bool IsDisable{ get; set;}	
	bool IsHide{ get; set;}	
	void SetIcon(IconModel icon);
};
