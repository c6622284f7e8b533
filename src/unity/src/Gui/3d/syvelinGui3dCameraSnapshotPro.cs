/*
 * Renders a camera into a RenderTexture of a chosen size. onAwake sizes the texture to
 * syvelinSystem's width and height, and sets the camera's aspect, far clip plane and target.
 * SetSnapshotSize releases the current texture and replaces it with one of the new size. onAwake
 * must run before SetSnapshotSize, because that method uses the stored camera.
 */
using UnityEngine;
using syvelin.Unity;

/// <summary>
/// syvelinGui3dCameraSnapshotPro interface
/// </summary>
public interface syvelinIGui3dCameraSnapshotProController
{
    /// <summary>
    /// Snapshot texture
    /// </summary>
    RenderTexture texture
    {
        get;
    }

    /// <summary>
    /// Set snapshot size
    /// </summary>
    /// <param name="size"></param>
    void SetSnapshotSize( SizeI size );

    /// <summary>
    /// Update
    /// </summary>
    void onUpdate();
}

/// <summary>
/// syvelinGui3dCameraSnapshotPro
/// </summary>
public class syvelinGui3dCameraSnapshotProController : syvelinIGui3dCameraSnapshotProController
{
    private MonoBehaviour _behaviour = null;
    private Camera _camera = null;
    private RenderTexture _renderTexture = null;
    private SizeI _size = new SizeI();
    /// <summary>
    /// Read only in onAwake, so changing it afterwards does not affect the camera.
    /// </summary>
    public int zFar = 500;

    /// <summary>
    /// Snapshot texture
    /// </summary>
    public RenderTexture texture
    {
        get
        {
            return _renderTexture;
        }
    }

    /// <summary>
    /// Set snapshot size
    /// </summary>
    /// <param name="size"></param>
    public void SetSnapshotSize( SizeI size )
    {
        _size.copy = size;

        // The old texture is released and destroyed before being replaced, so each call holds only
        // one texture.
        if ( _renderTexture != null )
        {
            _renderTexture.Release();
            GameObject.Destroy( _renderTexture );
            _renderTexture = null;
        }

        // The camera's aspect is not updated here; it keeps the system aspect set in onAwake.
        _renderTexture = new RenderTexture( _size.width, _size.height, 24 );
        _camera.targetTexture = _renderTexture;
    }

    public void onAwake( MonoBehaviour behaviour )
    {
        _behaviour = behaviour;

        GameObject g = _behaviour.gameObject;

        _size.width = (int)syvelinSystem.width;
        _size.height = (int)syvelinSystem.height;
        _renderTexture = new RenderTexture( _size.width, _size.height, 24 );

        // Get camera
        _camera = _behaviour.GetComponent<Camera>();

        // The aspect comes from the system rather than from the texture size.
        _camera.aspect = syvelinSystem.aspect;
        _camera.farClipPlane = zFar;
        _camera.targetTexture = _renderTexture;
    }

    /// <summary>
    /// Update function
    /// </summary>
    public void onUpdate()
    {
    }

    public void onDestroy()
    {
        // Release texture render
        if ( _renderTexture != null )
        {
            // Release frees the texture's GPU memory, and Destroy removes the texture object
            // itself.
            _renderTexture.Release();
            GameObject.Destroy( _renderTexture );
            _renderTexture = null;
        }
    }
}

