/*
 * Declares delegates and the contract for a main list component that is shown and hidden, filled
 * with child controllers through AddItem and emptied with RemoveAllItems. Animation start and end
 * and option clicks are reported through delegate properties that pass the list itself as sender.
 */
using UnityEngine;

public delegate void syvelinGui3dEveMainListProEvent(syvelinIGui3dEveMainListProController sender);

public delegate void syvelinGui3dEveMainListAnimationProEvent (syvelinIGui3dEveMainListProController	sender);

public interface syvelinIGui3dEveMainListProController : syvelinIGui3dBaseController
{
	void Show();
	void Hide();
					
	void AddItem(syvelinIGui3dBaseController item);
	void RemoveAllItems(bool destroy=true);
	
	int ChildCount {get;}
	int lastIconClicked {get;set;}	
	bool isEditable {get;set;}
	bool isHide {get;}
	
	syvelinIGui3dListProController list {get;}
	
	syvelinGui3dEveMainListAnimationProEvent onEndAnimation {get;set;}
	syvelinGui3dEveMainListAnimationProEvent onStartAnimation {get;set;}
	
	syvelinGui3dEveMainListProEvent onOptionClickedCallback	{get;set; }
};
