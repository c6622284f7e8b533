/*
 * Turns touch input into mouse-style events (down, up, left and right click, move, drag and
 * scroll) for the GameObject that carries it. The wrapper calls onAwake once, then onUpdate each
 * frame, which reads Input.touchCount and the touch phases and hands off to update_standard or
 * update_trackpad according to eMode. Every event goes through a helper that raycasts from the
 * main camera and calls the matching callback only if the nearest hit is this GameObject. Trackpad
 * mode keeps flags in _trakState across frames to tell a tap from a drag and to pair a two-finger
 * down with its up. In Standard mode a click reported by the base item's selection callbacks also
 * raises the left-click callback.
 */
using System;
using UnityEngine;

/* UNITS: unity unit

    * Mouse Left & Right Button ( Standard )
    * Mouse X,Y Scroll Wheel
    * SingleTouch ( Notebook With Track Pad )
    * MultiTouch ( Notebook With Track Pad )
  
   Source :
    # http://docs.unity3d.com/ScriptReference/Input-mousePosition.html
    # http://docs.unity3d.com/ScriptReference/Event.html  
    # http://docs.unity3d.com/ScriptReference/Input.GetMouseButton.html
    # http://docs.unity3d.com/ScriptReference/Input.GetAxis.html
    # http://docs.unity3d.com/ScriptReference/Touch.html  
*/

public class syvelinGui3dDeviceInputProController : syvelinIGui3dDeviceInputProController, syvelinIGui3dBaseController
{
    #region PUBLIC ENUMS
	/// <summary>
	/// Selects which touch mapping onUpdate applies; Standard is the default.
	/// </summary>
	public enum EMode {
		Standard,
		TrackPad,
	}
    #endregion

	#region IMPLEMENTATION

    // syvelinIGui3dBaseController
    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    /// <summary>
    /// Set in onAwake to the text child's z offset, -0.001.
    /// </summary>
    public float zHeight { get { return _zHeight; } }

    public void Update()
    {

    }

    // mode
    public syvelinGui3dDeviceInputProController.EMode eMode {
        get { return _eMode; }
        set { _eMode = value; }
    }

    public double doubleClickTime {
        get { return _doubleClickTime; }
        set { _doubleClickTime = value; }
    }

    // onMouseUpCallback
    public syvelinGui3dDeviceInputProEvent onMouseUpCallback {
        // Each callback receives this controller, a screen position in pixels and a delta. The
        // delta is the touch delta, the averaged or summed delta for drag and scroll, or zero for
        // a base-item click.
        get { return _onMouseUpCallback; }
        set { _onMouseUpCallback = value; }
    }
    // onMouseDownCallback
    public syvelinGui3dDeviceInputProEvent onMouseDownCallback {
        get { return _onMouseDownCallback; }
        set { _onMouseDownCallback = value; }
    }
    // onMouseLeftClickCallback
    public syvelinGui3dDeviceInputProEvent onMouseLeftClickCallback {
        get { return _onMouseLeftClickCallback; }
        set { _onMouseLeftClickCallback = value; }
    }
    // onMouseRightClickCallback
    public syvelinGui3dDeviceInputProEvent onMouseRightClickCallback {
        get { return _onMouseRightClickCallback; }
        set { _onMouseRightClickCallback = value; }
    }
    // onMouseMoveCallback
    public syvelinGui3dDeviceInputProEvent onMouseMoveCallback {
        get { return _onMouseMoveCallback; }
        set { _onMouseMoveCallback = value; }
    }
    // onMouseDragCallback
    public syvelinGui3dDeviceInputProEvent onMouseDragCallback {
        get { return _onMouseDragCallback; }
        set { _onMouseDragCallback = value; }
    }
    // onMouseScrollCallback
    public syvelinGui3dDeviceInputProEvent onMouseScrollCallback {
        get { return _onMouseScrollCallback; }
        set { _onMouseScrollCallback = value; }
    }
    #endregion

    #region PRIVATE MEMBERS
    private MonoBehaviour _behaviour = null;
    
    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    private float _zHeight = 0;
    /// <summary>
    /// Reused by every hit test to receive the raycast result.
    /// </summary>
    private RaycastHit _hitInfo = new RaycastHit();
    syvelinGui3dDeviceInputProController.EMode _eMode = syvelinGui3dDeviceInputProController.EMode.Standard;

