/*
 * Declares a seeker row contract with a previous and a next button, each with its own icon and
 * mesh. Its value is an ESeekerValue, read with GetValue and written with SetValue. ESeekerValue
 * is reached through the static import of syvelin.Eden.SceneGraph. Value changes arrive through a
 * delegate that carries the value.
 */
using UnityEngine;
using static syvelin.Eden.SceneGraph;

public delegate void syvelinGui3dEveRowSeekerProEvent(syvelinIGui3dEveRowSeekerProController sender, ESeekerValue value);

public interface syvelinIGui3dEveRowSeekerProController : syvelinIGui3dBaseController {
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}
	/// <summary>
	/// Read-only flags for each button's graphic, alongside the buttonPrevMesh and buttonNextMesh
	/// meshes.
	/// </summary>
	bool isButtonPrevGfxActive { get; }
	bool isButtonNextGfxActive { get; }
	bool isTimerMode { get; set; }
	
	
	syvelinGui3dEveRowSeekerProEvent onValueChangeCallback { get; set; }
	syvelinGui3dEveRowProController baseItemRow { get;}	
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	//////////////////////////////////////////
	//Public Methods
	//////////////////////////////////////////
	void SetValue(ESeekerValue eValue);
	/// <summary>
	/// Sets the icons of both buttons in one call; they are read back separately through prevIcon
	/// and nextIcon.
	/// </summary>
	void SetIcon(IconModel iconPrev, IconModel iconNext);

	void DisableAllInteraction(bool value);
	
	ESeekerValue GetValue();
	
	IconModel prevIcon {get;}
	IconModel nextIcon {get;}
	
	syvelinIGui3dMesh buttonPrevMesh { get; }
	syvelinIGui3dMesh buttonNextMesh { get; }
};
