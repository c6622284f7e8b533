/*
 * Renders a camera into a small RenderTexture, 128 pixels wide with its height taken from the
 * screen aspect, and maps GUI items to the matching region of that texture. onAwake binds the
 * camera and subscribes to screen changes. onDestroy unsubscribes and releases the texture, and
 * on_screen_changed rebuilds the texture for the new aspect.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dCameraBlurController : syvelinIGui3dCameraBlurController {
    
    /////////////////////////
    //
    //  Private References
    //
    /////////////////////////
	private Camera			m_camera					= null;
	private RenderTexture	m_renderTexture				= null;
	private int				m_size						= 128;

	public syvelinGui3dCameraBlurController(){}

	public RenderTexture texture{ get{ return m_renderTexture; } }

	/// <summary>
	/// Offset and size are the item's bounds in the main camera's viewport coordinates, usable as a
	/// UV rectangle into the texture. An item filling the view gives an offset of 0 and a size of
	/// 1.
	/// </summary>
	public void ComputeTextureBounds( syvelinIGui3dItem item, out Vector2 offset, out Vector2 size ){
		offset						= Vector2.zero;
		size						= Vector2.one;

		Bounds oItemBound = item.bounds;

		Vector3 vWorldMin = syvelin.Unity.Gui.System.mainCamera.camera.WorldToViewportPoint( oItemBound.min );
		Vector3 vWorldMax = syvelin.Unity.Gui.System.mainCamera.camera.WorldToViewportPoint( oItemBound.max );

		offset = vWorldMin;
		size = vWorldMax - vWorldMin;
	}

	public void onAwake( Camera oObj ){
		m_camera						= oObj;

		// Example: an aspect of 16/9 gives a texture of 128 by 72.
		m_renderTexture					= new RenderTexture( m_size, (int)( m_size / syvelinSystem.aspect ), 0 );
		m_camera.targetTexture			= m_renderTexture;

		syvelinSystem.onScreenChangedCallback += on_screen_changed;
	}

	public void onDestroy(){
		syvelinSystem.onScreenChangedCallback -= on_screen_changed;

		m_camera.targetTexture			= null;
        if( m_renderTexture != null ){
            m_renderTexture.Release();
            m_renderTexture				= null;
        }
	}

	private void on_screen_changed(){
        // Release and create the new render texture
        if( m_renderTexture != null ){
            m_renderTexture.Release();
            m_renderTexture				= null;
        }
        // The camera is disabled while its target is swapped and re-enabled once the new texture
        // is bound.
        m_camera.enabled				= false;
        m_renderTexture					= new RenderTexture( m_size, (int)( m_size / syvelinSystem.aspect ), 24 );
        m_camera.targetTexture			= m_renderTexture;
        m_camera.enabled				= true;
	}
}
