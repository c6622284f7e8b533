/*
 * Gathers pointer input once per frame into static fields that other classes read through static
 * getters, so every reader sees what the latest Update stored. On touch devices it copies the
 * first touch's phase, tap count, time, position and movement, and up to ten finger ids. Otherwise
 * it builds the same values from the left mouse button, the pointer position and the scroll wheel,
 * counting a held button as one touch. Awake must run before touchIDs or lastTouchIDs are read,
 * since both arrays are null until then, and touchCount reads -1 before it.
 */
using UnityEngine;

using syvelin.Unity;

public class syvelinHIDManager : MonoBehaviour {
  private static int[] _lastFingersID = null;
  private static int[] _fingersID = null;
  
  /// <summary>
  /// Caps how many finger ids are kept; Awake sizes both id arrays to this value.
  /// </summary>
  private static int _touchCountMax = 10;
  private static int _touchCount = -1;
  
  private static TouchPhase _phase = TouchPhase.Canceled;
  
  private static Vector2 _lastPosition = Vector2.zero;
  private static Vector2 _position = Vector2.zero;
  private static Vector2 _deltaPosition = Vector2.zero;
  private static Vector2 _speed = Vector2.zero;
  
  private static bool _noInputFromLastUpdate = true;
  
  private static float _deltaTime = 0;
  
  private static float _prevZoom = 0;
  private static float _deltaZoom = 0;
  private static float _offsetZoom = 0;
  
  private static int _tapCount = 0;
  
  private static float _clickTime = 0;
  private static float _clickTimeDown = 0;
  private static float _clickTimeUp = 0;
  
  /// <summary>
  /// Grows by each click's held time, then by every frame's time while it is non-zero. Once it
  /// reaches the 0.5 second threshold, the next Update zeroes it and sets the tap count to 1.
  /// </summary>
  private static float _multipleClicksTime = 0;
  private static float _multipleClicksThresholdTime = 0.5f;
  
  public static bool multiTouchEnabled {
    get {
      return Input.multiTouchEnabled;
    }
  }
  
  public static int touchCount {
    get {
      return _touchCount;
    }
  }
  
  public static int[] touchIDs {
    get {
      return _fingersID;
    }
  }
  
  public static int[] lastTouchIDs {
    get {
      return _lastFingersID;
    }
  }
  
  public static int tapCount {
    get {
      return _tapCount;
    }
  }
  
  public static Vector2 position {
    get {
      return _position;
    }
  }
  public static Vector2 deltaPosition {
    get {
      return _deltaPosition;
    }
  }
  
  public static float deltaTime {
    get {
      return _deltaTime;
    }
  }
  
  public static float deltaZoom {
    get {
      return _deltaZoom;
    }
  }
  
  public static Vector2 speed {
    get {
      return _speed;
    }
  }
  
  public static TouchPhase phase {
    get {
      return _phase;
    }
  }
  
  void Awake () {
    _touchCount = 0;
    _phase = TouchPhase.Stationary;
    
    _fingersID = new int[_touchCountMax];
    _lastFingersID = new int[_touchCountMax];
    
    for(int i=0; i<_touchCountMax; i++) {
      _fingersID[i] = _lastFingersID[i] = 0;
    }
  }
  
  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
    _deltaTime = Time.deltaTime;
    
    if (syvelinSystem.isTouch) {
      _touchCount = Input.touchCount;
      
      if (_touchCount > 0) {
        // Clamping keeps the id loop inside the ten-slot arrays when more fingers are down.
        if (_touchCount > _touchCountMax) {
          _touchCount = _touchCountMax;
        }
        
        for (int i=0; i<_touchCount; i++) {
          _fingersID[i] = Input.touches [ i ].fingerId;
        }
        
        // Only the first touch feeds phase, position and speed; the other fingers contribute only
        // their ids.
        Touch touch = Input.touches [ 0 ];
        
        _phase = touch.phase;
        _tapCount = touch.tapCount;
        // Replaces the frame time with this touch's own time since its last change, so speed is
        // per touch. For example, a delta of (30,0) over 0.02 s gives a speed of (1500,0).
        _deltaTime = touch.deltaTime;
        _position = touch.position;
        _deltaPosition = touch.deltaPosition;
        _speed = (_deltaTime != 0) ? _deltaPosition / _deltaTime : Vector2.zero;
      }
      else {
        // On the first frame with no fingers, lastTouchIDs holds the ids of the last touched
        // frame. On later empty frames it is overwritten with the zeros copied from the cleared
        // array.
        for (int i=0; i<_touchCountMax; i++) {
          _lastFingersID[i] = _fingersID[i];
          _fingersID[i] = 0;
        }
      }
    }
    else {
      _lastPosition = _position;
    
      // The scroll axis is scaled by syvelinSystem.width; deltaZoom is only written on this
      // non-touch path.
      _deltaZoom = Input.GetAxis("Mouse ScrollWheel") * syvelinSystem.width;
      
      if (_multipleClicksTime >= _multipleClicksThresholdTime) {
        _multipleClicksTime = 0;
        _tapCount = 1;
      }
      
      if (Input.GetMouseButtonDown (0)) {
        _clickTimeDown = Time.time;
      }
      
      // Began is only set when no touch is counted yet; the matching release sets Ended and the
      // count back to 0.
      if (Input.GetMouseButtonDown (0) && _touchCount == 0) {
        _touchCount = 1;
        _phase = TouchPhase.Began;
      }
      else if (Input.GetMouseButtonUp (0)) {
        _clickTimeUp = Time.time;
        _clickTime = _clickTimeUp - _clickTimeDown;
        _multipleClicksTime += _clickTime;
        
        _tapCount ++;
        
        _touchCount = 0;
        _phase = TouchPhase.Ended;
      }
      else {
        // The timer advances between clicks only after a release has started it.
        if (_multipleClicksTime != 0) {
          _multipleClicksTime += Time.deltaTime;
        }
        
        // Compares against the previous frame's position before the assignment below overwrites
        // it, so plain pointer motion reports Moved even with no button held.
        if (_position.x != Input.mousePosition.x ||
          _position.y != Input.mousePosition.y
        ) {
          _phase = TouchPhase.Moved;
        }
        else {
          _phase = TouchPhase.Stationary;
        }
      }
      
      _position = Input.mousePosition;
      
      // Uses the position saved at the top of this branch. For example, 10 px of motion in a 0.016
      // s frame gives a speed of 625 px/s.
      _deltaPosition = _position - _lastPosition;
      _speed = (_deltaTime != 0) ? _deltaPosition / _deltaTime : Vector2.zero;
    }
  }
}
