/*
 * Hosts a video-stream controller on a GameObject, forwarding each Unity lifecycle callback to it
 * and exposing it through an interface property so other code can set its source and format.
 */
using UnityEngine;

public class syvelinGui3dVideoStreamPro : MonoBehaviour {
    syvelinGui3dVideoStreamProController _controller = new syvelinGui3dVideoStreamProController();
    
    public syvelinIGui3dVideoStreamProController syvelinController { get { return _controller; } }

    //
    //
    // MonoBehaviour
    //
    //
    void Awake() { 
		useGUILayout = false;
		_controller.onAwake(this);
    }
	void Start() { 
		_controller.onStart();
	}
	void Update() { 
	    _controller.onUpdate(); 
	}
	void OnDestroy() { 
	    _controller.onDestroy(); 
	}

    void OnEnable() {
        _controller.onEnable();
    }
    void OnDisable() {
        _controller.onDisable();
    }
}
