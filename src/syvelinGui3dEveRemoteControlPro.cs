/*
 * Unity component that owns one controller, hands it this behaviour during Awake with
 * immediate-mode GUI layout turned off, and forwards OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dEveRemoteControlPro : MonoBehaviour {
	syvelinGui3dEveRemoteControlProController _controller = new syvelinGui3dEveRemoteControlProController();
	
	public syvelinIGui3dEveRemoteControlProController syvelinController { 
		get { return this._controller; } 
	}

	// Use this for initialization
	void Awake () {
		base.useGUILayout = false;
		this._controller.onAwake(this);
	}
	
	void OnDestroy() {
		this._controller.onDestroy();
	}

}
