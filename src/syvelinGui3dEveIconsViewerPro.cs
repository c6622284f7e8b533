using UnityEngine;

public class syvelinGui3dEveIconsViewerPro : MonoBehaviour
{
    private syvelinGui3dEveIconsViewerProController _controller = new syvelinGui3dEveIconsViewerProController();

    public syvelinIGui3dEveIconsViewerProController syvelinController { get { return(_controller); } }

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
