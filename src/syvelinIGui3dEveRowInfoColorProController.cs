/*
 * Declares a row contract that shows a colour set with SetColor, an int value set with SetValue
 * and an icon. Value changes and child component clicks come through delegates, and baseItemRow
 * exposes the underlying row. It shares the feedback bar, arrow, hide, disable and timer flags.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowInfoColorProEvent(syvelinIGui3dEveRowInfoColorProController sender);

public interface syvelinIGui3dEveRowInfoColorProController : syvelinIGui3dBaseController
{
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowInfoColorProEvent onValueChangeCallback { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	//////////////////////////////////////////
	//Public Methods
	//////////////////////////////////////////
	void SetColor(Color newColor);
	void SetValue(int value);
	
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}
	bool isTimerMode { get; set; }
	void SetIcon(IconModel icon);
};
