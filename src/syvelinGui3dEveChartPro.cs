/*
 * Creates a controller, hands this component to it on Awake after turning off Unity's GUI layout
 * pass, and tells it to clean up on OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveChartPro : MonoBehaviour
{
    private syvelinGui3dEveChartProController _controller = new syvelinGui3dEveChartProController();

    public syvelinIGui3dEveChartProController syvelinController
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
