/*
 * Declares a row contract that reports a request to open a browser through onOpenBrowserCallback.
 * It shows an icon set with SetIcon and has hide, disable and timer flags like the other row
 * interfaces.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowBrowserProEvent(syvelinIGui3dEveRowBrowserProController sender);

public interface syvelinIGui3dEveRowBrowserProController : syvelinIGui3dBaseController {
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	syvelinGui3dEveRowBrowserProEvent onOpenBrowserCallback	{get; set;}
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	void SetIcon(IconModel icon);
	
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}
	bool isTimerMode { get; set;	}
	
};
