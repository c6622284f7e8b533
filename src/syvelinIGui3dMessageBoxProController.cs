using UnityEngine;

public delegate void syvelinGui3dMessageBoxProControllerEvent(syvelinIGui3dMessageBoxProController sender);

public interface syvelinIGui3dMessageBoxProController : syvelinIGui3dBaseController
{
	void ExpandFromText();
	void FitToText();
	syvelinIGui3dButtonProController GetButton(int id);
	void SetButtons(bool enable0 = false, string name0 = "0", bool enable1 = false, string name1 = "1", bool enable2 = false, string name2 = "2", bool enable3 = false, string name3 = "3");
	bool enableBorder { get; set; }
	string message { get; set; }
	syvelinGui3dMessageBoxProControllerEvent onButtonCallback { get; set; }
	syvelinGui3dMessageBoxProControllerEvent onSelectionAreaCallback { get; set; }
	Color selectionAreaColor { get; set; }
	syvelinIGui3dMesh selectionAreaMesh { get; }
}
