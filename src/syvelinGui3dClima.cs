using UnityEngine;

//-----------------------------------------------------------------------
//
//  MonoBehaviour for clima component
//
//-----------------------------------------------------------------------
public class syvelinGui3dClima : MonoBehaviour
{ 
    //-------------------------------------------------------------------
    // private members
    //-------------------------------------------------------------------
    private syvelinGui3dClimaController _controller = new syvelinGui3dClimaController();

    //-------------------------------------------------------------------
    // public properties
    //-------------------------------------------------------------------
    public syvelinIGui3dClimaController syvelinController
    {
        // Returned as the interface type, so callers reach only what syvelinIGui3dClimaController
        // exposes.
        get { return _controller; }
    }

    //-------------------------------------------------------------------
    // MonoBehaviour methods. Prefer Controller use to implement logic
    //-------------------------------------------------------------------
    void Awake()
    {
        //
        // Avoids new Unity3D critical bug
        // 
        useGUILayout = false;
        // Passes the component itself rather than its game object, so the controller can use
        // MonoBehaviour members.
        _controller.onAwake(this);
    }

    //
    // called on destroy of object
    //
    public void OnDestroy()
    {
        // Releases what onAwake set up in the controller.
        _controller.onDestroy();
    }

    //
    // called once after awake
    //
    void Start()
    {
    }

    //
    // called every time the frame is updated
    //
    void Update()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
