/*
 * Unity component that creates one pop-up-style controller, turns off GUILayout in Awake, forwards
 * Awake and OnDestroy to that controller, and exposes it through its interface.
 */
using UnityEngine;

public class syvelinGui3dEveRGBPro : MonoBehaviour
{
    private syvelinGui3dEveRGBProController _controller = new syvelinGui3dEveRGBProController();

    public syvelinIGui3dEveRGBProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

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

    #endregion

}
