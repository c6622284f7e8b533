/*
 * Declares a remote control button contract with an icon and a second icon, each with its own size
 * and offset. The button also has an int ID, a pulse flag and a minimum width. Click, down and up
 * are reported through three delegate properties of one type, each passing the button as sender.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRemoteControlButtonProEvent( syvelinIGui3dEveRemoteControlButtonProController sender );

public interface syvelinIGui3dEveRemoteControlButtonProController : syvelinIGui3dBaseController {
	//Exposed properties
	syvelinIGui3dImageProController icon { get; }
	Vector3 iconTextureSize { get; set; }
	Vector3 iconTextureOffset { get; set; }
	
	Texture2D icon2 { get; set; }
	Vector3 iconTextureSize2 { get; set; }
	Vector3 iconTextureOffset2 { get; set; }
	
	Color32 iconColor2 { get; set;}
	
	bool isPulse { get; set; }
	int ID { get; set; }
	
	syvelinGui3dEveRemoteControlButtonProEvent onClickedCallback { get; set; }
	syvelinGui3dEveRemoteControlButtonProEvent onUpCallback { get; set; }
	syvelinGui3dEveRemoteControlButtonProEvent onDownCallback { get; set; }
	
	float  		    minWidth { get; set; }
	
	syvelinIGui3dButtonProController  button {get;}

};
