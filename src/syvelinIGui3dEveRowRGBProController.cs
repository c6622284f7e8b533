/*
 * Declares a colour row contract. It combines a colour set with setColor and read through
 * GetColor, a brightness read through Brightness or getBrightness, an on/off switch set with
 * SetSwitchState and read through SwitchValue, and a list of preset colours. Delegates report
 * colour pop-up requests, brightness changes and switch changes.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void syvelinGui3dEveRGBRowProEvent(syvelinIGui3dEveRowRGBProController sender);

public interface syvelinIGui3dEveRowRGBProController : syvelinIGui3dBaseController {	
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRGBRowProEvent onColorPopUpClick	{get; set;}
	syvelinGui3dEveRGBRowProEvent onBrightnessValueChange { get; set; }
	syvelinGui3dEveRGBRowProEvent onSwitchChangeValue { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	IconModel GetIcon();
	void DisableAllInteraction(bool value);
	List<Color32> presets { get; }
	
	void setColor( Color32 color );
	/// <summary>
	/// Returns a Color32, while Brightness returns a float.
	/// </summary>
	UnityEngine.Color32 getBrightness();
	
	void SetIcon(IconModel icon);
	void SetSwitchState( bool value );
	
	Color32 GetColor { get; }
	float Brightness();
	bool SwitchValue { get; }
	
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}
	bool isTimerMode { get; set; }
};
