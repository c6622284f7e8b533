/*
 * MonoBehaviour shell that owns a week-timer calendar row controller, exposes it through
 * syvelinController, and passes Unity's Awake and OnDestroy on to the controller's onAwake and
 * onDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveRowWeekTimerCalendarPro : MonoBehaviour                
{
    private syvelinGui3dEveRowWeekTimerCalendarProController _controller = new syvelinGui3dEveRowWeekTimerCalendarProController();

    public syvelinIGui3dEveRowWeekTimerCalendarProController syvelinController    
    {
        get
        {
            return _controller;
        }
    }

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
