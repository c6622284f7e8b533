/*
 * Declares a remote scenario row contract whose value is an ESceneRecorderState, read with
 * GetValue and written with SetValue. The row is shown through remoteScenarioMesh with an icon.
 * Value changes come through a delegate that carries a state, and child component clicks come
 * through onClickComponentCallback.
 */
using UnityEngine;
using syvelin.Eden;

/// <summary>
/// eState is passed with the sender, so a handler can use the state without calling GetValue.
/// </summary>
public delegate void syvelinGui3dEveRowRemoteScenarioProEvent(syvelinIGui3dEveRowRemoteScenarioProController sender, ESceneRecorderState eState);

public interface syvelinIGui3dEveRowRemoteScenarioProController : syvelinIGui3dBaseController {
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}
	bool isTimerMode { get; set; }
	bool isRemoteScenarioGfxActive { get; }
	
	syvelinGui3dEveRowRemoteScenarioProEvent onValueChangeCallback { get; set; }
	syvelinGui3dEveRowProController baseItemRow { get;}	
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	//////////////////////////////////////////
	//Public Methods
	//////////////////////////////////////////
	ESceneRecorderState GetValue();
	IconModel GetIcon();
	void DisableAllInteraction(bool value);
	
	void SetValue(ESceneRecorderState Newvalue);
	void SetIcon(IconModel icon);

	syvelinIGui3dMesh remoteScenarioMesh {get;}
};
