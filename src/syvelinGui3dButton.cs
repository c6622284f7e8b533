/*
 * Unity component that owns a button controller, gives it the GameObject in Awake and releases it
 * in OnDestroy. The down, up, lost and clicked handlers each stop any coroutine that is running,
 * then start one timed by syvelinGui3dSystem.fadeTime, so only one of co_select, co_unselect or
 * co_clicked runs at a time. Exponential easing helpers map a 0..1 progress to a value between
 * start and end.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

//-----------------------------------------------------------------------
//
//  MonoBehaviour for a Button component
//
//-----------------------------------------------------------------------
public class syvelinGui3dButton : MonoBehaviour
{ 
    //-------------------------------------------------------------------
    // private members
    //-------------------------------------------------------------------
    private syvelinGui3dButtonController _controller = new syvelinGui3dButtonController();

    //-------------------------------------------------------------------
    // public properties
    //-------------------------------------------------------------------
    public syvelinIGui3dButtonController syvelinController
    {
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
    /// Stopping all coroutines first means a press that comes right after a release does not run
    /// the select and unselect timers together.
    /// </summary>
    void syvelin_on_down(syvelinIGui3dButtonController oBtn)
    {
        StopAllCoroutines();
        StartCoroutine("co_select");
    }

    void syvelin_on_up(syvelinIGui3dButtonController oBtn)
    {
        StopAllCoroutines();
        StartCoroutine("co_unselect");
    }

    /// <summary>
    /// Losing the pointer is treated like a release and starts the same unselect timer.
    /// </summary>
    void syvelin_on_lost(syvelinIGui3dButtonController oBtn)
    {
        StopAllCoroutines();
        StartCoroutine("co_unselect");
    }

    void syvelin_on_clicked(syvelinIGui3dButtonController oBtn)
    {
        StopAllCoroutines();
        StartCoroutine("co_clicked");
    }

    /// <summary>
    /// Adds each frame's time until it passes fadeTime. The &lt;= test runs one more frame than the
    /// unselect and clicked loops when time lands exactly on fadeTime.
    /// </summary>
    IEnumerator co_select()
    {
        float time = 0f;

        while (time <= syvelinGui3dSystem.fadeTime)
        {
            time += Time.deltaTime;

            yield return null;
        }

        yield return null;
    }

    IEnumerator co_unselect()
    {
        float time = 0f;

        while (time < syvelinGui3dSystem.fadeTime)
        {
            time += Time.deltaTime;

            yield return null;
        }
        yield return null;
    }

    IEnumerator co_clicked()
    {
        float time = 0f;
        while (time < syvelinGui3dSystem.fadeTime)
        {
            time += Time.deltaTime;
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Progress 0..1 is doubled, so the first half eases in and the second half eases out. With
    /// start 0, end 1 and value 0.25 the result is 0.5 × 2^-5 = 0.015625; with value 0.75 it is 0.5
    /// × (2 − 2^-5) = 0.984375. end is first replaced by end minus start, and the result is then
    /// held between start and that end.
    /// </summary>
    float easeInOutExpo(float start, float end, float value)
    {
        value /= .5f;
        end -= start;
        if (value < 1) return end * 0.5f * Mathf.Pow(2, 10 * (value - 1)) + start;
        value--;
        float r = end * 0.5f * (-Mathf.Pow(2, -10 * value) + 2) + start;
        if (r > end) r = end;
        if (r < start) r = start;
        return r;
    }

    /// <summary>
    /// With start 0 and end 1, value 0 gives 0 and value 1 gives 1 − 2^-10, about 0.999.
    /// </summary>
    float easeOutExpo(float start, float end, float value)
    {
        end -= start;
        float r = end * (-Mathf.Pow(2, -10 * value) + 1) + start;
        if (r > end) r = end;
        if (r < start) r = start;
        return r;
    }

    /// <summary>
    /// With start 0 and end 1, value 0 gives 2^-10, about 0.001, and value 1 gives 1.
    /// </summary>
    float easeInExpo(float start, float end, float value)
    {
        end -= start;
        float r = end * Mathf.Pow(2, 10 * (value - 1)) + start;
        if (r > end) r = end;
        if (r < start) r = start;
        return r;
    }
}
