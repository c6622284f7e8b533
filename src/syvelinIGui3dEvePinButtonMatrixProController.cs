/*
 * Declares a PIN pad contract. setPin takes a stored PIN string and getPin returns a string.
 * Delegates report save, delete and the entry of a correct PIN.
 */
using UnityEngine;

public delegate void syvelinGui3dEvePinButtonMatrixProEvent( syvelinIGui3dEvePinButtonMatrixProController sender );

public interface syvelinIGui3dEvePinButtonMatrixProController : syvelinIGui3dBaseController {
	syvelinGui3dEvePinButtonMatrixProEvent onSavePressed { get; set; }
	syvelinGui3dEvePinButtonMatrixProEvent onDeletePressed { get; set; }
	syvelinGui3dEvePinButtonMatrixProEvent onCorrectInsertPin { get; set; }
	
	string getPin();
	void setPin(string md5Pin);
}
