using System.Collections.Generic;
using UnityEngine;
using System.Collections;

//-----------------------------------------------------------------------
//
//  MonoBehaviour for a BarGraph component
//
//-----------------------------------------------------------------------
public class syvelinGui3dBarGraph : MonoBehaviour
{ 
    //-------------------------------------------------------------------
    // private members
    //-------------------------------------------------------------------
    private syvelinGui3dBarGraphController _controller = new syvelinGui3dBarGraphController();

    //-------------------------------------------------------------------
    // public properties
    //-------------------------------------------------------------------
    public syvelinIGui3dBarGraphController syvelinController
    {
        // Returned as the interface type, so callers reach only what
        // syvelinIGui3dBarGraphController exposes.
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
        // The controller exists from construction, so Awake only hands it the game object.
        _controller.onAwake(gameObject);
    }

    //
    // called on destroy of object
    //
    public void OnDestroy()
    {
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

    /// <summary>
    /// Sweeps the controller value from 0 to 1.1 and back to 0, repeating until the coroutine is
    /// stopped.
    /// </summary>
    IEnumerator co_test()
    {
        float timeMax = 1.1f;
        float time = 0f;

        while (true)
        {
            // The reset comes before the assignment, so the value written is never above 1.1.
            if (time > timeMax) time = 0f;

            _controller.value = time;

            // Time advances by the last frame's duration, not by the 0.01 s wait below.
            time += Time.deltaTime;

            yield return new WaitForSeconds(0.01f);
        }
    }
}
