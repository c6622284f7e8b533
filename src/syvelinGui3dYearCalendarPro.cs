/*
 * Hosts a year-calendar controller on a GameObject, exposing it through an interface and
 * forwarding Awake, with GUI layout disabled, and OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dYearCalendarPro : MonoBehaviour {
    syvelinGui3dYearCalendarProController _controller = new syvelinGui3dYearCalendarProController();
    
    public syvelinIGui3dYearCalendarProController syvelinController { get { return _controller; } }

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
