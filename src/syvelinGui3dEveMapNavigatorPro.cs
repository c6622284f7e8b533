/*
 * Hosts a map navigator controller on a Unity object. The controller is built with the component
 * and is reached through an interface property. Awake and OnDestroy pass the lifetime on.
 */
using UnityEngine;

using syvelin.Unity.Gui;

public class syvelinGui3dEveMapNavigatorPro : MonoBehaviour {

    #region Private Fields
    private syvelinGui3dEveMapNavigatorProController _controller = new syvelinGui3dEveMapNavigatorProController();
    #endregion

    #region Properties
    public syvelinIGui3dEveMapNavigatorProController syvelinController {
        get { return _controller; }
    }
    #endregion
#region MonoBehaviour Functions 
    
    private void Awake() {
        // Turning off useGUILayout lets Unity skip the OnGUI layout pass for this component.
        useGUILayout = false;
        _controller.onAwake( this );
    }

    private void OnDestroy() {
        _controller.onDestroy();
    }
    #endregion

}
