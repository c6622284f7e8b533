using UnityEngine;

public interface syvelinIGui3dOrthogonalCameraProController
{
	syvelinIGui3dImageProController background { get; }
	Camera camera { get; }
	Vector2 pixelSize { get; }
	Vector3 worldViewDelta { get; }
	Vector3 worldViewMax { get; }
	Vector3 worldViewMin { get; }
}
