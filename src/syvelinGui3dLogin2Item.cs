/*
 * A MonoBehaviour that hosts a login item controller and forwards Awake and OnDestroy to it. Its
 * two coroutines slide the entry's slide item left to uncover the edit item, and back. The
 * animation runs for the system fade time with an OutExpo-eased factor, then snaps to the exact
 * end position.
 */
using System.Collections;
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dLogin2Item : 
              UnityEngine.MonoBehaviour
  {
  public syvelinIGui3dLogin2ItemController syvelinController { get { return _controller; } }
  
  #region syvelinGui3dItem methods
  void Awake() 
    {
    useGUILayout=false;
    // Runs in Awake, so the controller builds its items before any Start runs.
    _controller.onAwake(this);
    }
  public void OnDestroy()
    {
    _controller.onDestroy();
    }
  void Start() 
    {
    }
  void Update() 
    {
    }
  #endregion
  #region internals
  private syvelinGui3dLogin2ItemController _controller = new syvelinGui3dLogin2ItemController();
  /// <summary>
  /// The start-edit callback fires before sliding. Each frame moves x toward the negative edit-item
  /// width, using the eased elapsed/fadeTime fraction and starting from the current x, so the steps
  /// compound.
  /// </summary>
  private IEnumerator co_open()
    { 
    _controller.onStartEditModeCallback();
    
    var oSlidePosition = _controller.slideItem.item.transform.localPosition;
    var nEnd = -_controller.editItem.item.size.x;;
    var nTime = 0.0f;
    while (nTime<syvelinGui3dSystem.fadeTime) 
      {
      nTime += Time.deltaTime;
      var nDelta = nTime / syvelinGui3dSystem.fadeTime;

      oSlidePosition.x = Mathf.Lerp(oSlidePosition.x, nEnd, syvelinAnimatorEase.OutExpo(0, 1, nDelta));
      _controller.slideItem.item.transform.localPosition = oSlidePosition;
      yield return null;
      }
    // Snaps to the exact end, because the eased lerp may stop short.
    oSlidePosition.x = nEnd;
    _controller.slideItem.item.transform.localPosition = oSlidePosition;
      yield return null;
    }
  /// <summary>
  /// Slides back to x = 0, snaps there, and fires the end-edit callback only after the slide has
  /// finished.
  /// </summary>
  private IEnumerator co_close()
    { 
    var oSlidePosition = _controller.slideItem.item.transform.localPosition;
    var nEnd = 0.0f;
    var nTime = 0.0f;
    while (nTime<syvelinGui3dSystem.fadeTime) 
      {
      nTime += Time.deltaTime;
      var nDelta = nTime / syvelinGui3dSystem.fadeTime;

      oSlidePosition.x = Mathf.Lerp(oSlidePosition.x, nEnd, syvelinAnimatorEase.OutExpo(0, 1, nDelta));
      _controller.slideItem.item.transform.localPosition = oSlidePosition;
      yield return null;
      }
    oSlidePosition.x = 0;
    _controller.slideItem.item.transform.localPosition = oSlidePosition;
    _controller.onEndEditModeCallback();

    yield return null;
    }
  #endregion
  }
