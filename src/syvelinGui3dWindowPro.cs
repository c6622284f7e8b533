/*
 * Hosts a window controller on a GameObject, creating it at field initialization and handing it
 * the component in Awake and teardown in OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dWindowPro : MonoBehaviour {
    syvelinGui3dWindowProController _controller = new syvelinGui3dWindowProController();
    
    public syvelinIGui3dWindowProController syvelinController { get { return _controller; } }

    //
    //
    // MonoBehaviour
    //
    //
    void Awake() { 
		useGUILayout = false;
		_controller.onAwake(this);
    }
	void OnDestroy() { 
	    _controller.onDestroy(); 
	}
}
