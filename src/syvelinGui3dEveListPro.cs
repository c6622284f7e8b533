using UnityEngine;

public class syvelinGui3dEveListPro : MonoBehaviour
{
    private syvelinGui3dEveListProController _controller = new syvelinGui3dEveListProController();

    public syvelinIGui3dEveListProController syvelinController     { get { return(_controller); } }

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
