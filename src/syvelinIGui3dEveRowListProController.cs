/*
 * Declares a titled list contract that holds child controllers added with AddItem and removed with
 * RemoveAllItems, whose destroy flag defaults to true. An option icon is set with setOptionIcon
 * and shown according to showOption. Animate and Hide change visibility, and delegates report
 * back, option clicks, the start of show, the end of hide and the end of animation.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowListProEvent(syvelinIGui3dEveRowListProController sender);

public interface syvelinIGui3dEveRowListProController : syvelinIGui3dBaseController
{
	void AddItem(syvelinIGui3dBaseController item);
	void RemoveAllItems(bool destroy=true);
	
	IconModel optionIcon { get; }
	
	void setOptionIcon( IconModel icon );
	
	syvelinIGui3dListProController list { get; set; }
	syvelinGui3dMesh 		 icon { get; set; }
	
	string titleList { get; set; }
	float barHeight { get; }
	
	
	syvelinGui3dEveBarProEvent onBackCallback	{get; set;}
	syvelinGui3dEveRowListAnimationProEvent onEndAnimation { get; set; }
	syvelinGui3dEveRowListAnimationProEvent onEndHide { get; set; }
	syvelinGui3dEveRowListAnimationProEvent onStartShow { get; set; }
	syvelinGui3dEveRowListProEvent onOptionClickedCallback	{get; set;}
		
	bool isHide { get; }
	
	void Animate( bool show );
	
	void Hide();
	
	bool showOption { get; set; }	
	
}
