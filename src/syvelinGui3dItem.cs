/*
 * Wraps a GameObject and its BoxCollider into a 3D GUI item with a mesh, a selectable component,
 * selection callbacks and optional drag and gesture handling. Init must run first: it wires the
 * collider, creates the mesh and selectable, and subscribes to system screen changes, which Term
 * undoes while also clearing every public callback. Show fades the item in or out through a
 * transparency animation clip, where 0 means fully shown and 1 fully hidden. The translate, scale
 * and rotate methods likewise add animation clip components on demand and drop their reference
 * when a clip ends. The setters for layer, size, transparency, interactivity and activity raise
 * their callback only on an actual change.
 */
using syvelin.Unity;
using syvelin.Unity.Gui;
using UnityEngine;
using System;

/// <summary>
/// The collider is the source of size and bounds; the mesh is kept at the collider's size by
/// _update_collider_size.
/// </summary>
public class    syvelinGui3dItem : syvelinIGui3dItem 
{
    public enum             EVisualStyle
    {
        IconStyle,
        RowStyle,
        SummaryStyle,   
    }

     GameObject                         _obj;
     BoxCollider                        _c_collider;
     MeshCollider                       _c_mesh_collider;
     syvelinIGui3dBaseController            _base_controller;
     syvelinSelectable                      _c_selectable;
     Transform                          _transform;
     syvelinAnimator                        _animator;
     syvelinSelectionCallbacks              _selecion_callbacks;
     syvelinDraggableCallbacks              _draggable_callbacks;
     syvelinGestureCallbacks                _gesture_callbacks;
     syvelinGui3dMesh                       _gui3dMesh;
    
    /// <summary>
    /// Each clip is added as a component the first time it is needed and is reset to null in its
    /// end callback or by StopAllAnimations, so null means no clip is being tracked.
    /// </summary>
    syvelinIAnimationClip                       _animationClipShow;
    syvelinIAnimationClip                       _animationClipScale;
    syvelinIAnimationClip                       _animationClipPosition;
    syvelinIAnimationClip                       _animationClipRotation;
     
     EVisualStyle                           _eVisualStyle = EVisualStyle.RowStyle;
     syvelinOnLayerChangedCallback              _onLayerChangedCallback;
     syvelinOnSizeChangedCallback               _onSizeChangedCallback;
     syvelinOnObjectCallback                    _onWillbeDeactivatedCallback;
     syvelinOnObjectCallback                    _onActiveCallback;
     syvelinOnTransparencyCallback              _onTransparencyCallback;
     syvelinOnScreenChangedCallback             _onScreenChangedCallback;
     syvelinOnGestureCallback                   _onGestureCallback;
     syvelinOnShowCallback                      _onShowStartCallback;
     syvelinOnShowCallback                      _onShowEndCallback;
     syvelinOnInteractiveCallback               _onInteractiveCallback;

     float                                  _zheight;
     bool                                   _bReadOnly   = false;    
     /// <summary>
     /// Stored as locks, the inverse of the axes passed to SetDragAxes, so they can be copied into
     /// draggable callbacks that are created later.
     /// </summary>
     bool                                   _lockX       = false;
     bool                                   _lockY       = false;
     bool                                   _lockZ       = false;
    
