using UnityEngine;

public class syvelinGui3dEveLabelPro : MonoBehaviour
{
    private syvelinGui3dEveLabelProController _controller = new syvelinGui3dEveLabelProController();

    public syvelinIGui3dEveLabelProController syvelinController { get { return(_controller); } }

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
