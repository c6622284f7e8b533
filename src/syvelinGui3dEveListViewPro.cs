/*
 * Creates a list-view controller, passes itself to it on Awake and forwards OnDestroy; other code
 * reaches the controller through syvelinController.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
///	Class:		syvelinGui3dEveListViewPro
///////////////////////////////////////////////////////////////////////////////
public class syvelinGui3dEveListViewPro : MonoBehaviour
{
    private syvelinGui3dEveListViewProController _controller = new syvelinGui3dEveListViewProController();
 

    #region public

    public syvelinIGui3dEveListViewProController syvelinController
    {
        get { return _controller; }
    }

    #endregion

    #region unity internal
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