    #region Callbacks Interface
    public syvelinOnLayerChangedCallback        onLayerChangedCallback
    {
        get { return _onLayerChangedCallback; }
        set { _onLayerChangedCallback = value; }
    }
    public syvelinOnSizeChangedCallback         onSizeChangedCallback
    {
        get { return _onSizeChangedCallback; }
        set { _onSizeChangedCallback = value; }
    }
    public syvelinOnObjectCallback              onWillbeDeactivatedCallback
    {
        get { return _onWillbeDeactivatedCallback; }
        set { _onWillbeDeactivatedCallback = value; }
    }
    public syvelinOnObjectCallback              onActiveCallback
    {
        get { return _onActiveCallback; }
        set { _onActiveCallback = value; }
    }
    public syvelinOnTransparencyCallback        onTransparencyCallback
    {
        get { return _onTransparencyCallback; }
        set { _onTransparencyCallback = value; }
    }
    public syvelinOnScreenChangedCallback       onScreenChangedCallback
    {
        get { return _onScreenChangedCallback; }
        set { _onScreenChangedCallback = value; }
    }
    public syvelinOnGestureCallback             onGestureCallback
    {
        get { return _onGestureCallback; }
        set { _onGestureCallback = value; }
    }
    public syvelinOnShowCallback                onShowStartCallback
    {
        get { return _onShowStartCallback; }
        set { _onShowStartCallback = value; }
    }
    public syvelinOnShowCallback                onShowEndCallback
    {
        get { return _onShowEndCallback; }
        set { _onShowEndCallback = value; }
    }
    public syvelinOnInteractiveCallback         onInteractiveCallback
    {
        get { return _onInteractiveCallback; }
        set { _onInteractiveCallback = value; }
    }
    #endregion

    #region Attributes
    public EVisualStyle eVisualStyle
    {
        get { 
            return _eVisualStyle; 
        }
        set {
            _eVisualStyle = value;
        }
    }
    #endregion
    #region Methods    
    /// <summary>
    /// Destroys each tracked clip and clears its reference, so the next animation request adds a
    /// fresh component.
    /// </summary>
    public void StopAllAnimations ()
    {
        if (_animationClipShow != null)
        {
            _animationClipShow.Destroy();
            _animationClipShow = null;
        }

        if (_animationClipScale != null)
        {
            _animationClipScale.Destroy();
            _animationClipScale = null;
        }

        if (_animationClipPosition != null)
        {
            _animationClipPosition.Destroy();
            _animationClipPosition = null;
        }

        if (_animationClipRotation != null)
        {
            _animationClipRotation.Destroy();
            _animationClipRotation = null;
        }
    }

