/*
 * Declares board and wall content kinds and a MonoBehaviour holding a list of base names,
 * per-animation string lists and an animation group list.
 */
using UnityEngine;
using System.Collections.Generic;
using syvelin;

using static syvelin.Eden.SceneGraph;

public enum EIBOARD
{
	image_2D,	// 2D 
	map_3D,	// 3D with texture in a image
	model_3D	// 3D only color and vertex
}

public enum EIWALL
{
	color_2D,
	image_2D
}

public class msXmlCreatorPersp : MonoBehaviour {
    List<string> listBase = new List<string> {"displayScene",
                                        "buttonEspecial",
                                        "iBoardText",
                                        "iRoomWithDiferentName"};
    
    GestionLabels gestionLabels;
    List<List<string>> listAnimationToPrint = new List<List<string>>();		
	List<AnimationGroup> animationGroupList = new List<AnimationGroup>();
	bool bOnlyOnce = true;

	void Awake() {
		// Created in Awake, so it exists before Start runs on this component.
		gestionLabels = new GestionLabels();
	}
}
