/*
 * Declares the contract for a row component holding one boolean value, read with GetValue and
 * written with SetValue, shown through scenarioText, scenarioMesh and an icon. Value changes and
 * child component clicks are reported through assignable delegate properties.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowScenarioProController : syvelinIGui3dBaseController {	
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	//////////////////////////////////////////
	//Public Methods
	//////////////////////////////////////////
	bool GetValue();
	
	syvelinIGui3dMeshText scenarioText { get; }
	syvelinIGui3dMesh scenarioMesh { get; }
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}
	bool isScenarioGfxActive { get; }
	bool isTimerMode { get; set; }
	
	void SetIcon(IconModel icon);
	void DisableAllInteraction(bool value);
	
	void SetValue(bool Newvalue);
	
	IconModel GetIcon();
	
	syvelinGui3dEveRowScenarioProEvent onValueChangeCallback { get; set; }
	syvelinGui3dEveRowProController baseItemRow { get;}
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
};
