/*
 * Declares a numeric pad contract. SetText writes a double, and GetValue reads one back and sets
 * an out flag telling whether the value was correct. Delegates report close and save, and unit is
 * a string held with the value.
 */
using UnityEngine;

//Event call back
public delegate void syvelinGui3dEveNumericPadProEvent( syvelinIGui3dEveNumericPadProController sender );

public interface syvelinIGui3dEveNumericPadProController:syvelinIGui3dBaseController
{
	double GetValue(out bool correctValue);
	void SetText(double value);
	
	syvelinGui3dEveNumericPadProEvent     onCloseNumericPad { get; set; }
	syvelinGui3dEveNumericPadProEvent     onSaveNumericPad { get; set; }
	
	string unit {get; set;}
}
