using UnityEngine;

//-----------------------------------------------------------------------
//
//  MonoBehaviour for background component
//
//-----------------------------------------------------------------------
public class syvelinGui3dBackground : MonoBehaviour
{ 
    //-------------------------------------------------------------------
    // private members
    //-------------------------------------------------------------------
    private syvelinGui3dBackgroundController _controller = new syvelinGui3dBackgroundController();

    //-------------------------------------------------------------------
    // public properties
    //-------------------------------------------------------------------
    public syvelinIGui3dBackgroundController syvelinController
    {
        // Returned as the interface type, so callers see only what
        // syvelinIGui3dBackgroundController exposes, not the concrete controller.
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
        // The controller is built with the component, so it already exists here; Awake only hands
        // it the game object, and the setup logic lives in the controller.
        _controller.onAwake(gameObject);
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
