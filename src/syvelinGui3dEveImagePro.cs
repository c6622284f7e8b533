using UnityEngine;

public class syvelinGui3dEveImagePro : MonoBehaviour
{
    private syvelinGui3dEveImageProController _controller = new syvelinGui3dEveImageProController();

    public syvelinIGui3dEveImageProController syvelinController     { get { return(_controller); } }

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
