/*
 * MonoBehaviour host that owns a controller, forwards Unity's Awake and OnDestroy to it, and
 * exposes it through the controller interface.
 */
using UnityEngine;

public class syvelinGui3dEveDynamicPro : MonoBehaviour
{
	private syvelinGui3dEveDynamicProController _controller = new syvelinGui3dEveDynamicProController();
       
    public syvelinIGui3dEveDynamicProController syvelinController
    {
        get
        {   
            return _controller;
        }
    }

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
