/*
 * Unity component that owns a check-in controller, exposes it through syvelinController and
 * forwards Awake and OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dEveCheckInPro : MonoBehaviour
{
    syvelinGui3dEveCheckInProController _controller = new syvelinGui3dEveCheckInProController();

    #region Properties
    public syvelinIGui3dEveCheckInProController syvelinController
    {
        get { return _controller; }
    }
    #endregion

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake( this );
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
