/*
 * Declares the contract for a remote control panel that Init builds from a RemoteControllerModel.
 * Navigator and numeric pad input are each reported through three delegates: press, release and
 * the event itself. Each of these delegates carries the source id. buildListViewElement and
 * destroyListView hand the creation and removal of list view elements to the assigned handlers.
 * setCommandTime and getCommandTime hold a float per navigator command.
 */
using UnityEngine;
using syvelin.Eden;

public delegate void syvelinGui3dEveRemoteControlProEvent(syvelinIGui3dEveRemoteControlProController sender);

/// <summary>
/// Receives the list view model, an int id and a float height for one element.
/// </summary>
public delegate void syvelinGui3dEveRemoteControlBuilListViewProEvent(syvelinIGui3dEveRemoteControlProController sender, ListViewModel model, int id, float height);
public delegate void syvelinGui3dEveRemoteControlDestroyListViewProEvent(syvelinIGui3dEveRemoteControlProController sender);
/// <summary>
/// id identifies the source of the input, and command names the navigator command.
/// </summary>
public delegate void syvelinGui3dEveRemoteControlNavigatorProEvent(syvelinIGui3dEveRemoteControlProController sender, int id, ENavigatorCommand command);
public delegate void syvelinGui3dEveRemoteControlNumericPadProEvent(syvelinIGui3dEveRemoteControlProController sender, int id, int number, EKeyPadType eType);

public interface syvelinIGui3dEveRemoteControlProController : syvelinIGui3dBaseController {
	
	syvelinGui3dEveRemoteControlProEvent 			onDownElementClick { get; set; }
	syvelinGui3dEveRemoteControlProEvent 			onDownElementPointerDown { get; set; }
	syvelinGui3dEveRemoteControlProEvent 			onDownElementPointerUp { get; set; }
	syvelinGui3dEveRemoteControlNavigatorProEvent 	onNavigatorDownEvent { get; set; }
	syvelinGui3dEveRemoteControlNavigatorProEvent 	onNavigatorUpEvent { get; set; }
	syvelinGui3dEveRemoteControlNavigatorProEvent 	onNavigatorEvent { get; set; }
	syvelinGui3dEveRemoteControlNumericPadProEvent 	onNumberCallback { get; set; }
	syvelinGui3dEveRemoteControlNumericPadProEvent 	onNumberUpCallback { get; set; }
	syvelinGui3dEveRemoteControlNumericPadProEvent 	onNumberDownCallback { get; set; }
	syvelinGui3dEveRemoteControlBuilListViewProEvent buildListViewElement { get; set; }
	syvelinGui3dEveRemoteControlDestroyListViewProEvent destroyListView { get; set; }
	
	void setCommandTime(float value, ENavigatorCommand command);
	float getCommandTime(ENavigatorCommand command);	
	syvelinIGui3dListProController  listView {get;}
	
	void setAxis(EGesture gesture, bool value);
	void Init(RemoteControllerModel remote);
	
	/// <summary>
	/// The two overloads match the two kinds of input events: a source id, then either a navigator
	/// command or a number with its keypad type.
	/// </summary>
	void setValue(bool value, int source, ENavigatorCommand command);
	void setValue(bool value, int source, int number, EKeyPadType keyPad);
	
	bool isFeedbackBarVisible { get; set; }
};
