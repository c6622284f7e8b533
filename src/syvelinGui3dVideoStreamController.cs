/*
 * Shows a remote camera image inside a 3D GUI item, either by polling a single JPEG URL again and
 * again with WWW or by reading frames from an MJPEG stream. onAwake builds the child text, an
 * image background with a placeholder texture and a spinning loader. Start opens the source chosen
 * by format. onUpdate copies new frames into the image texture, hides the loader on the first good
 * frame and fires onFirstFrameCallback. update_presentation fits the image and centers the loader
 * whenever frames, screen or size change.
 */
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using syvelin.Video;

public class syvelinGui3dVideoStreamController : syvelinIGui3dVideoStreamController
{
	#region private enumeration
	#endregion
	
	#region private variables
	syvelinGui3dItem _baseItem = null;
	syvelinGui3dMeshText _textItem = null;
	syvelinIGui3dLoaderProController _loader = null;
	syvelinIGui3dBackgroundController _image = null;

	string _strAuthInfo = string.Empty;
	string _strUrlNoAuth = string.Empty;
	string _strHost = string.Empty;
	ushort _usPort = 80;
	string _strUrl = string.Empty;
	string _strUser = string.Empty;
	string _strPassword = string.Empty;

	bool _bFirstFrameDone = false;

	MjpegStream _mjpeg = null;
	WWW _www = null;

	string _url = string.Empty;
	string _format = string.Empty;
	syvelinVideoStreamOnStartCallback _onStartCallback = null;
	syvelinVideoStreamOnFirstFrameCallback _onFirstFrameCallback = null;
	#endregion
	
