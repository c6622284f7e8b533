/*
 * Unity component that owns one PIN keypad controller. Awake hands the component to the controller
 * so it can build its meshes, and OnDestroy tears it down.
 */
using UnityEngine;

public class syvelinGui3dEvePinButtonMatrixPro : MonoBehaviour
{
    /// <summary>
    /// Created with the component, so syvelinController returns a non-null controller even before
    /// Awake has run.
    /// </summary>
    private syvelinGui3dEvePinButtonMatrixProController _controller = new syvelinGui3dEvePinButtonMatrixProController();

    public syvelinIGui3dEvePinButtonMatrixProController syvelinController { get { return _controller; } }

    #region MonoBehaviour methods
    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    #endregion
}
