using UnityEngine;

public interface syvelinIDraggableCallbacksInfo
{
	Vector3 deltaFromOrigin { get; }
}
