/*
 * Declares a navigator contract built around a joystick image. Command delegates report the
 * ENavigatorCommand on press, on release and for the command itself, and onEndDrag reports the end
 * of a drag. setCommandTime and getCommandTime hold a float per command, and setAxis and setValue
 * take a flag per gesture or command.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRemoteNavigatorEvent(syvelinIGui3dEveRemoteNavigatorProController sender);

public delegate void syvelinGui3dEveRemoteNavigatorCommandEvent(syvelinIGui3dEveRemoteNavigatorProController sender, ENavigatorCommand command);

public interface syvelinIGui3dEveRemoteNavigatorProController : syvelinIGui3dBaseController
{
	syvelinGui3dEveRemoteNavigatorEvent onEndDrag{ get; set; }
	syvelinGui3dEveRemoteNavigatorCommandEvent onCommandCallback{ get; set; }
	syvelinGui3dEveRemoteNavigatorCommandEvent onCommandDownCallback{ get; set; }
	syvelinGui3dEveRemoteNavigatorCommandEvent onCommandUpCallback{ get; set; }
	
	syvelinIGui3dImageProController joystick { get; }
	
	void setCommandTime(float value, ENavigatorCommand eCommand);
	float getCommandTime(ENavigatorCommand eCommand);
	ENavigatorCommand lastCommand{ get; set; }
	/// <summary>
	/// Each function button has a normal and a selected look, each with its own texture, colour,
	/// offset and size. switchState defaults to false when omitted.
	/// </summary>
	void setFunctionButton(
		Texture2D icon,
		Color32 color, 
        Vector2 iconOffset, 
        Vector2 iconSize,
		Texture2D iconSelected, 
		Color32 colorSelected, 
        Vector2 iconSelectedOffset, 
        Vector2 iconSelectedSize,
		ENavigatorCommand eCommand, 
		bool isSwitch, 
		bool switchState = false);
	
	void setAxis(EGesture gesture, bool value);
	void setValue(bool value, ENavigatorCommand eCommand);
};
