/*
 * Unity component that owns a login item view controller, forwarding Awake and OnDestroy to it and
 * passing itself as the host behaviour.
 */
using UnityEngine;


public class syvelinGui3dLogin2ItemView : MonoBehaviour
{
	public syvelinIGui3dLogin2ItemViewController syvelinController
	{
		get { return _controller; }
	}

	private void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}

	public void OnDestroy()
	{
		_controller.onDestroy();
	}

	void Start()
	{

	}

	void Update()
	{
	}

	syvelinGui3dLogin2ItemViewController _controller = new syvelinGui3dLogin2ItemViewController();
}
