/*
 * Unity component that owns one row-style RGB controller, exposes it through its interface and
 * forwards Awake and OnDestroy to the controller's onAwake and onDestroy.
 */
using UnityEngine;

//======================================================
//======================================================
public class syvelinGui3dEveRGBRowPro : MonoBehaviour
{
	//======================================================
	//======================================================
	private syvelinGui3dEveRowRGBProController _controller = new syvelinGui3dEveRowRGBProController ();

	//======================================================
	//======================================================
	public syvelinIGui3dEveRowRGBProController syvelinController
	{
		get
		{
			return _controller;
		}
	}

	//======================================================
	//======================================================
	void Awake ()
	{
        // Turns off Unity's OnGUI layout pass for this component.
        useGUILayout = false;

		// Passes itself so the controller can build on this GameObject.
		_controller.onAwake (this);
	}

	//======================================================
	//======================================================
	void OnDestroy ()
	{
		_controller.onDestroy ();
	}
}
