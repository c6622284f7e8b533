/*
 * Builds and animates a spinning loader. onAwake creates a base item on the host object, plus a
 * centered text item and a loader button with the skin's loader texture, both as children. The
 * host's co_clip coroutine calls co_ResetLoader once and then co_UpdateLoader each frame, which
 * rotates the button around the base item's bounds center and fades its alpha with the rotation.
 * Activation of the base item starts the spin, pending deactivation stops it, and screen or size
 * changes rescale the button to the container's aspect. onAwake must run before the other members.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dLoaderProController : syvelinIGui3dLoaderProController, syvelinIGui3dBaseController
{
    private float _zHeight;
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dButtonProController _loader;
    /// <summary>
    /// Rotation speed in degrees per second; co_UpdateLoader divides it by the current frame rate.
    /// </summary>
    private float _speed = 360.0f;
    private Vector3 _axis = Vector3.forward;
    /// <summary>
    /// Total rotation angle in degrees since the last reset.
    /// </summary>
    private float _angleStep = 1.0f;

    // events
    private syvelinGui3dLoaderProControllerEvent _onTimeoutCallback;
    private static syvelinGui3dButtonProGfxEvent mt;

    //*************************************
    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    //*************************************
    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    //*************************************
    public float zHeight
    {
        get { return _zHeight; }
    }

    //*************************************
    public Color color
    {
        get { return _loader.item.mesh.color; }
        set { _loader.item.mesh.color = value; }
    }

    //*************************************
    public string message
    {
        get { return _textItem.text; }
        // The text is updated right after assignment so the new message is laid out at once.
        set { _textItem.text = value; _textItem.Update(); }
    }

    //*************************************
    public float speed
    {
        get { return _speed; }
        set { _speed = value; }
    }
    
    //*************************************
    public void SetTimeout(float seconds)
    {
        // Restarts the host's co_timeout, so a new call replaces any pending timeout rather than
        // adding a second one.
        _behaviour.StopCoroutine("co_timeout");
        _behaviour.StartCoroutine("co_timeout", seconds);
    }

    //*************************************
    public void Update()
    {
        update_presentation();
    }

    //*************************************
    public syvelinGui3dLoaderProControllerEvent onTimeoutCallback
    {
        get { return _onTimeoutCallback; }
        set { _onTimeoutCallback = value; }
    }
    
    //*************************************
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject gameObject = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onActiveCallback += onActive;
        _baseItem.onWillbeDeactivatedCallback += onWillbeDeactivated;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.isTrasparent = true;

        // The text sits at z -0.003 and the loader at -0.001, and _zHeight reports the text's
        // depth.
        Vector3 pos = new Vector3(0, 0, -0.003f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = gameObject.transform;
        _textItem.gameObject.transform.localPosition = pos;

        _zHeight = pos.z;
        pos.z = -0.001f;

        _loader = syvelin.Unity.Gui.System.CreateButton();
        _loader.item.name = "_loader";
        _loader.item.transform.parent = gameObject.transform;
        _loader.item.transform.localPosition = pos;
        // The loader takes no input and shows only its texture in the alert color, with an empty
        // label.
        _loader.item.isInteractive = false;
        _loader.item.mesh.texture = syvelin.Unity.Gui.System.skin.loaderTexture;
        _loader.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
            // nothing to do here but we have to set it in order to
            // avoid syvelinGui3dButtonProGfxEvent notused error
        };
        _loader.label = string.Empty;
        _loader.item.mesh.color = syvelin.Unity.Gui.System.skin.alertColor;
    }

    //*************************************
    public void onDestroy()
    {
        // Stops the spin before releasing the text and base item.
        co_Stop();

        _textItem.Term();
        _baseItem.Term();
    }

    //******************************************
    public void co_ResetLoader()
    {
        // Clears the rotation and x/y offset left by earlier frames, restarts the angle at zero
        // and restores full opacity.
        _loader.item.transform.localRotation = Quaternion.identity;
        _loader.item.transform.localPosition = new Vector3(0, 0, _loader.item.transform.localPosition.z);
        _axis = _loader.item.transform.forward;
        _angleStep = 0.0f;

        Color color = _loader.item.mesh.color;
        color.a = 1.0f;
        _loader.item.mesh.color = color;
    }

    //******************************************
    public void co_UpdateLoader()
    {
        // Each frame starts from identity rotation at the local x/y origin and then applies the
        // whole accumulated angle in one RotateAround, so the pose is recomputed from the total
        // angle instead of stacking frame by frame.
        Vector3 tempVect = _loader.item.transform.localPosition;
        tempVect.x = tempVect.y = 0.0f;
        _loader.item.transform.localPosition = tempVect;

        _loader.item.transform.localRotation = Quaternion.identity;

        _axis = _loader.item.transform.forward;

        // For example, speed 360 at 60 frames per second adds 6 degrees per frame, one full turn
        // per second; the angle is passed negated.
        _angleStep += _speed / syvelin.Unity.syvelinSystem.currentFrameRate;
        _loader.item.transform.RotateAround(_baseItem.bounds.center, _axis, -_angleStep);

        // The rotation quaternion's z lies in -1..1, so dz is 0..2 and fade is 0..1; alpha runs
        // from 1 at fade 0 to 0.25 at fade 1. For example, z = 0 gives fade 0.5 and alpha 0.625.
        float dz = _loader.item.transform.localRotation.z - -1.0f;
        float fade = dz * 0.5f;
        Color color = _loader.item.mesh.color;
        color.a = Mathf.Lerp(1.0f, 0.25f, fade);
        _loader.item.mesh.color = color;
    }

    //******************************************
    public void co_Start()
    {
        // Stopping first keeps only one co_clip running when both Start and OnEnable call this.
        _behaviour.StopCoroutine("co_clip");
        _behaviour.StartCoroutine("co_clip");
    }

    //******************************************
    public void co_Stop()
    {
        _behaviour.StopCoroutine("co_clip");
    }

    //******************************************
    public void co_StopTimeout()
    {
        _behaviour.StopCoroutine("co_timeout");
    }

    //******************************************
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    //******************************************
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        syvelinIGui3dItem item = _loader.item;
        int layer = oObj.layer;

        _textItem.gameObject.layer = layer;
        item.layer = layer;
    }

    //******************************************
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    //******************************************
    private void onTransparencyChanged(float transparency)
    {
        _loader.item.transparency = _textItem.transparency = transparency;
    }

    //*************************************
    private void onActive(syvelinIGui3dItem oObj)
    {
        co_Start();
    }

    //*************************************
    private void onWillbeDeactivated(syvelinIGui3dItem oObj)
    {
        co_Stop();
    }

    //*************************************
    private void update_presentation()
    {
        // proportional size of the loader
        Vector3 newMeshScale = Vector3.one;
        Vector3 size = _baseItem.size;
        _textItem.containerSize = size;
        _textItem.Update();

        // Scales the mesh down on the longer axis so the stretched button keeps equal proportions.
        // Size (2, 1) gives ratio 2 and scale (0.5, 1, 1); size (1, 2) gives ratio 0.5 and scale
        // (1, 0.5, 1).
        float relativeSize = size.x / size.y;
        if (relativeSize >= 1) newMeshScale.x /= relativeSize;
        else newMeshScale.y *= relativeSize;
        _loader.item.mesh.scale = newMeshScale;

        // size button on container
        _loader.item.size = _baseItem.size;

        // refresh
        _loader.item.transform.localRotation = Quaternion.identity;
        // Resets the pose to identity at the local origin, keeping the current depth, as
        // co_ResetLoader does.
        _loader.item.transform.localPosition = new Vector3(0, 0, _loader.item.transform.localPosition.z);
        _axis = _loader.item.transform.forward;
    }
}
