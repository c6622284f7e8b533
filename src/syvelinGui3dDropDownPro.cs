/*
 * Unity component that owns one drop-down controller, builds it in Awake from its own GameObject
 * and tears it down in OnDestroy; other code reaches it through syvelinController.
 */
using UnityEngine;

//----------------------------------------------------------------------------
public class syvelinGui3dDropDownPro : MonoBehaviour
{
	private syvelinGui3dDropDownProController _controller = new syvelinGui3dDropDownProController();
	//--------------------------------------------------------------------------
	public syvelinIGui3dDropDownProController syvelinController { get { return _controller; } }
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
	//--------------------------------------------------------------------------
}
