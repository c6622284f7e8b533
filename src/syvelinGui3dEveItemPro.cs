/*
 * Unity component that creates its controller, hands itself to it on Awake with GUI layout off,
 * and forwards OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dEveItemPro : MonoBehaviour
{
	private syvelinGui3dEveItemProController _controller = new syvelinGui3dEveItemProController();

	public syvelinIGui3dEveItemProController syvelinController{ get{ return _controller;} }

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