    #region Show Logic   
    /// <summary>
    /// Transparency runs opposite to visibility here: showing animates from 1 to 0 and hiding from
    /// 0 to 1. An animated request that is already satisfied, such as showing an active item or
    /// hiding an inactive one, cancels any running fade, sets the final transparency and returns
    /// without firing the show callbacks. Otherwise the object is activated, which the show case
    /// needs before it can fade in, and the clip's callbacks report the direction.
    /// </summary>
    public void     Show (bool bShow = true, bool bAnimated = true, float delay = 0.0f, bool bDisableOnEnd = true)
    {
        if (bAnimated)
        {
            if (isActive == true)
            {
                if (bShow == true)
                {                
                    if (_animationClipShow != null)
                    {
                        _animationClipShow.Destroy();
                        _animationClipShow = null;
                    }
                    this.transparency   = 0.0f;
                    return;
                } 
            }
            else if (bShow == false)
            {
                if (_animationClipShow != null)
                {
                    _animationClipShow.Destroy();
                    _animationClipShow = null;
                }
                this.transparency   = 1.0f;
                return;
            }
            
            // Enable the object
            isActive            = true;

            // Create animation logic ( if do not exists initially )
            if (_animationClipShow == null)
            {                
                // Added lazily as a component on the item's object; its duration is the skin's
                // show fade time, read once at creation.
                _animationClipShow      = _obj.AddComponent <syvelinAnimationClipTransparency> ( ).syvelinAnimationClip;

                _animationClipShow.userData = this;
                _animationClipShow.duration = syvelinGui3dSystem.skin.showFadeTime;
            }

            
            if (bShow == true)
            {
                // Stopping first lets a running fade in either direction be reversed by
                // reconfiguring the same clip.
                _animationClipShow.Stop ();
                _animationClipShow.start    = 1.0f;
                _animationClipShow.end      = 0.0f;
                _animationClipShow.onStartCallback = delegate(syvelinIAnimationClip sender, float easeDelta) {
                    if (_onShowStartCallback != null)
                    {
                        _onShowStartCallback (true);
                    }
                };

                _animationClipShow.onEndCallback   = delegate(syvelinIAnimationClip sender, float easeDelta) {
                    if (_onShowEndCallback != null)
                    {
                        _onShowEndCallback (true);
                    }
                    // Clearing the reference makes the next animated Show add a fresh clip
                    // component.
                    _animationClipShow = null;
                };

                _animationClipShow.Start (delay);
            }
            else 
            {
                _animationClipShow.Stop ();
                _animationClipShow.start    = 0.0f;
                _animationClipShow.end      = 1.0f;
                _animationClipShow.onStartCallback = delegate(syvelinIAnimationClip sender, float easeDelta) {
                    if (_onShowStartCallback != null)
                    {
                        _onShowStartCallback (false);
                    }
                };

                _animationClipShow.onEndCallback   = delegate(syvelinIAnimationClip sender, float easeDelta) {
                    if (_onShowEndCallback != null)
                    {
                        _onShowEndCallback (false);
                    }                    
                    // bDisableOnEnd is captured from this call, so the fade-out deactivates the
                    // object only if this call asked for it.
                    if (bDisableOnEnd == true)
                    {
                        isActive            = false;
                    }
                    _animationClipShow = null;
                };
                _animationClipShow.Start   (delay);
            }
        }
        else 
        {
            // Without animation, any fade is stopped and its component destroyed. Then both the
            // start and end callbacks fire at once with bShow, before the active state changes.
            if (_animationClipShow != null)
            {
                _animationClipShow.Stop ();
                UnityEngine.Object.Destroy (_obj.GetComponent <syvelinAnimationClipTransparency> ());
                _animationClipShow = null;
            }
            if (_onShowStartCallback != null)
            {
                _onShowStartCallback (bShow);
            }
            if (_onShowEndCallback != null)
            {
                _onShowEndCallback (bShow);
            }        
            isActive        = bShow;
            // Only showing resets transparency; hiding deactivates the object and leaves its
            // transparency as it was.
            if (bShow == true)
            {
                this.transparency   = 0.0f;
            }
        }
        
    }
    public void     TransformInTime (Vector3 scale, Quaternion rotation, Vector3 position, float seconds = 1f)
    {

    }
    /// <summary>
    /// A positive duration animates from the current world position. Zero or a negative value stops
    /// any running position clip and moves the item at once.
    /// </summary>
    public void     TranslateInTime (Vector3 position, float seconds = 1f)
    {
        if (seconds > 0f)
        {
            if (_animationClipPosition == null)
            {
                _animationClipPosition          = _obj.AddComponent <syvelinAnimationClipPosition> ( ).syvelinAnimationClip;

                _animationClipPosition.userData = this;                
            }
            _animationClipPosition.Stop         ( );
            _animationClipPosition.duration     = seconds;
            _animationClipPosition.start        = _transform.position;
            _animationClipPosition.end          = position;
            
            // Clearing the reference lets the next call add a new position clip.
            _animationClipPosition.onEndCallback = delegate(syvelinIAnimationClip sender, float easeDelta) {
                _animationClipPosition = null;
            };
        
            _animationClipPosition.Start        ( 0.0f );
        }
        else
        {
            if (_animationClipPosition != null)
            {
                _animationClipPosition.Stop         ( );
            }
            _transform.position     = position;
        }

    }
    /// <summary>
    /// Same scheme as TranslateInTime, applied to the local scale instead of the world position.
    /// </summary>
    public void     ScaleInTime (Vector3 scale, float seconds = 1f)
    {
        if (seconds > 0f)
        {
            if (_animationClipScale == null)
            {
                _animationClipScale          = _obj.AddComponent <syvelinAnimationClipScale> ( ).syvelinAnimationClip;

                _animationClipScale.userData = this;                
            }
            _animationClipScale.Stop        ( );            
            _animationClipScale.duration    = seconds;
            _animationClipScale.start       = _transform.localScale;
            _animationClipScale.end         = scale;

            _animationClipScale.onEndCallback = delegate(syvelinIAnimationClip sender, float easeDelta) {
                _animationClipScale = null;
            };
            
            _animationClipScale.Start       ( 0.0f );
        }
        else
        {
            if (_animationClipScale != null)
            {
                _animationClipScale.Stop        ( );
            }
            _transform.localScale = scale;
        }
    }
    /// <summary>
    /// Same scheme as TranslateInTime, applied to the world rotation.
    /// </summary>
    public void     RotateInTime(Quaternion rotation, float seconds = 1f)
    {
        if (seconds > 0f)
        {
            if (_animationClipRotation == null)
            {
                _animationClipRotation          = _obj.AddComponent <syvelinAnimationClipRotation> ( ).syvelinAnimationClip;

                _animationClipRotation.userData = this;                
            }
            _animationClipRotation.Stop     ( );            
            _animationClipRotation.duration = seconds;
            _animationClipRotation.start    = _transform.rotation;
            _animationClipRotation.end      = rotation;

            _animationClipRotation.onEndCallback = delegate(syvelinIAnimationClip sender, float easeDelta) {
                _animationClipRotation = null;
            };
            
            _animationClipRotation.Start    ( 0.0f );
        }
        else
        {
            if (_animationClipRotation != null)
            {
                _animationClipRotation.Stop     ( );   
            }
            _transform.rotation = rotation;
        }
    }
    #endregion  
    #endregion
    #region Interfaces
    #region syvelinIGui3dItem Interface
    public GameObject       gameObject
    {
        get { 
            return _obj; 
        }
    }
    public string           name
    {
        get { 
            return _obj.name; 
        }
        set 
        {
            _obj.name = value;
        }
    }
    public Transform        transform
    {
        get { 
            return _transform; 
        }
    }
    /// <summary>
    /// Added on first access, with its position animator bound to this item's transform and a
    /// one-second duration.
    /// </summary>
    public syvelinAnimator      animator
    {
        get { 
            if (_animator == null)
            {
                _animator                   = _obj.AddComponent <syvelinAnimator> ();
                syvelinIAnimatorPosition oAPos  = _animator.syvelinIAnimatorPosition;
                oAPos.transform             = _transform;
                oAPos.duration              = 1f;
            }
            return _animator; 
        }
    }
    public syvelinIGui3dMesh    mesh
    {
        get { 
            return _gui3dMesh; 
        }
    }
    public syvelinIGui3dBaseController  controller
    {
        get { 
            return _base_controller; 
        }
    }
    public syvelinSelectable    selectable
    {
        get {
            return _c_selectable;
        }
    }
    public syvelinSelectionCallbacks    selectionCallbacks
    {
        get { 
            return _selecion_callbacks;
        }
    }
    public int              layer
    {
        get {
            return _obj.layer;
        }
        // Raises the layer callback with the previous layer, and only when the layer actually
        // changes.
        set {
            int iPrevLayer      = _obj.layer;
            if (iPrevLayer != value)
            {
                _obj.layer      = value;
                if (_onLayerChangedCallback != null)
                {
                    _onLayerChangedCallback (_obj, iPrevLayer);
                }
            }
        }
    }
    /// <summary>
    /// Transparency is stored on the mesh; the callback fires only when the new value differs from
    /// the stored one.
    /// </summary>
    public float            transparency
    {
        get {
            return mesh.transparency;
        }
        set {
            if (value != mesh.transparency)
            {
                mesh.transparency      = value;
                if (_onTransparencyCallback != null)
                {
                    _onTransparencyCallback (value);
                }
            }
        }
    }

