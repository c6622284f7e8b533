/*
 * Hosts a login row controller on a Unity object. The controller is built with the component and
 * is reached through an interface property. Awake and OnDestroy pass the lifetime on.
 */
using UnityEngine;

public class syvelinGui3dEveLoginRowPro : MonoBehaviour {

    #region Private Fields

    private syvelinGui3dEveLoginRowProController _controller = new syvelinGui3dEveLoginRowProController();

    #endregion

    #region Properties

    public syvelinIGui3dEveLoginRowProController syvelinController {
        get { return _controller; }
    }

    #endregion

    #region MonoBehaviour Functions 

    private void Awake() {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy() {
        _controller.onDestroy();
    }

    #endregion

}
