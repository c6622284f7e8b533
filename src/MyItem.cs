/*
 * Unity component that passes its Awake and OnDestroy on to a MyItemController and exposes that
 * controller through its interface.
 */
using UnityEngine;

public class MyItem : MonoBehaviour {
    private MyItemController _controller = new MyItemController();

    public IMyItemController syvelinController {
        get { return _controller; }
    }

    private void Awake() {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy() {
        _controller.onDestroy();
    }
}