    /// <summary>
    /// Size is the collider's size. Setting a different size resizes the collider and the mesh
    /// together and then reports both the new and the previous size.
    /// </summary>
    public Vector3          size
    {
        get {
            return _c_collider.size;
        }
        set {
            Vector3 ePrevSize = _c_collider.size;
            if (ePrevSize != value)
            {
                _update_collider_size (value);
                if (_onSizeChangedCallback != null)
                {
                    _onSizeChangedCallback (this, value, ePrevSize);
                }
            }
        }
    }    
    public float            zHeight
    {
        get {
            return _zheight;
        }
    }
    /// <summary>
    /// Unity reports empty bounds for a disabled collider, so the collider is enabled just long
    /// enough to read them and then disabled again.
    /// </summary>
    public Bounds           bounds
    {
        get {
            if (!_c_collider.enabled)
            {
                _c_collider.enabled = true;
                Bounds oB           = _c_collider.bounds;
                _c_collider.enabled = false;
                return oB;
            }
            return _c_collider.bounds;
        }
    }
    public bool             readOnly
    {
        get { 
            return _bReadOnly; 
        }
        set {
            _bReadOnly  = value;
        }
    }
    /// <summary>
    /// Interactive means both the selectable and the collider are enabled. The setter forces both
    /// to the same value and calls back if either one was different.
    /// </summary>
    public bool             isInteractive
    {
        get {
            return _c_selectable.enabled && _c_collider.enabled;
        }
        set {
            if (_c_selectable.enabled != value || _c_collider.enabled != value)
            {
                _c_selectable.enabled = _c_collider.enabled = value;
                if (_onInteractiveCallback != null)
                {
                    _onInteractiveCallback (value);
                }                
            }
        }
    }
    /// <summary>
    /// On activation the callback runs after SetActive; on deactivation it runs before SetActive.
    /// This way listeners see the object active in both cases.
    /// </summary>
    public bool             isActive
    {
        get {
            return _obj.activeSelf;
        }
        set {
            if (_obj.activeSelf != value)
            {
                if (value == true)
                {
                    _obj.SetActive (value);
                    if (_onActiveCallback != null)
                    {
                        _onActiveCallback (this);
                    }
                }
                else
                {
                    if (_onWillbeDeactivatedCallback != null)
                    {
                        _onWillbeDeactivatedCallback (this);
                    }
                    _obj.SetActive (value);
                }
            }
        }
    }
    public bool             isActiveInHierarchy
    {
        get
        {
            return _obj.activeInHierarchy;
        }
    }
    #region Draggable
    /// <summary>
    /// The arguments name the axes that may move, and they are stored inverted as locks. For
    /// example, SetDragAxes(true, false, true) locks only Y. The locks are also pushed into
    /// draggable callbacks that already exist.
    /// </summary>
    public void         SetDragAxes (bool x, bool y, bool z)
    {
        _lockX  = !x;
        _lockY  = !y;
        _lockZ  = !z;

        if (_draggable_callbacks != null)
        {
            _draggable_callbacks.lockX  = _lockX;
            _draggable_callbacks.lockY  = _lockY;
            _draggable_callbacks.lockZ  = _lockZ;
        }
    }
    /// <summary>
    /// Enabling creates draggable callbacks seeded with the current locks and subscribes the drag
    /// handlers to the selection callbacks; disabling drops them and unsubscribes. Repeating the
    /// current value does nothing, so the handlers are never subscribed twice.
    /// </summary>
    public bool         isDraggable
    {
        get {
            return _draggable_callbacks != null;
        }
        set {
            if (value == true)
            {
                if (_draggable_callbacks == null)
                {
                    _draggable_callbacks    = new syvelinDraggableCallbacks ();

                    _draggable_callbacks.lockX  = _lockX;
                    _draggable_callbacks.lockY  = _lockY;
                    _draggable_callbacks.lockZ  = _lockZ;

                    _selecion_callbacks.onDragStartCallback += _on_drag_start;
                    _selecion_callbacks.onDragCallback      += _on_drag;
                    _selecion_callbacks.onDragEndCallback   += _on_drag_end;
                }
            }
            else if (_draggable_callbacks != null)
            {
                _draggable_callbacks    = null;
                _selecion_callbacks.onDragStartCallback -= _on_drag_start;
                _selecion_callbacks.onDragCallback      -= _on_drag;
                _selecion_callbacks.onDragEndCallback   -= _on_drag_end;
            }
        }
    }
    /// <summary>
    /// Null while the item is not draggable.
    /// </summary>
    public syvelinIDraggableCallbacksInfo   dragInfo
    {
        get {
            return _draggable_callbacks;
        }
    }
    #endregion

