/*
 * MonoBehaviour shell that creates a line-border controller with the component, exposes it and
 * passes Awake and OnDestroy on to it.
 */
using UnityEngine;

public class syvelinGui3dLineBorderPro : MonoBehaviour
{
	public syvelinIGui3dLineBorderProController syvelinController
	{
		get
		{
			return _controller;
		}
	}
	void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}
	void OnDestroy()
	{
		_controller.onDestroy();
	}
	syvelinGui3dLineBorderProController _controller = new syvelinGui3dLineBorderProController();
}
