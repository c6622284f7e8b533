using UnityEngine;

public interface syvelinIGui3dLineBorderProController : syvelinIGui3dBaseController
{
	int cornersMask { get; set; }
	Color32 lineColor { get; set; }
	float radius { get; set; }
	int steps { get; set; }
}
