using UnityEngine;

public delegate void syvelinGui3dTabProChangeEvent(syvelinIGui3dTabProController sender, int[] ids, float[] positions, float[] scales, Quaternion[] rotations);
public delegate void syvelinGui3dTabProEvent(syvelinIGui3dTabProController sender);

public interface syvelinIGui3dTabProController : syvelinIGui3dBaseController
{
	syvelinIGui3dButtonProController AddTab(string name);
	void ClearAllTabs();
	string GetTabName(int id);
	int currentID { get; set; }
	syvelinGui3dTabProController.EMode mode { get; set; }
	syvelinGui3dTabProEvent onChangedCallback { get; set; }
	syvelinGui3dTabProChangeEvent onInteractCallback { get; set; }
	syvelinGui3dTabProChangeEvent onInteractEndCallback { get; set; }
	syvelinGui3dTabProChangeEvent onInteractStartCallback { get; set; }
	int tabsCount { get; }
	Vector3 visibleSize { get; }
}
