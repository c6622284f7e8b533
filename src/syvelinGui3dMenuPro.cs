/*
 * Unity component owning a menu controller: it turns off GUI layout, passes itself to the
 * controller on Awake, and forwards OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dMenuPro : MonoBehaviour
{
	private syvelinGui3dMenuProController _controller = new syvelinGui3dMenuProController();

	public syvelinIGui3dMenuProController syvelinController{ get{ return _controller;} }

	private void Awake()
	{
		useGUILayout = false;
		_controller.onAwake (this);
	}
	
	private void OnDestroy()
	{
		_controller.onDestroy ();
	}
}
