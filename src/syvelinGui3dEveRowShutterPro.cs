/*
 * Unity component that owns a shutter-row controller, wakes it with itself as host in Awake and
 * tears it down in OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveRowShutterPro : MonoBehaviour 
{
	syvelinGui3dEveRowShutterProController _controller = new syvelinGui3dEveRowShutterProController();
	
	public syvelinIGui3dEveRowShutterProController syvelinController {
		get { return _controller; }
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
}
