/*
 * Unity component that creates a timer controller, forwards Awake and OnDestroy to it, and exposes
 * it through its interface.
 */
using UnityEngine;

public class syvelinGui3dEveTimerPro : MonoBehaviour
{
    private syvelinGui3dEveTimerProController _controller = new syvelinGui3dEveTimerProController();
    public syvelinIGui3dEveTimerProController syvelinController { get { return _controller; } }

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
