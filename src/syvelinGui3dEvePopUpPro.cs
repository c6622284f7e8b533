/*
 * Unity component that owns a popup controller, passes its Awake and OnDestroy to it and exposes
 * it through the syvelinController property.
 */
using UnityEngine;

/// <summary>
/// GUI3D (flat) Popup Menu manager.
/// </summary> 
public class syvelinGui3dEvePopUpPro : MonoBehaviour
{
    private syvelinGui3dPopUpProController _controller = new syvelinGui3dPopUpProController();

    public syvelinIGui3dEvePopUpProController syvelinController
    {
        get { return _controller; }
    }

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
