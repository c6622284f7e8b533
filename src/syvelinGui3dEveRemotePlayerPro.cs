/*
 * Unity component relaying its Awake and OnDestroy events to its own controller, which it exposes
 * only through an interface-typed property.
 */
using UnityEngine;

public class syvelinGui3dEveRemotePlayerPro : MonoBehaviour
{
    /// <summary>
    /// Built at construction, so Awake can use it at once.
    /// </summary>
    private syvelinGui3dEveRemotePlayerProController _controller = new syvelinGui3dEveRemotePlayerProController();

    public syvelinGui3dEveRemotePlayerPro()
    {

    }

    void Awake()
    {
        // don't use the built-in Unity GUI system
        useGUILayout = false;
        _controller.onAwake(this);
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }

    public syvelinIGui3dEveRemotePlayerProController syvelinController{get{return _controller;}}
}