	#region public overrides syvelinIGui3dBaseController
	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return 0f; } }
	#endregion
	
	#region public interface syvelinIGui3dVideoStreamController
	public syvelinIGui3dLoaderProController loader { get { return _loader; } }
	public syvelinIGui3dBackgroundController image { get { return _image; } }

	public string url { get { return _url; } set { _url = value; } }
	public string format { get { return _format; } set { _format = value; } }
	public syvelinVideoStreamOnStartCallback onStart { get { return _onStartCallback; } set { _onStartCallback = value; } }
	public syvelinVideoStreamOnFirstFrameCallback onFirstFrameCallback { get { return _onFirstFrameCallback; } set { _onFirstFrameCallback = value; } }
	
	public void Start()
	{
		// Stop clears both sources first, so each Start opens a fresh request or stream; a format
		// other than "jpeg" or "mjpeg" leaves nothing running.
		Stop();
		if( url == null )
		{
			return;
		}
		if( _format == "jpeg" )
		{
			if( _www == null )
			{
				_www = new WWW( _url );

				_loader.item.Show( true, false, 0f, true );
				if( _onStartCallback != null )
                {
					_onStartCallback( this );
				}
			}
		}
		else if( _format == "mjpeg" )
		{
			if( _mjpeg == null )
			{
				_mjpeg = new MjpegStream();
				_mjpeg.onErrorCallback += new MjpegStream.PtrOnErrorCallback( mjpeg_onError );
			}
			_mjpeg.source = _url;
			_mjpeg.Start( AddressFamily.InterNetwork );

			_loader.item.Show( true, false, 0f, true );
			if( _onStartCallback != null )
            {
				_onStartCallback( this );
			}
		}
	}
	public void Stop()
	{
		// Resetting the flag lets the next Start hide the loader and report its first frame again.
		_bFirstFrameDone = false;

		if( _mjpeg != null )
		{
			_mjpeg.Stop();
			_mjpeg = null;
		}
		if( _www != null )
		{
			// A finished request is disposed; one still in flight is only dropped from this
			// controller.
			if( _www.isDone == true )
			{
				_www.Dispose();
				_www = null;
			}
			else
			{
				_www = null;
			}
		}
	}
	#endregion
	
	#region public methods
	public void Update()
	{
		update_presentation();
	}
	#endregion
	
	#region protected methods syvelinIGui3dBaseController
	public void onAwake( GameObject oObj )
	{
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init( oObj, oObj.GetComponent<BoxCollider>(), this );
		
		_baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
		_baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback( onLayerChanged );
		_baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback( onSizeChanged );
		
		_baseItem.mesh.isTrasparent = true;
		_baseItem.mesh.color = syvelinGui3dSystem.backgroundColor;
		_baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_baseItem.mesh.Update();
		
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = new Vector3( 0f, 0f, -0.01f );
		
		syvelinGui3dBackground image = syvelinGui3dSystem.Create3dBackground();
		image.gameObject.transform.parent = oObj.transform;
		image.gameObject.transform.localPosition = new Vector3( 0f, 0f, -0.01f );
		_image = image.syvelinController;
		_image.item.isInteractive = false;
		_image.item.size = Vector3.zero;
		_image.item.mesh.color = Color.white;
		// A zero-sized placeholder; LoadImage and LoadImageIntoTexture resize it to each decoded
		// frame.
		_image.item.mesh.texture = new Texture2D( 0, 0, TextureFormat.RGB24, false );
		
		_loader = syvelinGui3dSystem.Create3dLoaderPro().syvelinController;
		_loader.item.name = "_loader";
		_loader.item.size = new Vector3( 0.25f, 0.25f, 0f );
		_loader.item.transform.parent = oObj.transform;
		// The children sit at local z -0.01 and the loader at -0.02, so none of them shares the
		// base mesh's plane.
		_loader.item.transform.localPosition = new Vector3( 0f, 0f, -0.02f );
		_loader.color = syvelinGui3dSystem.skin.warningColor;
		_loader.speed = 360f;
		_loader.text.text = "...";
		_loader.Update();
		_loader.item.Show( true, false, 0f, true );
	}
	public void onUpdate()
	{
		if( _mjpeg != null )
		{
			// At most one frame is decoded per update; DeleteAllFrames then discards anything else
			// still queued.
			byte[] aFrame = _mjpeg.DequeueFrame();
			if( aFrame != null )
			{
				_image.item.mesh.texture.LoadImage(aFrame);
				update_presentation();
				aFrame = null;
				
				if( _bFirstFrameDone == false )
				{
					_bFirstFrameDone = true;
					_loader.item.Show( false, false, 0f, true );
					if( _onFirstFrameCallback != null )
					{
						// The second argument is always 1.0 in this controller.
						_onFirstFrameCallback( this, 1.0f );
					}
				}
			}
			_mjpeg.DeleteAllFrames();
		}
		else if( _www != null )
		{
			// The JPEG source is polled: each finished request, failed or not, is disposed and at
			// once replaced, so only one request is in flight at a time.
			if( _www.isDone == true )
			{
				bool bError = string.IsNullOrEmpty( _www.error ) == false;
				if( bError == false )
				{
					_www.LoadImageIntoTexture( _image.item.mesh.texture );
					update_presentation();
				}
				_www.Dispose();
				_www = null;

				// The URL is parsed again on every cycle to split out any user:password
				// credentials.
				build_http_get( _url );
				if( string.IsNullOrEmpty( _strAuthInfo ) == true )
                {
					_www = new WWW( _url );
				}
				else
				{
					// With credentials, the request goes to the URL without them plus a Basic
					// Authorization header; this WWW overload takes post data together with
					// headers, so a placeholder form field supplies a body.
					WWWForm form = new WWWForm();
					form.AddField( "dummy", "field" );

					Dictionary<string,string> headers = new Dictionary<string, string>();
					headers.Add( "Authorization", "Basic " + _strAuthInfo );
					_www = new WWW( _strUrlNoAuth, form.data, headers );
				}

				// The loader is hidden only after the first successful download; failed downloads
				// keep it visible while polling continues.
				if( _bFirstFrameDone == false && bError == false )
				{
					_bFirstFrameDone = true;
					_loader.item.Show( false, false, 0f, true );
					if( _onFirstFrameCallback != null )
					{
						_onFirstFrameCallback( this, 1.0f );
					}
				}
			}
		}
	}
	public void onDestroy()
	{
		// Stopping first leaves onUpdate with no source to copy into the texture that is destroyed
		// next.
		Stop();
		
		Object.Destroy( _image.item.mesh.texture );
		_image.item.mesh.texture = null;
		
		_baseItem.Term();
	}
	#endregion
	
	#region public methods syvelinGui3dWebImageAssetController
	public void CreateResource()
	{
		_image.item.mesh.texture = new Texture2D( 0, 0, TextureFormat.RGB24, false );
	}
	public void DestroyResource()
	{
		Object.Destroy( _image.item.mesh.texture ); 
		if( _mjpeg != null )
		{
			_mjpeg.DeleteAllFrames();
		}
	}
	#endregion
	
	#region private methods
	void onScreenChanged( float w, float h )
	{
		update_presentation();
	}
	/// <summary>
	/// Keeps every child on the base object's layer.
	/// </summary>
	void onLayerChanged( GameObject oObj, int previousLayer )
	{
		int l = oObj.layer;
		_textItem.gameObject.layer = l;
		_loader.item.layer = l;
		_image.item.layer = l;
	}
	void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{
		update_presentation();
	}
	void mjpeg_onError( IMjpegStream sender, object info  )
	{
	}
	void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		float w = 0f;
		float h = 0f;
		if( _image.item.mesh.texture != null )
		{
			w = _image.item.mesh.texture.width;
			h = _image.item.mesh.texture.height;
		
			// Fits the texture's pixel aspect into the item's size; the image is then shifted
			// right by half the spare width, or down by half the spare height when the width
			// already fills the item.
			Vector3 v3 = syvelinMathUtility.LetterBox( _baseItem.size, new Vector3( w, h, 0f ) );
			_image.item.mesh.size = v3;
			
			Vector3 pos = Vector3.zero;
			pos.z = _image.item.gameObject.transform.localPosition.z;
			
			if( v3.x != _baseItem.size.x )
			{
				pos.x = ( _baseItem.size.x - v3.x ) * 0.5f;
			}
			else
			{
				pos.y = ( _baseItem.size.y - v3.y ) * -0.5f;
			}
			
			_image.item.gameObject.transform.localPosition = pos;
			
			_image.item.mesh.Update();
			
			// Centers the loader when the item's origin is its top-left corner with y negative
			// downward: a 2x1 item and a 0.25 loader give (0.875, -0.375).
			pos.x = ( _baseItem.size.x - _loader.item.size.x ) * 0.5f;
			pos.y = ( _baseItem.size.y - _loader.item.size.y ) * -0.5f;
			pos.z = _loader.item.transform.localPosition.z;
			_loader.item.transform.localPosition = pos;
			_loader.Update();
		}
		else
		{
			Vector3 pos = Vector3.zero;
			pos.x = ( _baseItem.size.x - _loader.item.size.x ) * 0.5f;
			pos.y = ( _baseItem.size.y - _loader.item.size.y ) * -0.5f;
			pos.z = _loader.item.transform.localPosition.z;
			_loader.item.transform.localPosition = pos;
			_loader.Update();
		}
	}
	void build_http_get( string strSource )
	{
		try
		{
			// All parse results are reset first, so an early return leaves empty strings and port
			// 80 instead of values from the previous URL.
			_strAuthInfo = string.Empty;
			_strUrlNoAuth = string.Empty;
			_strHost = string.Empty;
			_usPort = 80;
			_strUrl = string.Empty;
			_strUser = string.Empty;
			_strPassword = string.Empty;
			
			string start = "http://";
			int p = strSource.IndexOf( start, System.StringComparison.OrdinalIgnoreCase );
			if( p == -1 ){ return; }
			string strRemoteSource = strSource.Substring( p + start.Length );
			
			p = strRemoteSource.IndexOf('/');
			if( p == -1 )
			{
				_strUrl = "/";
				_strHost = strRemoteSource;
			}
			else
			{
				_strUrl = strRemoteSource.Substring( p );
				_strHost = strRemoteSource.Substring( 0, p );
			}
			
			int authp = _strHost.IndexOf( '@' );
			if( authp != -1 )
			{
				p = _strHost.IndexOf(':');
				_strUser = _strHost.Substring( 0, p );
				_strPassword = _strHost.Substring( p + 1, authp - p - 1 );
				_strHost = _strHost.Substring( authp + 1 );
			}

			p = _strHost.IndexOf(':');
			if( p != -1 )
			{
				// A non-numeric or out-of-range port falls back to 80.
				if( ushort.TryParse( _strHost.Substring( p + 1 ), out _usPort ) == false )
				{
					_usPort = 80;
				}
				_strHost = _strHost.Substring( 0, p );
			}
			else { _usPort = 80; }

			if( string.IsNullOrEmpty( _strUser ) == false && string.IsNullOrEmpty( _strPassword ) == false )
			{
				// Credentials are used only when both user and password are non-empty; the pair is
				// encoded with the shared Globals encoding and then Base64, and the user:password@
				// part is cut from the source to form the URL that is actually requested.
				_strAuthInfo = string.Format( "{0}:{1}", _strUser, _strPassword );
				_strAuthInfo = System.Convert.ToBase64String( syvelin.Globals.encoding.GetBytes( _strAuthInfo ) );
				_strUrlNoAuth = strSource.Replace( _strUser + ":" + _strPassword + "@", string.Empty );
			}
			else
			{
				_strUrlNoAuth = strSource;
			}
		}
		catch( System.Exception ex )
		{
			// Parse failures are logged rather than thrown, leaving the fields as they were set
			// before the failure.
			syvelin.Console.WriteLine( ex );
		}
	}
	#endregion
}