    #region Gestureable
    public void                         InvalidateGesture ()
    {
        if (_gesture_callbacks != null)
        {
            _gesture_callbacks.Invalidate ();
        }
    }
    /// <summary>
    /// Same pattern as isDraggable: gesture callbacks exist only while the item is gesturable. They
    /// are fed by down, up and move events and forward each recognized gesture through _on_gesture.
    /// </summary>
    public bool             isGesturable
    {
        get {
            return _gesture_callbacks != null;
        }
        set {
            if (value == true)
            {
                if (_gesture_callbacks == null)
                {
                    _gesture_callbacks  = new syvelinGestureCallbacks ();
                    
                    _gesture_callbacks.onGestureCallback    += _on_gesture;

                    _selecion_callbacks.onDownCallback      += _on_gesture_down;
                    _selecion_callbacks.onUpCallback        += _on_gesture_up;
                    _selecion_callbacks.onMoveCallback      += _on_gesture_move;                    
                }
            }
            else if (_gesture_callbacks != null)
            {
                _gesture_callbacks                          = null;

                _selecion_callbacks.onDownCallback      -= _on_gesture_down;
                _selecion_callbacks.onUpCallback        -= _on_gesture_up;  
                _selecion_callbacks.onMoveCallback      -= _on_gesture_move;  
            }
        }
    }
    #endregion

