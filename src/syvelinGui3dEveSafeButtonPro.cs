using UnityEngine;

public class syvelinGui3dEveSafeButtonPro : MonoBehaviour {
	#region variables and properties
	syvelinGui3dEveSafeButtonProController _controller = new syvelinGui3dEveSafeButtonProController();
	public syvelinIGui3dEveSafeButtonProController syvelinController {
		get { return _controller; }
	}
	#endregion

	void Awake () {
		useGUILayout = false;
		_controller.onAwake( this );
	}
	void OnDestroy () {
		_controller.onDestroy();
	}
}