    // standard event
    private DateTime _clickBeginTime = DateTime.Now;
    private double _doubleClickTime = 300;
    private syvelinGui3dDeviceInputProEvent _onMouseUpCallback = null;
    private syvelinGui3dDeviceInputProEvent _onMouseDownCallback = null;
    private syvelinGui3dDeviceInputProEvent _onMouseLeftClickCallback = null;
    private syvelinGui3dDeviceInputProEvent _onMouseRightClickCallback = null;
    private syvelinGui3dDeviceInputProEvent _onMouseMoveCallback = null;
    private syvelinGui3dDeviceInputProEvent _onMouseDragCallback = null;
    private syvelinGui3dDeviceInputProEvent _onMouseScrollCallback = null;

    // single trackpad event
    private int _trakState = 0; // 0x01 click begin | 0x02 dragging | 0x10 standard down 
    #endregion

    #region GENERIC
    /// <summary>
    /// Must run before onUpdate. It creates the base item on this GameObject and the text child,
    /// then hooks the base item's notifications and click callback.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject go = _behaviour.gameObject;
        // BASE
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(go, go.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;
		_baseItem.selectionCallbacks.lostClickIfDragged = true;
		// Base-item clicks reach onClicked, which acts only in Standard mode.
		_baseItem.selectionCallbacks.onClickedCallback += onClicked;

        // LOCAL SPACE
        Vector3 localPosition = new Vector3(0, 0, -0.001f);

        // COMPONENT
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = String.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelinGui3dSystem.skin.textColor;
        _textItem.gameObject.transform.parent = go.transform;
        _textItem.gameObject.transform.localPosition = localPosition;
        // zHeight reports the same -0.001 z offset used for the text child.
        _zHeight = localPosition.z;
    }

    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

	/// <summary>
	/// Called once per frame by the wrapper's Update.
	/// </summary>
	public void onUpdate() {
		switch(_eMode) {
			case syvelinGui3dDeviceInputProController.EMode.Standard:
				update_standard();
				break;
			case syvelinGui3dDeviceInputProController.EMode.TrackPad:
				update_trackpad();
				break;
		}
	}
    #endregion

	#region PRIVATE
	/// <summary>
	/// Trackpad mapping: one finger moves the pointer and taps to click; two fingers press, drag
	/// and double-tap for right click; three fingers scroll.
	/// </summary>
	void update_trackpad() {
		int touchCount = Input.touchCount;

		switch(touchCount) {
			case 0:
				// With no fingers down, every flag is cleared.
				_trakState = 0;
				break;
            case 1: 
                switch(Input.GetTouch(0).phase) {
                    case TouchPhase.Began:
                        _trakState |= 0x01;
                        // Marks the touch start; the elapsed time decides below whether movement
                        // becomes a drag.
                        _clickBeginTime = DateTime.Now;
                        break;
                    case TouchPhase.Ended:
                        _trakState &= ~0x01;
                        // A two-finger press still open when the last finger lifts is closed with
                        // a mouse-up. Otherwise a touch that never got the drag flag counts as a
                        // click, and a dragged touch ends with a mouse-up.
                        if( (_trakState & 0x10) == 0x10 ) {
                            onMouseLeftUp(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition );
                            _trakState &= ~0x10;
                        }
                        else if( (_trakState & 0x02) != 0x2 ) {
                            onMouseLeftClick( Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition ); // imitate single click
                        }
                        else {
                            onMouseLeftUp(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition );  
                        }
                        // The drag flag is cleared after every single-touch end, whichever event
                        // was sent.
                        _trakState &= ~0x02;
                        break;
                    case TouchPhase.Moved:
                        // A touch that moves 400 ms or more after it began is marked as a drag,
                        // and moves before that still send move events. A finger whose last
                        // movement is at 250 ms ends in a click; one still moving at 500 ms ends
                        // in a mouse-up.
                        if( (DateTime.Now - _clickBeginTime).TotalMilliseconds >= 400 ) {
                            _trakState |= 0x02;
                        }
                        onMouseMove( Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition );
                        break;
                }
                break;
            case 2:
                // A finger landing while two are down sends left-down only once per press, guarded
                // by flag 0x10, and always sets the flag.
                if( Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began ) {
                    if( (_trakState & 0x10) != 0x10 ) {
                        onMouseLeftDown( Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition ); // imitate single click
                    }
                    _trakState |= 0x10;
                }
                else if( Input.GetTouch(0).phase == TouchPhase.Ended ) {
                    // Left-up here needs both fingers to end on the same frame. If one lifts
                    // earlier, the single-touch branch later closes the press through flag 0x10.
                    if( Input.GetTouch(1).phase == TouchPhase.Ended ) {
                        onMouseLeftUp( Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition );
                        _trakState &= ~0x10;
                    }
                }

                if( Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved ) // MOVE
                {
                    Vector2 gtp1 = Input.GetTouch(0).deltaPosition;
                    Vector2 gtp2 = Input.GetTouch(1).deltaPosition;
                    // The drag delta is the midpoint of the two fingers' deltas, so (4, 0) and (0,
                    // 2) give (2, 1); the position comes from finger 0.
                    Vector2 v = Vector2.Lerp(gtp1, gtp2, 0.5f);

                    onMouseDrag( Input.GetTouch(0).position, v );
                }
                // RIGHT BUTTON EMULATOR
                if( Input.GetTouch(0).tapCount >= 2 || Input.GetTouch(1).tapCount >= 2 ) {
                    if( Input.GetTouch(0).tapCount >= 2 ) {
                        onMouseRightClick( Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition ); // imitate double click
                    }
                    else if( Input.GetTouch(1).tapCount >= 2 ) {
                        onMouseRightClick( Input.GetTouch(1).position, Input.GetTouch(1).deltaPosition ); // imitate double click
                    }
                }
                break;
            case 3:
                // Scroll needs all three fingers moving on the same frame. The delta is their sum,
                // not their average, so (1, 2) on each finger gives (3, 6).
                if( Input.GetTouch(0).phase == TouchPhase.Moved ) 
                {
                    if( Input.GetTouch(1).phase == TouchPhase.Moved ) {                        
                        if( Input.GetTouch(2).phase == TouchPhase.Moved ) {
                            Vector2 v = Input.GetTouch(0).deltaPosition + Input.GetTouch(1).deltaPosition + Input.GetTouch(2).deltaPosition; ;
                            onMouseScroll( Input.GetTouch(0).position, v );
                        }
                    }
                }
                break;

            // Four or more touches are ignored and leave the flags as they are.
            default:
                break;
        }
	}

