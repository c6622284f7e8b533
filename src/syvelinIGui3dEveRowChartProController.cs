/*
 * Declares a row contract that reports a request for a chart pop-up through onChartPopUpClick and
 * child component clicks through onClickComponentCallback. It has an icon and hide, disable and
 * timer flags.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowChartProEvent(syvelinIGui3dEveRowChartProController sender);

public interface syvelinIGui3dEveRowChartProController : syvelinIGui3dBaseController {	
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowChartProEvent onChartPopUpClick	{get; set;}
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	void SetIcon(IconModel icon);
	
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}
	bool isTimerMode { get; set;}
};