    /// <summary>
    /// An inactive item is activated for the duration of the call so that its bounds are read from
    /// a live object, and it is deactivated again afterwards.
    /// </summary>
    public void     AlignToScreen (syvelinAlignUtility.EMode    eMode = syvelinAlignUtility.EMode.Center)
    {
        bool                    bChangeScene   = !isActive;
        if (bChangeScene)
        {
            isActive            = true;
        }
        
        Vector3 newPos          = syvelinAlignUtility.ObjectBoundsToScreen (eMode, syvelin.Unity.Gui.System.mainCamera.camera, _transform.position, bounds);

        _transform.position     = newPos;

        if (bChangeScene)
        {
            isActive            = false;
        }        
    }
    /// <summary>
    /// Clamps the item using the collider's world bounds and the camera's world view, with the box
    /// extending right and down from the transform. For x, left overflow is checked before right
    /// overflow, so an item wider than the view ends up right-aligned. For y, top is checked before
    /// bottom, so an item taller than the view ends up bottom-aligned. Example: a view y range of
    /// -5 to 5, a height of 2 and a bottom at -6 give position.y = -3.
    /// </summary>
    public void     MoveInsideScreen ()
    {
        Bounds      bounds              = _c_collider.bounds;
        Vector3     position            = _transform.position;

        Vector3     vMax                = bounds.max;
        Vector3     vMin                = bounds.min;
        Vector3     world_view_max      = syvelin.Unity.Gui.System.mainCamera.worldViewMax;
        Vector3     world_view_min      = syvelin.Unity.Gui.System.mainCamera.worldViewMin;

        if (vMin.x < world_view_min.x)
        {
            position.x                  = world_view_min.x;
        }
        if (vMax.x > world_view_max.x)
        {
            position.x                  = world_view_max.x - bounds.size.x;    
        }
        if (vMax.y > world_view_max.y)
        {
            position.y                  = world_view_max.y;
        }
        if (vMin.y < world_view_min.y)
        {
            position.y                  = world_view_min.y + bounds.size.y;    
        }

        _transform.position = position;
    }
    #endregion
    #endregion

    #region Private

