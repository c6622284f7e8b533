/*
 * Unity component that owns a bar-graph row controller and forwards Awake and OnDestroy to it,
 * passing itself on Awake; the controller is created with the component, so it exists before Awake
 * runs.
 */
using UnityEngine;

public class syvelinGui3dEveBarGraphRowPro : MonoBehaviour
{
    #region member functions
    public syvelinIGui3dEveRowBarGraphProController syvelinController
    {
        get { return _controller; }
    }
    #endregion

    #region callback
    void Awake()
    {
        base.useGUILayout = false;
        _controller.onAwake(this);
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion

    #region variables
    private syvelinGui3dEveRowBarGraphProController _controller = new syvelinGui3dEveRowBarGraphProController();
    #endregion
}
