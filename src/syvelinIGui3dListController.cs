using System.Collections.Generic;
using UnityEngine;

public delegate void syvelinListOnSelectionChangeCallback(syvelinIGui3dListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost);
public delegate void syvelinListOnContentUpdateCallback(syvelinIGui3dListController sender, Vector3 normalizedPosition);

public interface syvelinIGui3dListController : syvelinIGui3dBaseController
{
	List<syvelinIGui3dBaseController> children { get; }
	GameObject driver { get; }
	Vector3 driverSize { get; }
	Vector3 driverOffset { get; set; }
	Vector3 size { get; set; }
	bool cursorEnabled { get; set; }
	bool scrollHorizontal { get; set; }
	bool scrollVertical { get; set; }
	int selectedIndex { get; }
	int lastIndex { get; }
	syvelinIGui3dBaseController selectedItem { get; }
	syvelinListOnSelectionChangeCallback onSelectionChangeCallback { get; set; }
	syvelinListOnContentUpdateCallback onContentUpdateStartCallback { get; set; }
	syvelinListOnContentUpdateCallback onContentUpdateCallback { get; set; }
	syvelinListOnContentUpdateCallback onContentUpdateStopCallback { get; set; }
	void AddGui3dItem(syvelinIGui3dBaseController oItem, Vector3 translation, Vector3 size);
	void RemoveGui3dItem(syvelinIGui3dBaseController oItem);
	void RemoveAllItems(bool bDestroy);
	void SelectItemByIndex(int index);
	void ReorderHorizontally(Dictionary<syvelinIGui3dBaseController, float> sizes);
	void ReorderVertically(Dictionary<syvelinIGui3dBaseController, float> sizes);
	void ReorderFromContentSize();
	void AttachCropCamera(Camera oCamera);
	Camera DetachCropCamera();
	void ForceUpdate();
}
