/*
 * Hosts the custom row controller on a GameObject: it turns GUI layout off, hands this component
 * to the controller in Awake, and forwards OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveCustomRowPro: MonoBehaviour
{

	private syvelinGui3dEveCustomRowProController _controller = new syvelinGui3dEveCustomRowProController();
	//=====================================================

	public syvelinIGui3dEveCustomRowProController syvelinController {
		get { return _controller; }
	} //Fim do Get syvelinController


	private void Awake() {
		useGUILayout = false;
		_controller.onAwake( this );
	}


	private void OnDestroy() {
		_controller.onDestroy();
	} //Fim do OnDestroy


}
