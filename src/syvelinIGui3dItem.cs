using UnityEngine;

public interface syvelinIGui3dItem
{
	GameObject gameObject { get; }
	string name { get; set; }
	Transform transform { get; }
	syvelinAnimator animator { get; }
	syvelinIGui3dMesh mesh { get; }
	syvelinIGui3dBaseController controller { get; }
	syvelinSelectable selectable { get; }
	syvelinSelectionCallbacks selectionCallbacks { get; }
	int layer { get; set; }
	float transparency { get; set; }
	Vector3 size { get; set; }
	float zHeight { get; }
	Bounds bounds { get; }
	bool readOnly { get; set; }
	bool isInteractive { get; set; }
	bool isActive { get; set; }
	bool isActiveInHierarchy { get; }
	syvelinGui3dItem.EVisualStyle eVisualStyle { get; set; }
	syvelinOnLayerChangedCallback onLayerChangedCallback { get; set; }
	syvelinOnSizeChangedCallback onSizeChangedCallback { get; set; }
	syvelinOnObjectCallback onWillbeDeactivatedCallback { get; set; }
	syvelinOnObjectCallback onActiveCallback { get; set; }
	syvelinOnTransparencyCallback onTransparencyCallback { get; set; }
	syvelinOnScreenChangedCallback onScreenChangedCallback { get; set; }
	syvelinOnGestureCallback onGestureCallback { get; set; }
	syvelinOnShowCallback onShowStartCallback { get; set; }
	syvelinOnShowCallback onShowEndCallback { get; set; }
	syvelinOnInteractiveCallback onInteractiveCallback { get; set; }
	void Show(bool bShow = true, bool bAnimated = true, float delay = 0.0f, bool bDisableOnEnd = true);
	void TranslateInTime(Vector3 position, float seconds = 1f);
	void ScaleInTime(Vector3 scale, float seconds = 1f);
	void RotateInTime(Quaternion rotation, float seconds = 1f);
	void StopAllAnimations();
	void SetDragAxes(bool x, bool y, bool z);
	bool isDraggable { get; set; }
	syvelinIDraggableCallbacksInfo dragInfo { get; }
	bool isGesturable { get; set; }
	void InvalidateGesture();
	void AlignToScreen(syvelinAlignUtility.EMode eMode = syvelinAlignUtility.EMode.Center);
	void MoveInsideScreen();
}
