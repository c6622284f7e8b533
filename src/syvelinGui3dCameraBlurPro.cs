/*
 * Renders a camera into a small RenderTexture and adds a blur image effect and a clear-alpha pass
 * to that camera. The MonoBehaviour wrapper forwards Awake and OnDestroy to the controller.
 * onAwake has to run first, because Update and onDestroy use the camera and blur it stores. When
 * the screen changes, Update rebuilds the texture so its height follows the new aspect.
 * ComputeTextureBounds maps an item's world bounds through the main camera into viewport
 * coordinates, giving an offset and size for that item within the texture.
 */
using UnityEngine;
using syvelin.Unity;

/// <summary>
/// syvelinGui3dCameraBlur
/// </summary>
public interface syvelinIGui3dCameraBlurProController
{
    /// <summary>
    /// Blur texture
    /// </summary>
    RenderTexture texture
    {
        get;
    }

    /// <summary>
    /// Compute item texture bounds
    /// </summary>
    /// <param name="item">graphical item</param>
    void ComputeTextureBounds( syvelinIGui3dItem item, out Vector2 offset, out Vector2 size );

    /// <summary>
    /// Update
    /// </summary>
    void Update();

    /// <summary>
    /// This function is called on awake to initialize the button.
    /// </summary>
    /// <param name="behaviour">script object</param>
    void onAwake( MonoBehaviour behaviour );
    /// <summary>
    /// This function is called on destroy to release button.
    /// </summary>
    void onDestroy();
}

public class syvelinGui3dCameraBlurPro : MonoBehaviour
{
    private syvelinGui3dCameraBlurProController _controller = new syvelinGui3dCameraBlurProController();
    public syvelinIGui3dCameraBlurProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake( this );
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
}

public class syvelinGui3dCameraBlurProController : syvelinIGui3dCameraBlurProController
{
    private MonoBehaviour _behaviour = null;
    private Camera _camera = null;
    private UnityStandardAssets.ImageEffects.syvelinBlurOptimized _blur = null;
    private syvelinGui3dCameraBlurClearAlpha _clearAlpha = null;
    private RenderTexture _renderTexture = null;
    /// <summary>
    /// Texture width in pixels. The height is this divided by syvelinSystem.aspect, so at an aspect
    /// of about 1.778 the height is (int)(128 / 1.778) = 72.
    /// </summary>
    private int _sampleSize = 128;

    public RenderTexture texture
    {
        get
        {
            return _renderTexture;
        }
    }

    /// <summary>
    /// Compute item texture bounds
    /// </summary>
    /// <param name="item">graphical item</param>
    public void ComputeTextureBounds( syvelinIGui3dItem item, out Vector2 offset, out Vector2 size )
    {
        offset = Vector2.zero;
        size = Vector2.one;

        Bounds bounds = item.bounds;

        // Viewport coordinates run from 0 to 1 across the main camera's view. Bounds spanning x
        // 0.25..0.75 give offset.x 0.25 and size.x 0.5; the z component is dropped when assigned
        // to a Vector2.
        Vector3 min = syvelin.Unity.Gui.System.mainCamera.camera.WorldToViewportPoint( bounds.min );
        Vector3 max = syvelin.Unity.Gui.System.mainCamera.camera.WorldToViewportPoint( bounds.max );

        offset = min;
        size = max - min;
    }

    public void Update()
    {
        // Exceptions are swallowed without logging. If a step throws after the camera is disabled,
        // the camera stays disabled until a later call succeeds.
        try
        {
            _camera.enabled = false;

            // Detaches the target before the old texture is released and destroyed, so the camera
            // never points at a destroyed texture.
            _camera.targetTexture = null;
            if ( _renderTexture != null )
            {
                _renderTexture.Release();
                GameObject.Destroy( _renderTexture );
                _renderTexture = null;
            }

            // The new texture has a 24-bit depth buffer. Create allocates it immediately, before
            // the camera is re-enabled on it.
            _renderTexture = new RenderTexture( _sampleSize, (int)( (float)_sampleSize / syvelinSystem.aspect ), 24 );
            _renderTexture.Create();
            _camera.targetTexture = _renderTexture;
            _camera.enabled = true;
        }
        catch
        {
        }
    }

    public void onAwake( MonoBehaviour behaviour )
    {
        try
        {
            _behaviour = behaviour;
            GameObject g = _behaviour.gameObject;

            _camera = g.GetComponent<Camera>();

            _renderTexture = new RenderTexture( _sampleSize, (int)( (float)_sampleSize / syvelinSystem.aspect ), 24 );
            _camera.targetTexture = _renderTexture;

            // The blur is added to this camera's GameObject. It is disabled while its shader is
            // assigned and re-enabled afterwards, then configured for one Gaussian iteration of
            // size 2 with downsample 1.
            _blur = g.AddComponent<UnityStandardAssets.ImageEffects.syvelinBlurOptimized>();
            _blur.enabled = false;
            _blur.blurShader = Resources.Load<Shader>( "syvelin/fx/ImageEffects/Shaders/_BloomAndFlares/syvelinMobileBlur" );
            _blur.enabled = true;
            _blur.downsample = 1;
            _blur.blurSize = 2.0f;
            _blur.blurIterations = 1;
            _blur.blurType = UnityStandardAssets.ImageEffects.syvelinBlurOptimized.BlurType.StandardGauss;

            // onDestroy unsubscribes with a new delegate of the same method. This works because
            // delegate equality compares target and method.
            syvelinSystem.onScreenChangedCallback += new syvelinSystem.PtrOnScreenChanged( onScreenChange );

            // Adds the clear-alpha pass to the same camera, with alpha 1.
            _clearAlpha = g.AddComponent<syvelinGui3dCameraBlurClearAlpha>();
            _clearAlpha.alpha = 1.0f;
        }
        catch ( System.Exception exception )
        {
            // Any failure is logged and the remaining steps are skipped, so later fields stay
            // null.
            syvelin.Console.WriteLine( exception );
        }
    }

    public void onDestroy()
    {
        syvelinSystem.onScreenChangedCallback -= new syvelinSystem.PtrOnScreenChanged( onScreenChange );

        // The camera and blur are disabled and the target is detached before the texture is
        // released.
        _camera.enabled = false;
        _blur.enabled = false;
        _camera.targetTexture = null;

        if ( _renderTexture != null )
        {
            _renderTexture.Release();
            GameObject.Destroy( _renderTexture );
            _renderTexture = null;
        }
    }

    private void onScreenChange()
    {
        Update();
    }
}
