using UnityEngine;

public class syvelinGui3dEveZoomableButtonPro : MonoBehaviour
{
	private syvelinGui3dEveZoomableButtonProController _controller = new syvelinGui3dEveZoomableButtonProController();

	public syvelinIGui3dEveZoomableButtonProController syvelinController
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
}
