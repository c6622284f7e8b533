/*
 * Unity component that owns a drop-down row controller, passes itself to it on Awake, tears it
 * down on destroy and exposes it only through its interface.
 */
using UnityEngine;



public class syvelinGui3dEveRowDropDownPro : MonoBehaviour
{
	private syvelinGui3dEveRowDropDownProController _controller = new syvelinGui3dEveRowDropDownProController();

	public syvelinIGui3dEveRowDropDownProController syvelinController
	{
		get { return _controller; }
	}
	
	private void Awake()
	{
		useGUILayout = false;
		_controller.onAwake( this );
	}
	
	private void OnDestroy()
	{
		_controller.onDestroy();
	}
}
