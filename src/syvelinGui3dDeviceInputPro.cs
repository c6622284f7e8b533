/*
 * Attaches the device-input controller to a GameObject and forwards Awake, OnDestroy and every
 * frame's Update to it, so touches are polled each frame.
 */
using UnityEngine;

public class syvelinGui3dDeviceInputPro : MonoBehaviour
{
    #region CONTROLLER
    syvelinGui3dDeviceInputProController _controller = new syvelinGui3dDeviceInputProController();
    public syvelinIGui3dDeviceInputProController syvelinController { get { return _controller; } }
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
    
    void Update() {
        _controller.onUpdate();
    }
    #endregion
}
