/*
 * Unity component that owns a tab-list controller, calls its onAwake from Awake and onDestroy from
 * OnDestroy, and exposes it through its interface.
 */
using UnityEngine;

public class syvelinGui3dEveTabListPro : MonoBehaviour
{
    private syvelinGui3dEveTabListProController _controller = new syvelinGui3dEveTabListProController();
    public syvelinIGui3dEveTabListProController syvelinController { get { return _controller; } }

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