	/// <summary>
	/// Standard mapping keeps no flags. Every two-finger frame with a Began sends left-down, and
	/// every such frame with an Ended and no Began sends left-up.
	/// </summary>
	void update_standard() {

        int touchCount = Input.touchCount;
		switch(touchCount) {
			case 0:                
				break;
            case 1: 
                switch(Input.GetTouch(0).phase) {
                    case TouchPhase.Began:
                        // Records the start time, which only the trackpad path reads.
                        _clickBeginTime = DateTime.Now;
                        break;
                    // A lone finger lifting sends nothing in this mode.
                    case TouchPhase.Ended:
                        break;
                    case TouchPhase.Moved:
                        onMouseMove( Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition );
                        break;
                }
                break;
            case 2:
                if( Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began ) {
                    onMouseLeftDown( Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition ); // imitate single click
                }
                else if( Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended ) {
                    // Reached only when neither finger began on this frame.
                    onMouseLeftUp( Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition ); 
                }

                if( Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved ) // MOVE
                {
                    Vector2 gtp1 = Input.GetTouch(0).deltaPosition;
                    Vector2 gtp2 = Input.GetTouch(1).deltaPosition;
                    // Same midpoint drag delta as in trackpad mode.
                    Vector2 v = Vector2.Lerp(gtp1, gtp2, 0.5f);

                    onMouseDrag( Input.GetTouch(0).position, v );
                }
                break;
            case 3:

                // # SCROLL
                if( Input.GetTouch(0).phase == TouchPhase.Moved ) 
                {
                    if( Input.GetTouch(1).phase == TouchPhase.Moved ) {                        
                        if( Input.GetTouch(2).phase == TouchPhase.Moved ) {
                            // Same summed three-finger scroll delta as in trackpad mode.
                            Vector2 v = Input.GetTouch(0).deltaPosition + Input.GetTouch(1).deltaPosition + Input.GetTouch(2).deltaPosition; ;
                            onMouseScroll( Input.GetTouch(0).position, v );
                        }
                    }
                }
                break;

            default:
                break;
        }        
	}

