/*
 * Declares a row contract combining a radio selection and an editable text. onSelectionChange
 * passes the new selection and onTextChange passes the new text, and id tells rows apart.
 * inputEnabled, radiusEnabled and enableTextChangeOnRadioSelected are flags on the text input, the
 * radio part and their interplay.
 */
using UnityEngine;

////////////////////////////////////////
//Event call backs
////////////////////////////////////////
public delegate void syvelinGui3dEveRowRadiusButtonProSelectionEvent( syvelinIGui3dEveRowRadiusButtonProController sender, bool selection );
public delegate void syvelinGui3dEveRowRadiusButtonProTextEvent( syvelinIGui3dEveRowRadiusButtonProController sender, string text );

public interface syvelinIGui3dEveRowRadiusButtonProController : syvelinIGui3dBaseController {
	syvelinGui3dEveRowRadiusButtonProSelectionEvent onSelectionChange { get; set; }
	syvelinGui3dEveRowRadiusButtonProTextEvent 		onTextChange { get; set; }
	
	int 			id { get; set; }
	syvelinGui3dEveRowProController baseItemRow { get; }
	
	bool			inputEnabled { get; set; }
	bool			radiusEnabled { get; set; }
	bool			radiusValue { get; set; }
	bool			enableTextChangeOnRadioSelected { get; set; }
	
	string			textValue { get; set; }
};
