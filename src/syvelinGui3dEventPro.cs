/*
 * Unity component that owns one event controller, hands itself to the controller in Awake and
 * shuts it down in OnDestroy; callers use it through syvelinController.
 */
using UnityEngine;

//----------------------------------------------------------------------------
public class syvelinGui3dEventPro : MonoBehaviour
{
	private syvelinGui3dEventProController _controller = new syvelinGui3dEventProController();
	//--------------------------------------------------------------------------
	public syvelinIGui3dEventProController syvelinController { get { return _controller; } }
	//--------------------------------------------------------------------------
	void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}
	//--------------------------------------------------------------------------
	void OnDestroy()
	{
		_controller.onDestroy();
	}
}
//----------------------------------------------------------------------------
