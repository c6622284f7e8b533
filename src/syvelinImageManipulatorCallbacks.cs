/*
 * Turns pointer input from syvelinHIDManager into move and scale gestures for one Transform and
 * reports the proposed results through callbacks instead of applying them. Init supplies the
 * object, and Parse is fed selection data each frame. Parse picks a one-pointer move, a two-finger
 * pinch, or on desktop a right-button drag that scales, and begins a gesture only once
 * syvelinPixelTolerance reports the pointer has left its tolerance. Start callbacks receive the
 * transform's current values, move and transform callbacks receive proposals, and the stop
 * callback repeats the last proposal on each Parse call with zero touches after a gesture has
 * begun.
 */
using UnityEngine;

using syvelin.Unity;

public class syvelinImageManipulatorCallbacks {
  public delegate void syvelinImageManipulatorOnStartCallback (syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position);
  public delegate void syvelinImageManipulatorOnMoveCallback (syvelinImageManipulatorCallbacks sender, Vector3 position);
  public delegate void syvelinImageManipulatorOnTransformCallback (syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position);
  public delegate void syvelinImageManipulatorOnStopCallback (syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position);
  
  private syvelinImageManipulatorOnMoveCallback _onMoveCallback;
  private syvelinImageManipulatorOnTransformCallback _onTransformCallback;
  private syvelinImageManipulatorOnStopCallback _onStopCallback;
  private syvelinImageManipulatorOnStartCallback _onStartMoveCallback;
  private syvelinImageManipulatorOnStartCallback _onStartTransformCallback;
  
  public syvelinImageManipulatorOnMoveCallback onMoveCallback
  {
    get { return _onMoveCallback; }
    set { _onMoveCallback = value; }
  }
  
  public syvelinImageManipulatorOnTransformCallback onTransformCallback
  {
    get { return _onTransformCallback; }
    set { _onTransformCallback = value; }
  }
  
  public syvelinImageManipulatorOnStopCallback onStopCallback
  {
    get { return _onStopCallback; }
    set { _onStopCallback = value; }
  }
  
  public syvelinImageManipulatorOnStartCallback onStartMoveCallback
  {
    get { return _onStartMoveCallback; }
    set { _onStartMoveCallback = value; }
  }
  
  public syvelinImageManipulatorOnStartCallback onStartTransformCallback
  {
    get { return _onStartTransformCallback; }
    set { _onStartTransformCallback = value; }
  }
  
  
  private Transform m_transform;
  private Camera m_oCamera;
  
  /// <summary>
  /// Compared with the current count to detect a new gesture. Reset sets it to 0, so the next one-
  /// or two-pointer frame reinitialises the tolerance trackers.
  /// </summary>
  private int m_lastTouchCount = 0;
  
  /// <summary>
  /// The first tracker follows the single pointer or the pinch midpoint. The second follows the
  /// vector between two fingers, so a pinch whose midpoint stays still can still start a gesture.
  /// </summary>
  private syvelinPixelTolerance m_pixelTolerance0 = new syvelinPixelTolerance();
  private syvelinPixelTolerance m_pixelTolerance1 = new syvelinPixelTolerance();
  
  private bool m_bUpdated;
  private Vector3 m_lastScale;
  private Quaternion m_lastRotation;
  private Vector3 m_lastPosition;
  
  private Vector3 _maxSize = new Vector3(2, 2, 2);
  private Vector3 _minSize = new Vector3(1, 1, 1);
  
  public Vector3 maxSize
  {
        get { return _maxSize; }
        set { _maxSize = value; }
  }
  
  public Vector3 minSize
  {
        get { return _minSize; }
        set { _minSize = value; }
  }
  
  /// <summary>
  /// Stays true until the first frame past tolerance fires a begin callback. Once false, it also
  /// lets the stop callback fire.
  /// </summary>
  private bool m_bFirstUpdate = true;
  
  private Vector3 m_position = Vector3.zero;
  private Vector3 m_scale = Vector3.zero;
  private Quaternion m_rot = Quaternion.identity;
  
  private Vector3 m_v0 = Vector3.zero;
  private Vector3 m_v1 = Vector3.zero;
  
  private Vector3 m_vDelta = Vector3.zero;
  private Vector3 m_vAverage = Vector3.zero;
  
  public syvelinPixelTolerance pixelTolerance
  {
    get {
      return m_pixelTolerance0;
    }
  }
  
  /// <summary>
  /// True while either tracker reports that the pointer has left its tolerance.
  /// </summary>
  public bool isWorking
  {
    get {
      return (m_pixelTolerance0.toleranceExit != 0 || m_pixelTolerance1.toleranceExit != 0);
    }
  }
  
  public void Init (GameObject oObj) {
    m_transform = oObj.transform;
  }
  
