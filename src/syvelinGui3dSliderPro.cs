/*
 * Unity component that creates a slider controller, exposes it through an interface, and forwards
 * its Awake and OnDestroy messages to that controller.
 */
using UnityEngine;


////////////////////////////////////////////////////////////////////////////////
public class syvelinGui3dSliderPro : MonoBehaviour
{
	private syvelinGui3dSliderProController	_controller = new syvelinGui3dSliderProController();
	
	public syvelinIGui3dSliderProController syvelinController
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
