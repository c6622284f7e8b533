/*
 * Unity component that owns a button matrix controller, exposes it through its interface and
 * forwards Awake and OnDestroy to it, turning off GUILayout first.
 */
using UnityEngine;
using syvelin.Unity.Gui;
using Assets.ms;


public class syvelinGui3dEveButtonMatrixPro : MonoBehaviour
{
    syvelinGui3dEveButtonMatrixProController _controller = new syvelinGui3dEveButtonMatrixProController();
    public syvelinIGui3dEveButtonMatrixProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    void Awake()
    {
        // not use this method will speed up 6 times
        useGUILayout = false;

        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

}
