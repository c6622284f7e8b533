/*
 * A MonoBehaviour that owns a login controller, hands itself to that controller on Awake, forwards
 * OnDestroy, and exposes the controller as syvelinController.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dLoginPro : MonoBehaviour
{
    private syvelinGui3dLoginProController _controller = new syvelinGui3dLoginProController();
    
    public syvelinIGui3dLoginProController syvelinController {
        get {
            return _controller;
        }
    }
    
    void Awake ()
    {
        useGUILayout = false;
        _controller.onAwake (this);
    }
    
    void OnDestroy ()
    {
        _controller.onDestroy ();
    }
}
