/*
 * A Unity component that owns a days controller, wakes it in Awake with GUI layout turned off, and
 * tears it down in OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveDaysPro: MonoBehaviour
{
    private syvelinGui3dEveDaysProController _controller = new syvelinGui3dEveDaysProController();

    public syvelinIGui3dEveDaysProController syvelinController     { get { return(_controller); } }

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
