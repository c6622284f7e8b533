/*
 * Declares a contract for a grid of image buttons. CreateMatrix takes column and row counts as
 * bytes, BestFit takes a maximum size, and buttons are reached by int id through GetButton and
 * GetButtonID, or all at once through buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public interface syvelinIGui3dEveRemoteControlButtonMatrixProController : syvelinIGui3dBaseController		
{
	////////////////////////////////////////////////////////////////////////////
	//Public Methods
	////////////////////////////////////////////////////////////////////////////
	int count {get;}
	byte xCount {get;}
	byte yCount {get;}
	byte maxCount {get;}
	
	syvelinIGui3dEveImageProController GetButton(int id);			
	int GetButtonID(syvelinIGui3dEveImageProController btn);			

	void CreateMatrix(byte xCount, byte yCount);
	void BestFit(Vector3 maxSize);
	List<syvelinIGui3dEveImageProController> buttons {get;}
	
}
