/*
 * Declares a bar graph row contract whose value sits between min and max. SetMeshBarGraph picks
 * the visual style, orientation and number of bars, and baseItemRow exposes the underlying row.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowBarGraphProController : syvelinIGui3dBaseController {
	
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	bool isArrowSubMenuVisible { get; set; }
	bool isTimerMode { get; set; }
	bool isDisable { get; set; }
	bool isHide { get; set; }
	
	float min { get; set; }
	float max { get; set; }
	float value { get; set; }
	void SetMeshBarGraph(EBarGraphVisual eGfxType, EBarGraphOrientation eOrientationType, int nBar);
};
