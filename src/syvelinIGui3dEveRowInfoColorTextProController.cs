/*
 * Declares a row contract that shows a coloured text, exposed as infoText, shifted horizontally by
 * textXOffest. Colour and text are set separately with SetColor and SetText. Value changes and
 * child component clicks come through delegates.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowInfoColorTextProEvent(syvelinIGui3dEveRowInfoColorTextProController sender);

public interface syvelinIGui3dEveRowInfoColorTextProController : syvelinIGui3dBaseController
{
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowInfoColorTextProEvent onValueChangeCallback { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	syvelinIGui3dTextProController  infoText { get;}
	
	//////////////////////////////////////////
	//Public Methods
	//////////////////////////////////////////
	void SetColor(Color newColor);
	/// <summary>
	/// fontText defaults to -1.0f when it is omitted.
	/// </summary>
	void SetText(string newText, float fontText = -1.0f);

	float textXOffest{get; set;}
	
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}	
	bool isTimerMode { get; set; }
};
