#if MODULE_GUI
using syvelin.Eden;
using UnityEngine;

public class syvelinGui3dEveEditUIPro : MonoBehaviour
{
	private syvelinGui3dEveEditUIProController _controller = new syvelinGui3dEveEditUIProController();	// custom control visual
	
	/// <summary>
	/// syvelinAPI Interfaces
	/// </summary>
	public syvelinIGui3dEveEditUIProController syvelinController
	{
		get { return _controller; }
	}
	
	#region Unity Methods
	void Awake()
	{
		// Disable gui layout
		useGUILayout = false;
		// Initialize
		_controller.onAwake(this);
	}

    void OnDestroy()
	{
		_controller.onDestroy();	
	}
	#endregion
}
#endif
