/*
 * Unity component that gives the Camera on its GameObject to a camera-blur controller in Awake and
 * lets the controller clean up in OnDestroy. Callers reach the controller through the
 * interface-typed syvelinController.
 */
using UnityEngine;

//-----------------------------------------------------------------------
//
//  MonoBehaviour for CameraBlur component
//
//-----------------------------------------------------------------------
public class syvelinGui3dCameraBlur : MonoBehaviour
{ 
    //-------------------------------------------------------------------
    // private members
    //-------------------------------------------------------------------
    private syvelinGui3dCameraBlurController _controller = new syvelinGui3dCameraBlurController();

    //-------------------------------------------------------------------
    // public properties
    //-------------------------------------------------------------------
    public syvelinIGui3dCameraBlurController syvelinController
    {
        get { return _controller; }
    }

    //-------------------------------------------------------------------
    // MonoBehaviour methods. Prefer Controller use to implement logic
    //-------------------------------------------------------------------
    void Awake()
    {
        // GetComponent returns null when the object has no Camera, and the controller then
        // receives null.
        _controller.onAwake( GetComponent<Camera>() );
    }

    //
    // called on destroy of object
    //
    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