  public void Reset () {
    m_lastTouchCount = 0;
  }
  
  public void Parse (syvelinSelectionManager.SelectionData oData) {
    if (oData.eState == syvelinSelectionManager.EState.LostFocus) {
      return;
    }
    
    // Both branches send the stop callback. This runs on every call with no touches until a new
    // gesture sets the flag back, and it runs before the camera below is refreshed.
    if (syvelinHIDManager.touchCount == 0 && !m_bFirstUpdate) {
      if (syvelinSystem.isTouch) {
        on_update_end_transform_by_mouse();
      }
      else {
        on_update_end_transform_by_mouse();
      }
    }
    
    // Stored before the gesture handlers use it for ScreenToWorldPoint on the near clip plane.
    m_oCamera = oData.camera;
    
    if (syvelinSystem.isTouch) {
      switch (syvelinHIDManager.touchCount) {
      case 1:
        // Entering a one-touch frame from any other count starts a new gesture, with both trackers
        // reset at the current position.
        if (m_lastTouchCount != 1) {
          m_bFirstUpdate = true;
          m_pixelTolerance0.Init(syvelinHIDManager.position);
          m_pixelTolerance1.Init(syvelinHIDManager.position);
        }
        
        m_pixelTolerance0.Update(syvelinHIDManager.position);
        
        // On the first frame past tolerance only the begin callback fires; move updates follow on
        // later frames.
        if (m_pixelTolerance0.toleranceExit != 0) {
          if (m_bFirstUpdate) {
            m_bFirstUpdate = false;
            on_begin_move();
          }
          else {
            on_update_move();
          }
        }
        break;
        
      case 2:
        // pos0 is the midpoint and pos1 the vector from finger 0 to finger 1. For example, fingers
        // at (100,100) and (300,100) give pos0 (200,100) and pos1 (200,0).
        Vector2 pos0 = Vector2.Lerp(Input.touches[0].position, Input.touches[1].position, 0.5f);
        Vector2 pos1 = Input.touches[1].position - Input.touches[0].position;
        if (m_lastTouchCount != 2) {
          m_bFirstUpdate = true;
          m_pixelTolerance0.Init(pos0);
          // Copies the range so that configuring pixelTolerance also governs the finger-separation
          // tracker.
          m_pixelTolerance1.pixelToleranceRange = m_pixelTolerance0.pixelToleranceRange;
          m_pixelTolerance1.Init(pos1);
        }
        
        m_pixelTolerance0.Update(pos0);
        m_pixelTolerance1.Update(pos1);
        
        if (m_pixelTolerance0.toleranceExit != 0 || m_pixelTolerance1.toleranceExit != 0) {
          if (m_bFirstUpdate) {
            m_bFirstUpdate = false;
            on_begin_trasform();
          }
          else {
            on_update_transform();
          }
        }
        break;
      }
      
      m_lastTouchCount = syvelinHIDManager.touchCount;
    }
    else {
      int nTouchCount = syvelinHIDManager.touchCount;
      
      // A held right button adds one to the count. Left plus right gives 2 (scale), and right
      // alone gives 1 (move).
      if (Input.GetMouseButton(1)) {
        nTouchCount ++;
      }
      
      switch (nTouchCount) {
      case 1:
        if (m_lastTouchCount != 1) {
          m_bFirstUpdate = true;
          m_pixelTolerance0.Init(syvelinHIDManager.position);
          m_pixelTolerance1.Init(syvelinHIDManager.position);
        }
        
        m_pixelTolerance0.Update(syvelinHIDManager.position);
        
        if (m_pixelTolerance0.toleranceExit != 0) {
          if (m_bFirstUpdate) {
            m_bFirstUpdate = false;
            on_begin_move();
          }
          else {
            on_update_move();
          }
        }
        break;
        
      case 2:
        if (m_lastTouchCount != 2) {
          m_bFirstUpdate = true;
          // Both trackers start at the pointer, but only the first is updated in this mouse scale
          // mode.
          m_pixelTolerance0.Init(syvelinHIDManager.position);
          m_pixelTolerance1.Init(syvelinHIDManager.position);
        }
        
        m_pixelTolerance0.Update(syvelinHIDManager.position);
        
        if (m_pixelTolerance0.toleranceExit != 0) {
          if (m_bFirstUpdate) {
            m_bFirstUpdate = false;
            on_begin_trasform_by_mouse();
          }
          else {
            on_update_transform_by_mouse();
          }
        }
        break;
      }
      
      m_lastTouchCount = nTouchCount;
    }
  }
  
