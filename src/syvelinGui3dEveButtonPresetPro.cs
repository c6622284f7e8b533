/*
 * Unity component that owns a preset button controller, exposes it through its interface and
 * forwards Awake and OnDestroy to it, turning off GUILayout first.
 */
using UnityEngine;
using syvelin.Unity.Gui;
using Assets.ms.Extension;


public class syvelinGui3dEveButtonPresetPro : MonoBehaviour
{
    syvelinGui3dEveButtonPresetProController _controller = new syvelinGui3dEveButtonPresetProController();
    public syvelinIGui3dEveButtonPresetProController syvelinController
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
