/*
 * Keeps a screen-filling background behind everything this camera renders. Awake caches the
 * Camera, creates the background, parents it to the camera, hooks the background's screen-change
 * and focus callbacks, and records the world-space rectangle the viewport spans. Each screen
 * change recomputes that rectangle, snaps the background to the top-left of the view and resizes
 * it to cover the view. The focus handlers are empty.
 */
using UnityEngine;

public class syvelinGui3dOrthogonalCamera : MonoBehaviour {
    // data...
    private syvelinGui3dBackground _bg;
    private Camera _camera;
	private Vector3 _worldViewMin = Vector3.zero;			///< world view area min (bottom left)
	private Vector3 _worldViewMax = Vector3.zero;			///< world view area max (top right)
	private Vector3 _worldViewDelta = Vector3.zero;		    ///< world view area (delta)

    // interface...
    public syvelinGui3dBackground syvelinGui3dBackground { get { return _bg; } }
    public Camera syvelinCamera { get { return _camera; } }
    public Vector3 syvelinCameraWorldViewMin { get { return _worldViewMin; } }
    public Vector3 syvelinCameraWorldViewMax { get { return _worldViewMax; } }
    public Vector3 syvelinCameraWorldViewDelta { get { return _worldViewDelta; } }

    /// <summary>
    /// Depth is the near clip distance, so converted points lie on the near plane.
    /// </summary>
    public Vector3 syvelinScreenToViewportPoint(Vector2 pixel) { return _camera.ScreenToViewportPoint(new Vector3(pixel.x, pixel.y, _camera.nearClipPlane)); }
    public Vector3 syvelinScreenToWorldPoint(Vector2 pixel) { return _camera.ScreenToWorldPoint(new Vector3(pixel.x, pixel.y, _camera.nearClipPlane)); }
    
    // global routines...
    private void Awake() {
        _camera = GetComponent<Camera>();
        _bg = syvelinGui3dSystem.Create3dBackground();
        _bg.transform.parent = transform;

        Vector3 v = _bg.transform.localPosition;
        // Local z sits one unit inside the far clip plane, so the background draws behind nearer
        // content without being clipped away.
        v.z = _camera.farClipPlane - 1.0f;
        _bg.transform.localPosition = v;
        
        syvelinIGui3dItem item = _bg.syvelinController.item;
        item.mesh.color = Color.white;
        item.onScreenChangedCallback += syvelinOnScreenChanged;
        item.selectionCallbacks.onFocusCallback += syvelinOnFocus;
        item.selectionCallbacks.onLostFocusCallback += syvelinOnLostFocus;

        // Viewport corners at zero distance give the world-space rectangle the camera sees; the
        // delta is its width and height.
        _worldViewMin = _camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
        _worldViewMax = _camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.0f));
        _worldViewDelta = _worldViewMax - _worldViewMin;
    }
    
    // Use this for initialization
    private void Start() {
    }
	
	// Update is called once per frame
	private void Update () {
	}
    
    // dtor...
    public void OnDestroy() {
    }

    // events...
    private void syvelinOnScreenChanged(float w, float h) {
        _worldViewMin = _camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
        _worldViewMax = _camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.0f));
        _worldViewDelta = _worldViewMax - _worldViewMin;

        // Uses the collider's bounds to compute where the background must move so it is aligned to
        // the top-left of the screen.
        Vector3 p = syvelinAlignUtility.ObjectBoundsToScreen(syvelinAlignUtility.EMode.TopLeft, _camera, _bg.transform.position, _bg.GetComponent<Collider>().bounds);
        _bg.transform.position = p;

        // z is zeroed so the size is a flat width and height. This also changes the delta that the
        // property returns.
        _worldViewDelta.z = 0.0f;
        _bg.syvelinController.item.size = _worldViewDelta;
    }

    private void syvelinOnFocus(syvelinSelectionManager.SelectionData oData) {
    }

    private void syvelinOnLostFocus(syvelinSelectionManager.SelectionData oData) {
    }

}