  private void on_begin_move () {
    m_scale = m_transform.localScale;
    m_rot = m_transform.rotation;
    m_position = m_transform.position;
    
    // m_v0 is the offset from the object to the pointer's world point, so the object keeps its
    // grab offset while dragged.
    m_v0 = m_oCamera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane)) - m_position;
    
    if (_onStartMoveCallback != null) {
      _onStartMoveCallback (this, m_scale, m_rot, m_position);
    }
  }
  
  private void on_update_move () {
    m_bUpdated = true;
    m_lastScale = m_transform.localScale;
    m_lastRotation = m_transform.rotation;
    
    // For example, an object at (0,0,5) grabbed at world point (1,0,0.3) gives m_v0 = (1,0,-4.7).
    // A pointer at (2,0,0.3) then proposes (1,0,5).
    m_lastPosition = m_oCamera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane)) - m_v0;
    
    if (_onMoveCallback != null) {
      _onMoveCallback (this, m_lastPosition);
    }
  }
  
  private void on_begin_trasform () {
    m_scale = m_transform.localScale;
    m_rot = m_transform.rotation;
    m_position = m_transform.position;
    
    // Records both fingers' world points on the near plane, then their separation and midpoint, as
    // the reference for the pinch.
    m_v0 = m_oCamera.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, m_oCamera.nearClipPlane));
    m_v1 = m_oCamera.ScreenToWorldPoint(new Vector3(Input.touches[1].position.x, Input.touches[1].position.y, m_oCamera.nearClipPlane));
    m_vDelta = m_v1 - m_v0;
    m_vAverage = Vector3.Lerp(m_v0, m_v1, 0.5f);
    
    if (_onStartTransformCallback != null) {
      _onStartTransformCallback (this, m_scale, m_rot, m_position);
    }
  }
  
  private void on_update_transform () {
    m_bUpdated = true;
    
    Vector3 v0 = m_oCamera.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, m_oCamera.nearClipPlane));
    Vector3 v1 = m_oCamera.ScreenToWorldPoint(new Vector3(Input.touches[1].position.x, Input.touches[1].position.y, m_oCamera.nearClipPlane));
    Vector3 vDelta = v1 - v0;
    
    Vector3 vAverage = Vector3.Lerp(v0, v1, 0.5f);
    
    // The ratio of current to starting finger separation. For example, 2 units growing to 3 gives
    // 1.5.
    float scale = vDelta.magnitude / m_vDelta.magnitude;
    
    Vector3 lastScale = m_scale * scale;
    m_lastScale = lastScale;
    m_lastRotation = m_rot;
    
    // Scales the object's offset from the starting midpoint and re-anchors it at the current
    // midpoint. For example, position (0,0,5) and start midpoint (1,0,0.3) give an offset of
    // (-1,0,4.7). At scale 2 with the same midpoint, this proposes (-1,0,9.7). Rotation is passed
    // through unchanged.
    Vector3 revPosition = m_position - m_vAverage;
    Vector3 lastPosition = vAverage + revPosition * scale;
    m_lastPosition = lastPosition;
    
    if (_onTransformCallback != null) {
      _onTransformCallback (this, lastScale, m_lastRotation, lastPosition);
    }
  }
  
  private void on_begin_trasform_by_mouse () {
    m_scale = m_transform.localScale;
    m_rot = m_transform.rotation;
    m_position = m_transform.position;
    
    Vector3 worldPos = new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane);
    m_v0 = m_oCamera.ScreenToWorldPoint(worldPos);
    // Here m_vDelta is the pointer-to-object offset, not a finger separation; the mouse scale
    // update pushes the position along it.
    m_vDelta = m_position - m_v0;
    
    if (_onStartTransformCallback != null) {
      _onStartTransformCallback (this, m_scale, m_rot, m_position);
    }
  }
  
  private void on_update_transform_by_mouse () {
    m_bUpdated = true;
    
    Vector3 worldPos = new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane);
    Vector3 currWorldPos = m_oCamera.ScreenToWorldPoint(worldPos);
    Vector3 deltaWorldPos = currWorldPos - m_v0;
    
    // Only vertical drag counts, and downward is positive. For example, dragging down 0.5 world
    // units makes the proposed scale 1.5 times the start and moves the position by half of
    // m_vDelta.
    float scale = -Vector3.Dot(Vector3.up, deltaWorldPos);
    
    m_lastScale = m_scale + m_scale * scale;
    
    m_lastRotation = m_rot;
    
    m_lastPosition = m_position + m_vDelta * scale;
    
    if (_onTransformCallback != null) {
      _onTransformCallback (this, m_lastScale, m_lastRotation, m_lastPosition);
    }
  }

  /// <summary>
  /// Sends the last proposed values. If no update ran in this gesture, these are the previous
  /// gesture's values, or zero scale and position at first.
  /// </summary>
  private void on_update_end_transform_by_mouse () {
    if (_onStopCallback != null) {
      _onStopCallback (this, m_lastScale, m_lastRotation, m_lastPosition);
    }
  }
}
