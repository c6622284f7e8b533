/*
 * Unity component that creates a buttons-box controller, passes it the GameObject in Awake and
 * calls its onDestroy on destruction; the property exposes the concrete controller type.
 */
using UnityEngine;

public class syvelinGui3dButtonsBox : MonoBehaviour
{
    private syvelinGui3dButtonsBoxController _controller = new syvelinGui3dButtonsBoxController();

    public syvelinGui3dButtonsBoxController syvelinController
    {
        get { return _controller; }
    }

    void Awake()
    {
        //
        // Avoids new Unity3D critical bug
        // 
        useGUILayout = false;
        _controller.onAwake(gameObject);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
    }
}
