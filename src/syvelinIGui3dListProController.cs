using System.Collections.Generic;
using UnityEngine;

public delegate void syvelinGui3dListProEvenContentUpdate(syvelinIGui3dListProController sender, Vector3 normalizedPosition);
public delegate void syvelinGui3dListProEvenSelectionChanged(syvelinIGui3dListProController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost);

public interface syvelinIGui3dListProController : syvelinIGui3dBaseController
{
	void AddItem(syvelinIGui3dBaseController oItem, object userData = null);
	void AlignContent(bool bBottom = true);
	void AttachCropCamera(Camera oCamera);
	Camera DetachCropCamera();
	object GetItemUserData(syvelinIGui3dBaseController oItem);
	void RemoveAllItems(bool bDestroy = true);
	void RemoveItem(syvelinIGui3dBaseController oItem, bool bDestroy = true);
	void Reorder(bool bRecompute = false);
	void ReorderFromContentSize();
	void SetItemUserData(syvelinIGui3dBaseController oItem, object userData);
	syvelinGui3dMeshBorder border { get; }
	bool centerItems { get; set; }
	List<syvelinIGui3dBaseController> children { get; }
	int count { get; }
	bool horizontal { get; set; }
	syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback { get; set; }
	bool outline { get; set; }
	syvelinIGui3dScrollBarProController scrollBar { get; }
	bool scrollable { get; set; }
}
