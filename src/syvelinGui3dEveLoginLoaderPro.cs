/*
 * Hosts a login loader controller on a Unity object. The controller is built with the component
 * and is reached through an interface property. Awake and OnDestroy pass the object's lifetime on
 * to the controller.
 */
using UnityEngine;

public class syvelinGui3dEveLoginLoaderPro : MonoBehaviour {

    #region Private Fields

    private syvelinGui3dEveLoginLoaderProController _controller = new syvelinGui3dEveLoginLoaderProController();

    #endregion

    #region Properties

    public syvelinIGui3dEveLoginLoaderProController syvelinController {
        get { return _controller; }
    }

    #endregion

    #region MonoBehaviour Functions 

    private void Awake() {
        // Turning off useGUILayout lets Unity skip the OnGUI layout pass for this component.
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy() {
        _controller.onDestroy();
    }

    #endregion

}
