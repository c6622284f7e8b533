/*
 * A Unity component that hands Awake and OnDestroy to a numeric pad controller and exposes that
 * controller through its interface.
 */
using UnityEngine;

public class syvelinGui3dEveNumericPadPro : MonoBehaviour{
    private syvelinGui3dEveNumericPadProController _controller = new syvelinGui3dEveNumericPadProController();

        
    public syvelinIGui3dEveNumericPadProController syvelinController { get { return _controller; } }

    void Awake() {
        useGUILayout = false;
        _controller.onAwake(this);
    }
    
    void OnDestroy() {
        _controller.onDestroy();
    }
}
