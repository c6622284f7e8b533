/*
 * Declares a pop-up contract with a title, a content list and an icon whose texture, colour, size,
 * offset and scale are set separately. ClosePopUp closes it, and delegates report close, back and
 * option button clicks. oneItem, closeOnClick and showOptionButton are flags on the same object.
 */
using UnityEngine;

public delegate void syvelinGui3dEvePopUpProEvent( syvelinIGui3dEvePopUpProController sender );


public interface syvelinIGui3dEvePopUpProController : syvelinIGui3dBaseController
{
	
	Texture2D iconTexture {get; set;}
	Color32  iconColor {get;set;}
	Vector2  iconTextureSize {get; set;}
	Vector2  iconTextureOffset {get; set;}
	Vector2  iconTextureScale {get; set;}
	
	string title { get; set; }
	syvelinIGui3dListProController list { get; }

	syvelinGui3dEvePopUpProEvent 		onClosePopUp { get; set; }
	syvelinGui3dEvePopUpProEvent 		onClickBack { get; set; }
	syvelinGui3dEvePopUpProEvent 		onClickOptionButton { get; set; }
	
	bool  oneItem { get; set; }
	bool closeOnClick { get; set; }
	
	void ClosePopUp();
	
	bool showOptionButton { get; set; }		
	void setOptionIcon(IconModel icon);			
		
};
