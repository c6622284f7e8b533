/*
 * Declares a lock row contract holding a boolean, read with GetValue or GetValueAsString and
 * written with SetValue, and shown through lockMesh. A password string is held on the same object.
 * Value changes and child component clicks come through delegates, and DisableAllInteraction takes
 * a flag.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowLockProEvent(syvelinIGui3dEveRowLockProController sender);

public interface syvelinIGui3dEveRowLockProController : syvelinIGui3dBaseController {
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowLockProEvent onValueChangeCallback { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	
	//////////////////////////////////////////
	//Public Methods
	//////////////////////////////////////////
	bool GetValue();
	
	syvelinIGui3dMesh lockMesh { get; }
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}	
	bool isTimerMode { get; set; }
	void SetValue(bool value);
	void SetIcon(IconModel icon);
	void DisableAllInteraction(bool value);
	
	IconModel GetIcon();
	string GetValueAsString();
	
	string password { get; set; }
};
