/*
 * Unity component that creates a clima row controller, hands itself to it on Awake, tears it down
 * on destroy and exposes it by interface.
 */
using UnityEngine;



public class syvelinGui3dEveRowClimaPro : MonoBehaviour
{
	private syvelinGui3dEveRowClimaProController _controller = new syvelinGui3dEveRowClimaProController();

	public syvelinIGui3dEveRowClimaProController syvelinController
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
