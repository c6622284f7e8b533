/*
 * MonoBehaviour shell that owns a list-row controller, exposes it through syvelinController, and
 * forwards Awake and OnDestroy to the controller's onAwake and onDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveRowListPro : MonoBehaviour                
{
    private syvelinGui3dEveRowListProController _controller = new syvelinGui3dEveRowListProController();

    public syvelinIGui3dEveRowListProController syvelinController    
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
