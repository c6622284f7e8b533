using UnityEngine;

public interface syvelinIGui3dTextController : syvelinIGui3dBaseController
{
	bool keyboadAlert { get; set; }
	bool keyboadAutoCorrection { get; set; }
	bool keyboadSecure { get; set; }
	TouchScreenKeyboardType keyboadType { get; set; }
	syvelinTextOnEditBeginCallback onEditBeginCallback { get; set; }
	syvelinTextOnEditCancelCallback onEditCancelCallback { get; set; }
	syvelinTextOnEditEndCallback onEditEndCallback { get; set; }
}