    /// <summary>
    /// Must run before any other member. It stores the object and transform, makes the collider a
    /// trigger, creates the mesh at the collider's size, and adds the selectable with parent
    /// notification, routing its selections into the selection callbacks. _update_collider_size
    /// then sets the collider's offset center and updates the mesh, and the item stays subscribed
    /// to system screen changes until Term.
    /// </summary>
    public  void             Init (GameObject oObj, BoxCollider oCollider, syvelinIGui3dBaseController oController, int stencil = 0)
    {
        _obj                    = oObj;
        _transform              = oObj.transform;

        _base_controller        = oController;
        
        _c_collider             = oCollider;
        _c_collider.isTrigger   = true;

        _gui3dMesh              = new syvelinGui3dMesh (stencil);
        _gui3dMesh.Init (_obj);
        _gui3dMesh.size         = _c_collider.size;

        _c_selectable           = _obj.AddComponent <syvelinSelectable> ();
        _c_selectable.parentNotify  = true;
        _c_selectable.onSelectionCallBack   += _on_selection;

        _selecion_callbacks     = new syvelinSelectionCallbacks (oObj, false);        

        _update_collider_size (_c_collider.size);

        syvelin.Unity.syvelinSystem.onScreenChangedCallback += _on_screen_changed;
    }
    /// <summary>
    /// Undoes Init's system subscription, clears every public callback and terms the mesh.
    /// </summary>
    public void             Term ()
    {
        syvelin.Unity.syvelinSystem.onScreenChangedCallback -= _on_screen_changed;

        onActiveCallback                            = null;
        onGestureCallback                           = null;
        onInteractiveCallback                       = null;
        onLayerChangedCallback                      = null;
        onScreenChangedCallback                     = null;
        onShowEndCallback                           = null;
        onShowStartCallback                         = null;
        onSizeChangedCallback                       = null;
        onTransparencyCallback                      = null;
        onWillbeDeactivatedCallback                 = null;
        _gui3dMesh.Term                             ();
    }

     /// <summary>
     /// Forwards every selection event to the selection callbacks, whose drag, down, up and move
     /// events the handlers below subscribe to.
     /// </summary>
     void    _on_selection (syvelinSelectionManager.SelectionData oData)
     {
        _selecion_callbacks.Parse (oData, null);
     }     
     void    _on_drag_start (syvelinSelectionManager.SelectionData  oData)
     {
        if (_draggable_callbacks != null)
        {
            _draggable_callbacks.ParseBegin (oData, _transform);
        }
     }
     void    _on_drag (syvelinSelectionManager.SelectionData  oData)
     {
        if (_draggable_callbacks != null)
        {
            _draggable_callbacks.ParseDrag (oData, _transform);
            // The item follows the drag by taking the position computed by ParseDrag.
            _transform.position             = _draggable_callbacks.position;
        }
     }
     void    _on_drag_end (syvelinSelectionManager.SelectionData  oData)
     {
        if (_draggable_callbacks != null)
        {
            _draggable_callbacks.ParseEnd (oData, _transform);
        }
     }
     void    _on_gesture_down (syvelinSelectionManager.SelectionData oData)
     {
        if (_gesture_callbacks != null)
        {
            _gesture_callbacks.ParseBegin (oData);
        }
     }
     void    _on_gesture_up (syvelinSelectionManager.SelectionData oData)
     {
        if (_gesture_callbacks != null)
        {
            _gesture_callbacks.ParseEnd (oData);
        }
     }
     void    _on_gesture_move (syvelinSelectionManager.SelectionData oData)
     {
        if (_gesture_callbacks != null)
        {
            _gesture_callbacks.ParseMove (oData);
        }
     }
     /// <summary>
     /// Relays each recognized gesture to the public gesture callback when one is set.
     /// </summary>
     void    _on_gesture (syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture)
     {
        if (_onGestureCallback != null)
        {
            _onGestureCallback (sender, eGesture);
        }
     }
    /// <summary>
    /// Relays system screen changes along with the system's current width and height.
    /// </summary>
    void    _on_screen_changed ()
    {
        if (_onScreenChangedCallback != null)
        {
            _onScreenChangedCallback (syvelin.Unity.syvelinSystem.width, syvelin.Unity.syvelinSystem.height);
        }
    }
	/// <summary>
	/// Puts the collider's center at (x/2, -y/2, z) so the box extends right and down from the
	/// transform. For example, size (4, 2, 1) gives center (2, -1, 1), spanning x 0..4, y -2..0 and
	/// z 0.5..1.5. The mesh then takes the same size and is rebuilt.
	/// </summary>
	void _update_collider_size (Vector3 value)
	{
        _c_collider.size    = value;
        _c_collider.center  = new Vector3( value.x  *0.5f, -value.y  *0.5f, value.z );
        _gui3dMesh.size     = _c_collider.size;        
        _gui3dMesh.Update   ();
	}
    #endregion
}
