/*
 * Unity component that hands its Awake and OnDestroy calls to a controller; turning off
 * useGUILayout skips Unity's GUILayout pass for this component.
 */
using UnityEngine;

public class syvelinGui3dEveLoginPro : MonoBehaviour {
	syvelinGui3dEveLoginProController _controller = new syvelinGui3dEveLoginProController ();
	public syvelinIGui3dEveLoginProController syvelinController { get {return _controller;} }
	void Awake () {
		useGUILayout = false;
	    
		_controller.onAwake(this);
	}
        
	void OnDestroy(){ _controller.onDestroy();}
}
