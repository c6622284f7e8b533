/*
 * Declares a row contract holding a string value, read with GetValue and written with SetValue,
 * drawn in textColor. It has the common row flags and a child click delegate.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowInfoProController : syvelinIGui3dBaseController {
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	string GetValue();
	void SetValue(string newValue);
	
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	Color32 textColor { get; set; }
	
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}	
	bool isTimerMode { get; set; }
};
