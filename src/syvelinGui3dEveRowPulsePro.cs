/*
 * Unity component that creates its row-pulse controller when constructed, starts it with itself in
 * Awake and shuts it down in OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveRowPulsePro : MonoBehaviour
{
    private syvelinGui3dEveRowPulseProController _controller = new syvelinGui3dEveRowPulseProController();

    public syvelinIGui3dEveRowPulseProController syvelinController { get { return _controller; } }
    #region MonoBehaviour methods
    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion
}
