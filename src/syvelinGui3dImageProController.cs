/*
 * Builds and lays out a 3D GUI image widget from three parts parented to the host object: a
 * background item, a caption text and a non-interactive button that serves as the image surface.
 * onAwake must run first, because it creates those parts and subscribes to the background item's
 * screen, layer, size and transparency events. Texture and colour properties forward straight to
 * the button's mesh. Letterbox, scale and rotation settings are only stored, and they take effect
 * in update_presentation, which runs on every Update and on screen or size changes. That pass
 * sizes the image, places it by anchor, rotates it and records its depth in zHeight.
 */
using UnityEngine;

public class syvelinGui3dImageProController : syvelinIGui3dImageProController, syvelinIGui3dBaseController
{
	public syvelinIGui3dItem item
	{
		get
		{
			return _baseItem;
		}
	}
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _textItem;
		}
	}
	/// <summary>
	/// Local z of the image after the latest layout pass, starting at -0.008 from onAwake.
	/// </summary>
	public float zHeight
	{
		get
		{
			return _zHeight;
		}
	}
	public void Update()
	{
		update_presentation();
	}
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour		= behaviour;
		GameObject oObj	= _behaviour.gameObject;
		int iLayer		= 0;
		// One offset vector is shared: the caption sits at z -0.001, and the vector is then moved
		// 0.007 further to -0.008 for the image, so the image lies further along negative z than
		// the caption.
		Vector3 vTmp	= new Vector3(0F, 0F, -0.001F);
		_baseItem		= new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, iLayer);
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		_baseItem.onTransparencyCallback	+= onTransparencyChanged;
		_baseItem.mesh.color				= syvelin.Unity.Gui.System.skin.backgroundColor;
		_textItem						= new syvelinGui3dMeshText(iLayer);
		_textItem.Init();
		_textItem.gameObject.name		= "_textItem";
		_textItem.text					= "Image";
		_textItem.anchor				= TextAnchor.MiddleCenter;
		_textItem.color					= syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent			= oObj.transform;
		_textItem.gameObject.transform.localPosition	= vTmp;
		vTmp.z -= 0.007F;
		_image = syvelin.Unity.Gui.System.CreateButton();
		_image.item.name				= "_image";
		_image.text.text				= string.Empty;
		_image.item.isInteractive		= false;
		_image.item.transform.parent		= oObj.transform;
		_image.onGfxStateCallback		= delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};
		_image.item.transform.localPosition	= vTmp;
		_image.item.mesh.color			= Color.white;
		_zHeight						= vTmp.z;
	}
	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}
	/// <summary>
	/// Stored only; the layout switches between a letterboxed image and a full-size image on the
	/// next update_presentation.
	/// </summary>
	public bool letterBox
	{
		get
		{
			return _letterBox;
		}
		set
		{
			_letterBox = value;
		}
	}
	public Color backgroundColor
	{
		get
		{
			return _baseItem.mesh.color;
		}
		set
		{
			_baseItem.mesh.color = value;
		}
	}
	public Color imageColor
	{
		get
		{
			return _image.item.mesh.color;
		}
		set
		{
			_image.item.mesh.color = value;
		}
	}
	public Vector3 imageScale
	{
		get
		{
			return _imageScale;
		}
		set
		{
			_imageScale = value;
		}
	}
	public float imageRotation
	{
		get
		{
			return _imageRotation;
		}
		set
		{
			_imageRotation = value;
		}
	}
	public Texture2D image
	{
		get
		{
			return _image.item.mesh.texture;
		}
		set
		{
			_image.item.mesh.texture = value;
		}
	}
	public WebCamTexture imageWebCam
	{
		get
		{
			return _image.item.mesh.textureWebCam;
		}
		set
		{
			_image.item.mesh.textureWebCam = value;
		}
	}
	public Vector3 imageTextureOffset
	{
		get
		{
			return _image.item.mesh.textureOffset;
		}
		set
		{
			_image.item.mesh.textureOffset = value;
		}
	}
	public Vector3 imageTextureSize
	{
		get
		{
			return _image.item.mesh.textureSize;
		}
		set
		{
			_image.item.mesh.textureSize = value;
		}
	}
	public Vector3 imageLetterBoxSize
	{
		get
		{
			return _image.item.size;
		}
	}
	public Transform imageTrasform
	{
		get
		{
			return _image.item.transform;
		}
	}
	public EImageLetterBoxAnchor letterBoxAnchor
	{
		get
		{
			return _letterBoxAnchor;
		}
		set
		{
			_letterBoxAnchor = value;
		}
	}
	/// <summary>
	/// Logical width and height used for letterboxing instead of the texture's pixel size;
	/// Vector2.zero means the texture's own dimensions are used.
	/// </summary>
	public Vector2 letterBoxContentSize
	{
		get
		{
			return _letterBoxContentSize;
		}
		set
		{
			_letterBoxContentSize = value;
		}
	}
	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	/// <summary>
	/// Copies the host's new layer onto the caption and the image so every part renders on the same
	/// layer.
	/// </summary>
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		syvelinIGui3dItem	myitem = _image.item;
		int				layer	= oObj.layer;
		_textItem.gameObject.layer	= layer;
		myitem.layer				= layer;
	}
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	void onTransparencyChanged(float transparency)
	{
		_image.item.transparency = _textItem.transparency = transparency;
	}
	void update_presentation()
	{
		// Both the image and the caption first take the full background size, so with letterboxing
		// off the image fills the background.
		_image.item.mesh.scale = _imageScale;
		Vector3 vItemSIze = _baseItem.size;
		_textItem.containerSize	= _image.item.size = vItemSIze;
		_textItem.Update();
		Vector3 vTmp = Vector3.zero;
		if ( _letterBox ) {
			// A Texture2D takes precedence over a WebCamTexture, and with neither set the logical
			// size stays 1x1; a non-zero letterBoxContentSize overrides either texture's pixel
			// size.
			Vector3 vImageLogialSIze = Vector3.one;
			Texture2D oTexture = _image.item.mesh.texture;
			if ( oTexture != null ) {
				if ( _letterBoxContentSize == Vector2.zero ) {
					vImageLogialSIze.x = oTexture.width;
					vImageLogialSIze.y = oTexture.height;
				} else {
					vImageLogialSIze.x = _letterBoxContentSize.x;
					vImageLogialSIze.y = _letterBoxContentSize.y;
				}
			} else {
				WebCamTexture oWebCamTexture = _image.item.mesh.textureWebCam;
				if ( oWebCamTexture != null ) {
					if ( _letterBoxContentSize == Vector2.zero ) {
						vImageLogialSIze.x = oWebCamTexture.width;
						vImageLogialSIze.y = oWebCamTexture.height;
					} else {
						vImageLogialSIze.x = _letterBoxContentSize.x;
						vImageLogialSIze.y = _letterBoxContentSize.y;
					}
				}
			}
			// The fitted size from LetterBox replaces the full size assigned above, and the anchor
			// switch then places that smaller area inside the background.
			_image.item.size = syvelinMathUtility.LetterBox(_baseItem.size, vImageLogialSIze);
			// The local origin is the background's upper-left corner, with y decreasing downward,
			// so lower anchors use negative y. Example: a 4x2 background and a 2x2 image with
			// MiddleCenter give x = (4-2)*0.5 = 1 and y = (2-2)*-0.5 = 0. Only x and y are
			// replaced; z is kept.
			vTmp = _image.item.transform.localPosition;
			switch ( _letterBoxAnchor ) {
				case EImageLetterBoxAnchor.UpperLeft: {
					vTmp.x = 0.0F;
					vTmp.y = 0.0F;
				} break;
				case EImageLetterBoxAnchor.UpperCenter: {
					vItemSIze = _baseItem.size;
					vTmp.x = (vItemSIze.x - _image.item.size.x) * 0.5F;
					vTmp.y = 0.0F;
				} break;
				case EImageLetterBoxAnchor.UpperRight: {
					vTmp.x = _baseItem.size.x - _image.item.size.x;
					vTmp.y = 0.0F;
				} break;
				case EImageLetterBoxAnchor.MiddleLeft: {
					vTmp.x = 0.0F;
					vTmp.y = (_baseItem.size.y - _image.item.size.y) * -0.5F;
				} break;
				case EImageLetterBoxAnchor.MiddleCenter: {
					vTmp.x = (_baseItem.size.x - _image.item.size.x) * 0.5F;
					vTmp.y = (_baseItem.size.y - _image.item.size.y) * -0.5F;
				} break;
				case EImageLetterBoxAnchor.MiddleRight: {
					vTmp.x = _baseItem.size.x - _image.item.size.x;
					vTmp.y = (_baseItem.size.y - _image.item.size.y) * -0.5F;
				} break;
				case EImageLetterBoxAnchor.LowerLeft: {
					vTmp.x = 0.0F;
					vTmp.y = -(_baseItem.size.y - _image.item.size.y);
				} break;
				case EImageLetterBoxAnchor.LowerCenter: {
					vTmp.x = (_baseItem.size.x - _image.item.size.x) * 0.5F;
					vTmp.y = -(_baseItem.size.y - _image.item.size.y);
				} break;
				case EImageLetterBoxAnchor.LowerRight: {
					vTmp.x = _baseItem.size.x - _image.item.size.x;
					vTmp.y = -(_baseItem.size.y - _image.item.size.y);
				} break;
			}
			_image.item.transform.localPosition = vTmp;
		} else {
			// Without letterboxing, x and y snap back to the origin, but the depth set in onAwake
			// is kept.
			_image.item.transform.localPosition = new Vector3(0.0F, 0.0F, _image.item.transform.localPosition.z);
		}
		// Resetting to identity before RotateAround stops the rotation from accumulating, since
		// this pass repeats every frame.
		_image.item.transform.localRotation = Quaternion.identity;
		_image.item.transform.RotateAround(_baseItem.bounds.center, -_baseItem.transform.forward, _imageRotation);
		_zHeight = _image.item.transform.localPosition.z;
	}
	MonoBehaviour			_behaviour;
	syvelinGui3dItem			_baseItem;
	syvelinGui3dMeshText		_textItem;
	float					_zHeight;
	float					_imageRotation;
	syvelinIGui3dButtonProController	_image;
	bool					_letterBox		= false;
	Vector3					_imageScale		= Vector3.one;
	EImageLetterBoxAnchor	_letterBoxAnchor= EImageLetterBoxAnchor.MiddleCenter;
	Vector2					_letterBoxContentSize = Vector2.zero;
}
