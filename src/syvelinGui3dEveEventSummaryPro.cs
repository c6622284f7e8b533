/*
 * Unity component that owns one controller, passes itself to it on Awake, notifies it on
 * OnDestroy, and exposes it through an interface-typed property.
 */
using UnityEngine;

public class syvelinGui3dEveEventSummaryPro : MonoBehaviour {
    syvelinGui3dEveEventSummaryProController _controller = new syvelinGui3dEveEventSummaryProController();
    
    public syvelinGui3dEveEventSummaryPro() {}
    public syvelinIGui3dEveEventSummaryProController syvelinController 
    { 
        get { return _controller; } 
    }

    // Use this for initialization
    void Awake() {
        // Turns off Unity's GUILayout layout pass for this behaviour.
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy() {
        _controller.onDestroy();
    }
}
