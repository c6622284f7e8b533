/*
 * Hosts the custom button controller on a GameObject: it turns GUI layout off, hands this
 * component to the controller in Awake, and forwards OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveCustomButtonPro: MonoBehaviour
{

	private syvelinGui3dEveCustomButtonProController _controller = new syvelinGui3dEveCustomButtonProController();
	//=====================================================

	public syvelinIGui3dEveCustomButtonProController syvelinController {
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
