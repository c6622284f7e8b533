using UnityEngine;

public interface syvelinIGui3dPerspectiveCameraProController
{
	syvelinIGui3dImageProController background { get; }
	Camera camera { get; }
}
