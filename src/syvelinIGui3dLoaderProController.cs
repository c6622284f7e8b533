using UnityEngine;

public delegate void syvelinGui3dLoaderProControllerEvent(syvelinIGui3dLoaderProController sender);

public interface syvelinIGui3dLoaderProController : syvelinIGui3dBaseController
{
	void SetTimeout(float seconds);
	Color color { get; set; }
	string message { get; set; }
	syvelinGui3dLoaderProControllerEvent onTimeoutCallback { get; set; }
	float speed { get; set; }
}
