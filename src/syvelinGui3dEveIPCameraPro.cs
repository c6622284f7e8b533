using UnityEngine;

public class syvelinGui3dEveIPCameraPro : MonoBehaviour
{
    private syvelinGui3dEveIPCameraProController _controller = new syvelinGui3dEveIPCameraProController();

    public syvelinIGui3dEveIPCameraProController syvelinController     { get { return(_controller); } }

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
