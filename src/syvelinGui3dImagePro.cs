/*
 * A component that owns one image controller, created together with the component. It forwards
 * Awake and OnDestroy to the controller's onAwake and onDestroy and exposes the controller through
 * the syvelinIGui3dImageProController interface. useGUILayout is turned off in Awake before the
 * controller is set up.
 */
using UnityEngine;

using syvelin;
using syvelin.Unity.Gui;

//--------------------------------------------------------------------------------------------------
public class syvelinGui3dImagePro : MonoBehaviour
{
    //**********************************************************************************************
    // Public functions
    public syvelinIGui3dImageProController syvelinController
    {
        get { return _controller; }
    }

    //**********************************************************************************************
    // Functions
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
    // Attributes
    private syvelinGui3dImageProController _controller = new syvelinGui3dImageProController();
}
