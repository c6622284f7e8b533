/*
 * Declares a row contract that reports a request for a list view pop-up through
 * onListViewPopUpClick and child component clicks through onClickComponentCallback. It has an
 * icon, an arrow flag and hide, disable and timer flags.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowListViewProEvent(syvelinIGui3dEveRowListViewProController sender);

public interface syvelinIGui3dEveRowListViewProController : syvelinIGui3dBaseController {	
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowListViewProEvent   onListViewPopUpClick	{get; set;}
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	bool isArrowSubMenuVisible { get; set; }
	bool isTimerMode { get; set; }
	bool IsDisable{ get; set;}	
	bool IsHide{ get; set;}	
	void SetIcon(IconModel icon);
};
