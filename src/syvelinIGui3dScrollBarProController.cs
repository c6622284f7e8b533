using UnityEngine;

public interface syvelinIGui3dScrollBarProController : syvelinIGui3dBaseController
{
	Vector3 contentArea { get; set; }
	EScrollBarOrientation orientation { get; set; }
	float position { get; set; }
	float thickness { get; set; }
	Vector3 visibleArea { get; set; }
}
