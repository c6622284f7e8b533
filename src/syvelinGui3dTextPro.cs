/*
 * Unity component that creates a text controller, exposes it as syvelinController, and forwards
 * Awake and OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dTextPro : MonoBehaviour
{
	private syvelinGui3dTextProController _controller = new syvelinGui3dTextProController();

	public syvelinIGui3dTextProController syvelinController { get { return _controller; } }

	void Awake()
	{
		useGUILayout = false;
		_controller.onAwake( this );
	}

	void OnDestroy()
	{
		_controller.onDestroy();
	}
}
