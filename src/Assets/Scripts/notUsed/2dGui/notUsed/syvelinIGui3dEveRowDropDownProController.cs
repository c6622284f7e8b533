/*
 * Declares the contract for a row component that holds a list of selectable entries. Entries are
 * built with ClearAllItems and the AddItem overloads and read back by index through GetItem,
 * selectedItem and countItems. Selection changes and clicks on child components are reported
 * through delegate properties that callers assign.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowDropDownProController : syvelinIGui3dBaseController {
	//////////////////////////////////////////
	//Properties
	//////////////////////////////////////////
	bool isFeedbackBarVisible { get; set; }
	bool isArrowSubMenuVisible { get; set; }
	
	syvelinGui3dEveRowProController baseItemRow { get;}
	
	syvelinGui3dEveRowDropDownProEvent onSelectionChangedCallback { get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
	
	//////////////////////////////////////////
	//Public Methods
	//////////////////////////////////////////
	bool isReadOnly { get; set; }
	bool isOnlyText { get; set; }
	
	/// <summary>
	/// An int index, the same kind GetItem takes. countItems gives the number of entries to index.
	/// </summary>
	int selectedItem { get; set; }
	int countItems { get; }
	
	bool IsHide{ get; set;}	
	bool IsDisable{ get; set;}	
	
	bool useTimerUI { get; set;	}
	bool isTimerMode { get; set;	}
	void DisableDropDownArrow(bool disable);
	void ClearAllItems();
	void AddItem(string name);
	void AddItem(string name, Color color);
	void AddItem(string name, Texture2D texture, Vector4 textureTransform);
	void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform);
	syvelinGui3dDropDownProController.Item GetItem(int index);
	void DisableAllInteraction(bool value);
};
