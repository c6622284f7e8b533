using UnityEngine;
using System.Collections;

public class syvelinGui3dEveIconPro : MonoBehaviour
{
    private syvelinGui3dEveIconProController _controller = new syvelinGui3dEveIconProController();

    public syvelinIGui3dEveIconProController syvelinController { get { return(_controller); } }

    void Awake()
    {
        useGUILayout = false;

        _controller.onAwake(this);
    }

    void OnEnable()
    {
        if (_controller.isScenario && _controller.GetValue())
        {
            StopAllCoroutines();
            StartCoroutine("co_Blink");
        }
        else
            StopAllCoroutines();
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    IEnumerator co_Blink()
    {
        Color32 cl = (Color32)_controller.scenario.item.mesh.color;

        while (true)
        {
            if (_controller.scenario.item.mesh.color.a == 0)
                cl.a = 255;

            _controller.scenario.item.mesh.color = new Color32(cl.r, cl.g, cl.b, cl.a -= 10);
            yield return new WaitForSeconds(0.04f);
        }
    }
}
