/*
 * Unity component that owns a chart-info controller, exposes it through syvelinController and
 * forwards its Awake and OnDestroy calls to that controller.
 */
using UnityEngine;

public class syvelinGui3dEveChartInfoPro : MonoBehaviour
{
    syvelinGui3dEveChartInfoProController _controller = new syvelinGui3dEveChartInfoProController();

    #region Properties
    public syvelinIGui3dEveChartInfoProController syvelinController
    {
        get { return _controller; }
    }
    #endregion

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake( this );
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
