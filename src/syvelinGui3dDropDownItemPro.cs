/*
 * Attaches the drop-down item controller to a GameObject, creating it with the component and
 * forwarding Awake and OnDestroy to it.
 */
using UnityEngine;

// UNITS: unity unit
public class syvelinGui3dDropDownItemPro : MonoBehaviour
{
    #region CONTROLLER
    syvelinGui3dDropDownItemProController _controller = new syvelinGui3dDropDownItemProController();
    public syvelinIGui3dDropDownItemProController syvelinController { get { return _controller; } }
    #endregion

    #region MonoBehaviour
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
