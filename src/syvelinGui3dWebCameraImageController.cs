/*
 * Shows a live WebCamTexture inside a 3D GUI item and masks it down to a centered band. onAwake
 * builds a child text item and three buttons: a black image panel and two bars stacked in front of
 * it. Resize creates the camera texture, and Play and Stop do nothing before that. onUpdate binds
 * the texture to the panel once it delivers data. update_presentation scales the image to the
 * item's width and sizes the bars to cover everything outside visibleArea.
 */
using UnityEngine;
using syvelin;

public class syvelinGui3dWebCameraImageController : syvelinIGui3dWebCameraImageController
{
	#region private enumeration
	#endregion
	
	#region private variables
	MonoBehaviour _behaviour = null;
	syvelinGui3dItem _baseItem = null;
	syvelinGui3dMeshText _textItem = null;
	syvelinIGui3dButtonController _btnWebImage = null;
	syvelinIGui3dButtonController _btnTop = null;
	syvelinIGui3dButtonController _btnBottom = null;
	
	Vector2 _visibleArea = Vector2.zero;
	
	WebCamTexture _webCamTexture = null;
	#endregion
	
	#region public overrides syvelinIGui3dBaseController
	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return 0f; } }
	#endregion
	
	#region public methods
	public void Update()
	{
		update_presentation();
	}
	#endregion
	
	#region public interface syvelinIGui3dWebCameraImageController
	public Vector2 visibleArea
	{
		get { return _visibleArea; }
		set { _visibleArea = value; }
	}
	public Color colorBars
	{
		// Reads only the top bar; the setter keeps both bars the same color.
		get { return _btnTop.item.mesh.color; }
		set { _btnTop.item.mesh.color = _btnBottom.item.mesh.color = value; }
	}
	public bool isPlaying
	{
		get { return _webCamTexture == null ? false : _webCamTexture.isPlaying; }
	}
	public void Play()
	{
		if( _webCamTexture != null && _webCamTexture.isPlaying == false )
		{
			_webCamTexture.Play();
		}
	}
	public void Stop()
	{
		if( _webCamTexture != null && _webCamTexture.isPlaying == true )
		{
			_webCamTexture.Stop();
		}
	}
	public void Resize( int w, int h, int fps = 15 )
	{
		// Destroys the current texture and builds a new one with the requested size and rate,
		// resuming playback if the old one was playing.
		bool bPlaying = isPlaying;
		destroy_webtexture();

		_webCamTexture = new WebCamTexture( w, h, fps );
		if( bPlaying == true )
		{
			_webCamTexture.Play();
		}
	}
	public Texture2D CreateTexture2D( bool bVisibleArea = true )
	{
		Texture2D texture = null;
		if( bVisibleArea == true )
		{
			// Crops to the rows the bars leave visible: with a 640x480 camera, visibleArea.y 0.5
			// and a panel 1.0 high, ratio is 0.5, so 240 rows starting at row 120 are copied.
			// Resize must have run first, since the camera texture is read directly.
			float ratio = _visibleArea.y / _btnWebImage.item.size.y;
			int w = _webCamTexture.width;
			int h = (int)( _webCamTexture.height * ratio );
			int y = (int)( ( _webCamTexture.height - h ) * 0.5f );
			Color[] pixels = _webCamTexture.GetPixels( 0, y, w, h );
			texture = new Texture2D( w, h, TextureFormat.RGB24, false );
			texture.SetPixels( pixels );
			texture.Apply();
		}
		else
		{
			texture = new Texture2D( _webCamTexture.width, _webCamTexture.height );
			texture.SetPixels( _webCamTexture.GetPixels() );
			texture.Apply();
		}
		return texture;
	}
	#endregion
	
	#region protected methods syvelinIGui3dBaseController
	public void onAwake( MonoBehaviour behaviour )
	{
		_behaviour = behaviour;
		GameObject oObj = _behaviour.gameObject;
		Vector3 pos = new Vector3( 0f, 0f, -0.01f );
		
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init( oObj, oObj.GetComponent<BoxCollider>(), this );
		_baseItem.mesh.isTrasparent = true;
		
		_baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
		_baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback( onLayerChanged );
		_baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback( onSizeChanged );
		_baseItem.mesh.Update();
		
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.editable = false;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = pos;
		pos.z -= 0.01f;
		
		_btnWebImage = syvelinGui3dSystem.Create3dButton().syvelinController;
		_btnWebImage.item.gameObject.name = "_btnWebImage";
		_btnWebImage.item.mesh.color = Color.black;
		_btnWebImage.item.transform.parent = oObj.transform;
		_btnWebImage.item.transform.localPosition = pos;
		pos.z -= 0.01f;
		
		_btnTop = syvelinGui3dSystem.Create3dButton().syvelinController;
		_btnTop.item.gameObject.name = "_btnTop";
		_btnTop.item.transform.parent = oObj.transform;
		_btnTop.item.transform.localPosition = pos;
		
		_btnBottom = syvelinGui3dSystem.Create3dButton().syvelinController;
		_btnBottom.item.gameObject.name = "_btnBottom";
		_btnBottom.item.transform.parent = oObj.transform;
		_btnBottom.item.transform.localPosition = pos;
	}
	public void onDestroy()
	{
		_baseItem.Term();
		destroy_webtexture();
	}
	public void onUpdate()
	{
		if( _webCamTexture != null )
		{
			// Binding happens only once a playing camera has produced a frame, and only while the
			// panel shows a different texture, so it runs again after Resize replaces the texture.
			if( _webCamTexture.isPlaying == true && _webCamTexture.didUpdateThisFrame == true && _btnWebImage.item.mesh.textureWebCam != _webCamTexture )
			{
				on_webcam_texture_view();
			}
		}
	}
	#endregion
	
	#region private methods
	void onScreenChanged( float w, float h )
	{
		update_presentation();
	}
	void onLayerChanged( GameObject oObj, int previousLayer )
	{
		int l = oObj.layer;
		_btnWebImage.item.layer = l;
		_textItem.gameObject.layer = l;
		_btnTop.item.layer = l;
		_btnBottom.item.layer = l;
	}
	void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{
		update_presentation();
	}
	void on_webcam_texture_view()
	{
		_btnWebImage.item.mesh.textureWebCam = _webCamTexture;
		// The panel is black until the camera delivers a frame, then set to white.
		_btnWebImage.item.mesh.color = Color.white;
		update_presentation();
	}
	void destroy_webtexture()
	{
		if( _webCamTexture != null )
		{
			_webCamTexture.Stop();
			GameObject.Destroy( _webCamTexture );
			_webCamTexture = null;
		}
	}
	void update_presentation()
	{
		_baseItem.mesh.Update();
		
		_textItem.containerSize = _baseItem.size;
        _textItem.offset = new Vector3( _baseItem.mesh.cornerRadius, -_baseItem.mesh.cornerRadius, 0f );
		_textItem.Update();
		
		_btnWebImage.item.size = _baseItem.size;
		Vector3 webSize = _btnWebImage.item.size;
		if( _webCamTexture != null )
        {
			// After letterboxing, the size is scaled so its width equals the item's width: if
			// LetterBox returned 1.0x0.75 for a 2.0-wide item, a ratio of 2 gives 2.0x1.5, which
			// can be taller than the item.
			webSize = syvelinMathUtility.LetterBox( _btnWebImage.item.size, new Vector3( _webCamTexture.width, _webCamTexture.height ) );
			float ratio = ( _baseItem.size.x / webSize.x );
			webSize.x *= ratio;
			webSize.y *= ratio;
		}
		_btnWebImage.item.size = webSize;

		Vector3 pos = Vector3.zero;
		pos.z = _btnWebImage.item.gameObject.transform.localPosition.z;
		// When the scaled width matches the item's width, the panel is shifted vertically by half
		// the height difference; a 1.0-high item and a 1.5-high panel put it at y 0.25.
		if( webSize.x != _baseItem.size.x )
		{
			pos.x = ( _baseItem.size.x - webSize.x ) * 0.5f;
		}
		else
		{
			pos.y = ( _baseItem.size.y - webSize.y ) * -0.5f;
		}
		_btnWebImage.item.gameObject.transform.localPosition = pos;
		
		Vector3 posWeb = _btnWebImage.item.transform.localPosition;
		// Each bar covers half of the height outside visibleArea, extended by the panel's vertical
		// offset: with item height 1, visibleArea.y 0.5 and panel y 0.25, the top bar sits at 0.25
		// and is 0.5 high, and the bottom bar sits at -0.75, leaving the band from -0.25 to -0.75
		// visible.
		float h = ( _baseItem.size.y - _visibleArea.y ) * 0.5f;
		
		pos = _btnTop.item.transform.localPosition;
		pos.y = posWeb.y;
		_btnTop.item.transform.localPosition = pos;
		_btnTop.item.size = new Vector3( _baseItem.size.x, h + posWeb.y, 0f );
		
		pos.y = -( _baseItem.size.y - _btnTop.item.size.y + posWeb.y );
		_btnBottom.item.gameObject.transform.localPosition = pos;
		_btnBottom.item.size = _btnTop.item.size;
	}
	#endregion
}
