/*
 * A component that owns one event summary controller, created together with the component. It
 * forwards Awake and OnDestroy to the controller's onAwake and onDestroy, so the controller builds
 * and tears down its children under this object. GUI layout is turned off, and the controller is
 * exposed through its interface.
 */
using UnityEngine;

using syvelin;

//--------------------------------------------------------------------------------------------------
public class syvelinGui3dEventSummaryPro : MonoBehaviour
{
    //----------------------------------------------------------------------------------------------
    public syvelinIGui3dEventSummaryProController syvelinController
    {
        get { return _controller; }
    }

    //----------------------------------------------------------------------------------------------
    // behaviour events
    void Awake()
    {
        useGUILayout = false;

        _controller.onAwake( this );
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    //**********************************************************************************************
    // Private attributes
    private syvelinGui3dEventSummaryProController _controller = new syvelinGui3dEventSummaryProController();
}