	#region OBSERVER
    /// <summary>
    /// In Standard mode, relays the base item's click as a left click with zero position and delta;
    /// the selection data is not read. In trackpad mode clicks come from update_trackpad instead.
    /// </summary>
    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
		switch(_eMode) {
			case syvelinGui3dDeviceInputProController.EMode.Standard:
				syvelin.Console.WriteLine("[DeviceInput][onMouseLeftClick]");

                if (_onMouseLeftClickCallback != null) {
                    _onMouseLeftClickCallback(this, Vector2.zero, Vector2.zero);
                }
				break;
		}
    }
	
	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Only the text child follows the base object's layer.
		_textItem.gameObject.layer = oObj.layer;
	}
	
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	void onTransparencyChanged(float transparency)
	{
		_textItem.transparency = transparency; 
	}
	#endregion

	#region EVENTS
	/// <summary>
	/// Each event helper below follows this pattern: hit test first, then log and call the callback
	/// if one is set; a miss sends nothing.
	/// </summary>
	void onMouseLeftUp(Vector2 position, Vector2 deltaPosition ) {
		bool isHit = hit(position);
		if(isHit) {
			syvelin.Console.WriteLine("[DeviceInput][onMouseLeftUp]");
			
			if (_onMouseUpCallback != null) {
				_onMouseUpCallback(this, position, deltaPosition);
			}
		}
	}

	void onMouseLeftDown(Vector2 position, Vector2 deltaPosition ) {
		bool isHit = hit(position);
		if(isHit) {
			syvelin.Console.WriteLine("[DeviceInput][onMouseLeftDown]");
			
			if (_onMouseDownCallback != null) {
				_onMouseDownCallback(this,  position, deltaPosition);
			}
		}
	}

	void onMouseLeftClick(Vector2 position, Vector2 deltaPosition ) {
		bool isHit = hit(position);
		if(isHit) {
			syvelin.Console.WriteLine("[DeviceInput][onMouseLeftClick]");
			
			if (_onMouseLeftClickCallback != null) {
				_onMouseLeftClickCallback(this, position, deltaPosition);
			}
		}
	}

	void onMouseRightClick(Vector2 position, Vector2 deltaPosition ) {
		bool isHit = hit(position);
		if(isHit) {
			syvelin.Console.WriteLine("[DeviceInput][onMouseRightClick]");
			
			if (_onMouseRightClickCallback != null) {
				_onMouseRightClickCallback(this,  position, deltaPosition);
			}
		}
	}

	void onMouseMove(Vector2 position, Vector2 deltaPosition ) {
		bool isHit = hit(position);
		if(isHit) {
			syvelin.Console.WriteLine("[DeviceInput][onMouseMove]");
			
			if (_onMouseMoveCallback != null) {
				_onMouseMoveCallback(this,  position, deltaPosition);
			}
		}
	}

	void onMouseDrag(Vector2 position, Vector2 deltaPosition ) {
		bool isHit = hit(position);
		if(isHit) {
			syvelin.Console.WriteLine("[DeviceInput][onMouseDrag]");
			
			if (_onMouseDragCallback != null) {
				_onMouseDragCallback(this,  position, deltaPosition);
			}
		}
	}

	void onMouseScroll(Vector2 position, Vector2 deltaPosition ) {
		bool isHit = hit(position);
		if(isHit) {
			syvelin.Console.WriteLine("[DeviceInput][onMouseScroll]");
			
			if (_onMouseScrollCallback != null) {
				_onMouseScrollCallback(this,  position, deltaPosition);
			}
		}
	}
	#endregion

	/// <summary>
	/// Casts an unbounded ray from the main camera through the pixel position, against only the
	/// layers that camera renders. It returns true only when the nearest hit is this GameObject, so
	/// any collider in front blocks the event.
	/// </summary>
	bool hit(Vector2 pixelPosition)
	{		
		Camera oCam = syvelin.Unity.Gui.System.mainCamera.camera;
        bool bResult = Physics.Raycast(oCam.ScreenPointToRay(pixelPosition), out _hitInfo, Mathf.Infinity, oCam.cullingMask);
		if(bResult) {
			// RaycastHit.transform is the hit rigidbody's transform when there is one, else the
			// collider's.
			return _hitInfo.transform.gameObject == _behaviour.gameObject;
		}
		// bResult is false here: nothing was hit.
		return bResult;
	}

	/// <summary>
	/// Fits the text to the base size; runs on screen and size changes.
	/// </summary>
	void update_presentation() // updatePresentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
	}
	#endregion
}
