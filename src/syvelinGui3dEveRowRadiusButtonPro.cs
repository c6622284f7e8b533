/*
 * MonoBehaviour shell that owns a radio-button row controller, exposes it through
 * syvelinController, and passes Unity's Awake and OnDestroy on to the controller's onAwake and
 * onDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveRowRadiusButtonPro : MonoBehaviour                
{
    private syvelinGui3dEveRowRadiusButtonProController _controller = new syvelinGui3dEveRowRadiusButtonProController();

    public syvelinIGui3dEveRowRadiusButtonProController syvelinController    
    {
        get
        {
            return _controller;
        }
    }

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
