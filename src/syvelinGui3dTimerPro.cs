/*
 * Wraps a timer controller in a MonoBehaviour, exposes it through its interface, and forwards
 * Awake and OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dTimerPro: MonoBehaviour
{
  syvelinGui3dTimerProController _controller = new syvelinGui3dTimerProController();

  public syvelinIGui3dTimerProController syvelinController
  {
    get { return _controller; }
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
