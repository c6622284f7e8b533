using UnityEngine;

public class syvelinGui3dColorPro : MonoBehaviour
{
    private syvelinGui3dColorProController _controller = new syvelinGui3dColorProController();

    public syvelinIGui3dColorProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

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
