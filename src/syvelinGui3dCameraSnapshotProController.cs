/*
 * Shows a live webcam feed inside a 3D GUI item, with a bottom row of three buttons: switch
 * camera, take snapshot and delete snapshot. The host MonoBehaviour must call onAwake, onUpdate
 * each frame and onDestroy. onAwake builds the child meshes and picks a camera device. Play
 * creates the WebCamTexture on first use. onUpdate forwards each new camera frame's rotation to
 * the image and lays the view out again. update_presentation sizes the image, the buttons and two
 * translucent border bars that leave a horizontal band uncovered, and GetSnapshot crops a screen
 * capture to that band.
 */
using System;
using UnityEngine;

/// <summary>
/// Both delegates receive the controller that raised the event; buttons forward their clicks
/// through them with this as sender.
/// </summary>
public delegate void syvelinGui3dCameraSnapshotImageProEvent(syvelinIGui3dCameraSnapshotProController sender);
public delegate void syvelinGui3dCameraSnapshotProEvent(syvelinIGui3dCameraSnapshotProController sender);

/// <summary>
/// 相机快照(Pro)控制器
/// </summary>
public class syvelinGui3dCameraSnapshotProController : syvelinIGui3dCameraSnapshotProController, syvelinIGui3dBaseController
{
    #region 成员变量
	/// <summary>
	/// Host whose GameObject is the container that every child mesh is parented to.
	/// </summary>
	private MonoBehaviour					_behaviour						= null;
	private syvelinGui3dItem					_baseItem						= null;
	private syvelinGui3dMeshText				_textItem						= null;
	/// <summary>
	/// Local z of the image and button layer, taken from the offset used in onAwake (-0.002).
	/// </summary>
	private float							_zHeight						= 0.0f;
	private WebCamTexture					_webCamTexture					= null;
	private syvelinIGui3dImageProController		_image							= null;
	private syvelinIGui3dEveCustomButtonProController		_cameraFrontFacing		= null;
	private syvelinIGui3dEveCustomButtonProController		_cameraDeleteSnapshot	= null;
	private syvelinIGui3dEveCustomButtonProController		_cameraSnapshot			= null;
	private syvelinGui3dCameraSnapshotProEvent				_onSnapshot				= null;
	private syvelinGui3dCameraSnapshotProEvent				_onDeleteSnapshot		= null;
	/// <summary>
	/// Raised once after each (re)start, on the first camera frame that arrives, when the texture
	/// size is known.
	/// </summary>
	private syvelinGui3dCameraSnapshotImageProEvent			_onImageWebCamChangeSize = null;
	private string											_deviceName				 = string.Empty;
	private string											_deviceNameBack			 = string.Empty;
	private string											_deviceNameFront		 = string.Empty;
	/// <summary>
	/// Semi-transparent bars drawn over the image above and below the visible band.
	/// </summary>
	private syvelinGui3dMesh	_upBorder		= new syvelinGui3dMesh();
	private syvelinGui3dMesh	_downBorder		= new syvelinGui3dMesh();

	private ScreenCapture					_captureUtility					= new ScreenCapture();
	/// <summary>
	/// Its y is the height of the uncovered band between the two borders, 0.4 units by default;
	/// update_presentation and GetSnapshot both read it.
	/// </summary>
	private Vector2							_visibleArea					= new Vector2(0, 0.4f);

	#endregion

	/// <summary>
	/// 获取或设置图片纹理size改变回调
	/// </summary>
	public syvelinGui3dCameraSnapshotImageProEvent onImageWebCamChangeSize
	{
		get { return _onImageWebCamChangeSize; }
		set { _onImageWebCamChangeSize = value; }
	}

    /// <summary>
    /// 获取项
    /// </summary>
    public syvelinIGui3dItem item		{ get { return _baseItem; }}
    /// <summary>
    /// 获取文本
    /// </summary>
    public syvelinIGui3dMeshText text		{ get { return _textItem; }}
    /// <summary>
    /// 获取Z坐标
    /// </summary>
    public float zHeight		{ get { return _zHeight; }}
    /// <summary>
    /// 更新显示
    /// </summary>
    public void Update			()					{
        // Re-lays out the children from the current item size without touching the camera.
        update_presentation();
        }

	/// <summary>
	/// 获取宽度
	/// </summary>
	public int width														{get{if(_webCamTexture!=null) {return _webCamTexture.width;} return 0;}}

	/// <summary>
	/// 获取高度
	/// </summary>
	public int height														{get{if(_webCamTexture!=null) {return _webCamTexture.height;}return 0;}}

	/// <summary>
	/// 快照回调
	/// </summary>
	public syvelinGui3dCameraSnapshotProEvent onSnapshotCallback				{get{return _onSnapshot;}set{_onSnapshot=value;}}

	/// <summary>
	/// 快照删除回调
	/// </summary>
	public syvelinGui3dCameraSnapshotProEvent onDeleteSnapshotCallback			{get{return _onDeleteSnapshot;}set{_onDeleteSnapshot=value;}}

	/// <summary>
	/// 播放
	/// </summary>
	public void Play()
	{
		// Lazily builds the texture for the device chosen in onAwake or onFrontFacing, so Play
		// works without any prior setup.
		if(_webCamTexture==null)
		{
			create_webtexture();
		}
		if(!_webCamTexture.isPlaying)
		{
			_webCamTexture.Play();
		}
	}
	/// <summary>
	/// Tracks whether the size callback has fired for the current run; Pause, Stop and a device
	/// switch clear it so the next frame fires it again.
	/// </summary>
	private bool _bFirst = false;

	/// <summary>
	/// 暂停播放
	/// </summary>
	public void Pause()
	{
		_bFirst = false;
		if(_webCamTexture!=null && _webCamTexture.isPlaying)
		{
			_webCamTexture.Pause();
		}
	}

	/// <summary>
	/// 停止播放
	/// </summary>
	public void Stop()
	{
		_bFirst = false;
		if(_webCamTexture!=null)
		{
			// Stops capture but keeps the texture, so a later Play reuses the same device.
			_webCamTexture.Stop();
		}
	}

	/// <summary>
	/// 创建2Dtexture
	/// </summary>
	/// <param name="scale">缩放尺寸</param>
	/// <param name="filterMode">过滤模式</param>
	public Texture2D CreateTexture2D(float scale=1f, syvelinImageUtility.ImageFilterMode filterMode = syvelinImageUtility.ImageFilterMode.Average)
	{
		// Returns null while no camera texture exists; scale and filter go to
		// syvelinImageUtility.ResizeTexture.
		return create_texture2d_from_webcamtexture(scale, filterMode);
	}

	/// <summary>
	/// 获取一个值,该值指示此实例是否正在播放。
	/// </summary>
	public bool isInPlay													{get{ return _webCamTexture!=null && _webCamTexture.isPlaying;}}

    /// <summary>
    /// 由Awake()调用
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
		_behaviour = behaviour;
		GameObject	oContainerObj	= _behaviour.gameObject;

		_baseItem	= new syvelinGui3dItem();
		// The BoxCollider on the container is passed in; the item's screen, layer, size and
		// transparency events are routed to this controller below.
		_baseItem.Init(oContainerObj, oContainerObj.GetComponent<BoxCollider>(), this);

		_baseItem.onScreenChangedCallback	+= this.onScreenChanged;
		_baseItem.onLayerChangedCallback	+= this.onLayerChanged;
		_baseItem.onSizeChangedCallback		+= this.onSizeChanged;
		_baseItem.onTransparencyCallback	+= this.onTransparencyChanged;
		_baseItem.mesh.color	= syvelin.Unity.Gui.System.skin.backgroundColor;		

		Vector3		oPosition		= new Vector3(0,0,-0.001f);
		_textItem	= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name				= "_textItem";
		_textItem.text							= string.Empty;
		_textItem.overflow						= false;
		_textItem.anchor						= TextAnchor.MiddleCenter;
		_textItem.color							= syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent		= oContainerObj.transform;
		_textItem.gameObject.transform.localPosition= oPosition;

		oPosition.z							-=0.001f;
		_image								= syvelin.Unity.Gui.System.CreateImage();
		_image.item.name					= "_cameraFrontFacingImage";
		_image.letterBox					= true;
		_image.item.transform.parent		= oContainerObj.transform;
		_image.item.transform.localPosition	= oPosition;


		_cameraFrontFacing							= msFactory.CreateCustomButton();
		_cameraFrontFacing.item.name				= "_cameraFrontFacingButton";
		_cameraFrontFacing.text.overflow			= false;
		_cameraFrontFacing.text.text				= string.Empty;
		// Toggle button whose selected state picks the front camera; it starts disabled and is
		// enabled only if a front-facing device is found below.
		_cameraFrontFacing.button.toggle			= true;
		_cameraFrontFacing.button.disable			= true;
		_cameraFrontFacing.item.transform.parent	= oContainerObj.transform;
		_cameraFrontFacing.item.transform.localPosition= oPosition;
		_cameraFrontFacing.button.onClickedCallback += onFrontFacing;
		// Selected and LongDown use skin colour A; NotSelected and Disable use colour B.
		_cameraFrontFacing.button.onGfxStateCallback+= delegate(syvelinIGui3dButtonProController sender, 
		    syvelinGui3dButtonProController.EGfxState eState)
		    {
			    switch(eState)
			    {
                    case syvelinGui3dButtonProController.EGfxState.Selected:
					    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        break;
                    case syvelinGui3dButtonProController.EGfxState.LongDown:
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        break;
                    case syvelinGui3dButtonProController.EGfxState.NotSelected:
					    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
					    break;
				    case syvelinGui3dButtonProController.EGfxState.Disable:
					    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
					    break;
			    }
		    };
		_cameraFrontFacing.icon.item.mesh.texture	= syvelin.Unity.Gui.System.skin.eveSwitchCameraTexture;
		_cameraFrontFacing.icon.item.mesh.color	= Color.white;
		_cameraFrontFacing.item.mesh.texture		= syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_cameraFrontFacing.item.mesh.color		= syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_cameraFrontFacing.item.mesh.Update();
		_cameraFrontFacing.icon.item.mesh.Update();


		_cameraDeleteSnapshot							= msFactory.CreateCustomButton();
		_cameraDeleteSnapshot.item.name					= "_cameraDeleteSnapshot";
		_cameraDeleteSnapshot.text.overflow				= false;
		_cameraDeleteSnapshot.text.text					= string.Empty;
		_cameraDeleteSnapshot.button.toggle				= false;
		_cameraDeleteSnapshot.button.disable		    = false;
		_cameraDeleteSnapshot.item.transform.parent		= oContainerObj.transform;
		_cameraDeleteSnapshot.item.transform.localPosition= oPosition;
		//删除Snpashot按钮事件
		_cameraDeleteSnapshot.button.onClickedCallback		+= onDeleteSnapshot;
		_cameraDeleteSnapshot.button.onGfxStateCallback+= delegate(syvelinIGui3dButtonProController sender, 
		    syvelinGui3dButtonProController.EGfxState eState)
		    {
			    switch(eState)
			    {
                    case syvelinGui3dButtonProController.EGfxState.Selected:
					    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        break;
                    case syvelinGui3dButtonProController.EGfxState.LongDown:
                        sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        break;
                    case syvelinGui3dButtonProController.EGfxState.NotSelected:
					    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
					    break;
				    case syvelinGui3dButtonProController.EGfxState.Disable:
					    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
					    break;
			    }
		    };
		_cameraDeleteSnapshot.icon.item.mesh.texture	= syvelin.Unity.Gui.System.skin.trashTexture;
		_cameraDeleteSnapshot.icon.item.mesh.Update();
		_cameraDeleteSnapshot.icon.item.mesh.color	= Color.white;
		_cameraDeleteSnapshot.item.mesh.texture		= syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_cameraDeleteSnapshot.item.mesh.color		= syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_cameraDeleteSnapshot.item.mesh.Update();
		_cameraDeleteSnapshot.icon.item.mesh.Update();

		//快照按钮	camera texture
		_cameraSnapshot							= msFactory.CreateCustomButton();
		_cameraSnapshot.item.name				= "_cameraSnapshot";
		_cameraSnapshot.text.overflow			= false;
		_cameraSnapshot.text.text				= string.Empty;
		_cameraSnapshot.button.toggle			= false;
		_cameraSnapshot.item.transform.parent	= oContainerObj.transform;
		_cameraSnapshot.item.transform.localPosition= oPosition;
		_cameraSnapshot.button.onClickedCallback+= onSnapshot;
		// Red when pressed, darker red at rest, grey when disabled; the label colour flips between
		// white and black to match.
		_cameraSnapshot.button.onGfxStateCallback+= delegate(syvelinIGui3dButtonProController sender, 
		    syvelinGui3dButtonProController.EGfxState eState)
		    {
			    switch(eState)
			    {
                    case syvelinGui3dButtonProController.EGfxState.Selected:
					    sender.item.mesh.color = Color.red;
						    sender.text.color = Color.white;
				    	    sender.text.Update();
					    break;
                    case syvelinGui3dButtonProController.EGfxState.LongDown:
                        sender.item.mesh.color = Color.red;
                        break;
                    case syvelinGui3dButtonProController.EGfxState.NotSelected:
					    sender.item.mesh.color = Color.red*0.8f;
						    sender.text.color = Color.black;
				    	    sender.text.Update();
					    break;
				    case syvelinGui3dButtonProController.EGfxState.Disable:
					    sender.item.mesh.color = Color.gray;
					    sender.text.color = new Color(0.8f,0.8f,0.8f,1f);
					    break;
			    }
		    };
		_cameraSnapshot.icon.item.mesh.texture	= syvelin.Unity.Gui.System.skin.eveCameraTexture;
		_cameraSnapshot.icon.item.mesh.color		= Color.white;
		_cameraSnapshot.item.mesh.texture		= null;
		_cameraSnapshot.item.mesh.Update();
		_cameraSnapshot.icon.item.mesh.Update();

		// Both borders are children of the image, so they move with it; their size and position
		// are recomputed in update_presentation.
		GameObject	oUpBorderContainerObj			= new GameObject("_upBorder");
		oUpBorderContainerObj.transform.parent		= _image.item.transform;
		oUpBorderContainerObj.transform.localPosition	= oPosition;
		
		_upBorder.Init(oUpBorderContainerObj);
		_upBorder.color = new Color32(0,0,0, 150);
		_upBorder.size	= item.size;
		_upBorder.Update();

		GameObject	oDownBorderContainerObj			= new GameObject("_downBorder");
		oDownBorderContainerObj.transform.parent	= _image.item.transform;
		oDownBorderContainerObj.transform.localPosition	= oPosition;
		
		_downBorder.Init(oDownBorderContainerObj);
		_downBorder.color = new Color32(0,0,0, 150);
		_downBorder.size	= item.size;
		_downBorder.Update();
		


		_zHeight	= oPosition.z;

        //获取所有可用device
		WebCamDevice[]	arrWebCamDevice	= WebCamTexture.devices;
		// When several devices share a facing, the last one listed wins for that facing.
		for(int iWebCamDevice=0; iWebCamDevice<arrWebCamDevice.Length; ++iWebCamDevice)
		{
			if(arrWebCamDevice[iWebCamDevice].isFrontFacing)
			{
				_deviceNameFront					= arrWebCamDevice[iWebCamDevice].name;
				_cameraFrontFacing.button.disable		= false;
			}
			else
			{
				_deviceNameBack						= arrWebCamDevice[iWebCamDevice].name;
			}
		}
		// The back camera is preferred; the front one is used only when no back camera exists.
		if(!string.IsNullOrEmpty(_deviceNameBack))
		{
			_deviceName								= _deviceNameBack;
		}
		else
		{
			_deviceName								= _deviceNameFront;
		}

		// Relays out on the first frame so the letterbox size from the real texture is used.
		// Assigning onImageWebCamChangeSize later replaces this handler, while += keeps it.
		onImageWebCamChangeSize	+= delegate(syvelinIGui3dCameraSnapshotProController sender) 
		{
            update_presentation();
        };
	}
	
    /// <summary>
    /// 由OnDestroy()调用
    /// </summary>
    public void onDestroy()
    {
		// Stops and frees the camera texture before the meshes are released.
		destroy_webtexture();
		_upBorder.Term();
		_downBorder.Term();
		_textItem.Term();
		_baseItem.Term();

	}
	
    /// <summary>
    /// 每帧更新
    /// </summary>
    public void onUpdate()
    {
		if(_webCamTexture!=null)
		{
			if(_webCamTexture.isPlaying)
			{
				// Work is done only on frames that carry new camera data, not on every Unity
				// frame.
				if(_webCamTexture.didUpdateThisFrame)
				{
					if(_bFirst==false)
					{
						_bFirst = true;
						if(_onImageWebCamChangeSize!=null)
						{
							_onImageWebCamChangeSize(this);
						}
					}
					// Feeds the device's rotation angle to the image before layout, because
					// update_presentation reads imageRotation to size the borders.
					_image.imageRotation	= _webCamTexture.videoRotationAngle;
					_image.Update();
					update_presentation();
				}
			}
		}
    }

    private void onScreenChanged(float w, float h)
	{
	    update_presentation();
	}
	
    /// <summary>
    /// Copies the container's new layer onto every child object, so all of them stay visible to the
    /// same cameras.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
		GameObject	ccc	= _downBorder.gameObject;
		_textItem.gameObject.layer			= oObj.layer;
		_cameraDeleteSnapshot.item.layer	= oObj.layer;
		_cameraFrontFacing.item.layer		= oObj.layer;
		_cameraSnapshot.item.layer			= oObj.layer;
		_image.item.layer					= oObj.layer;
		_upBorder.gameObject.layer			= oObj.layer;
		ccc.layer							= oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
	    update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
		_textItem.transparency						= transparency;
		_cameraDeleteSnapshot.item.transparency		= transparency;
		_cameraFrontFacing.item.transparency		= transparency;

		_upBorder.transparency	= _downBorder.transparency	= transparency;
	}

	/// <summary>
	/// Toggle on selects the front camera and toggle off selects the back one. An empty front name
	/// falls back to the back device, and the texture is rebuilt and started at once.
	/// </summary>
	private void onFrontFacing(syvelinIGui3dButtonProController sender)
	{
		if(sender.selected)
		{
			_deviceName	= _deviceNameFront;
		}
		else
		{
			_deviceName = _deviceNameBack;
		}
		if(string.IsNullOrEmpty(_deviceName))
		{
			_deviceName = _deviceNameBack;
		}
		create_webtexture();
		if(_webCamTexture!=null)
		{
			if(_webCamTexture.isPlaying==false)
			{
				_webCamTexture.Play();
			}
		}
		// Cleared after the rebuild so the new device's first frame raises the size callback
		// again.
		_bFirst = false;
	}

	/// <summary>
	/// Snapshot clicks are ignored until Play or a camera switch has created the texture.
	/// </summary>
	private void onSnapshot(syvelinIGui3dButtonProController sender)
	{
		if(_webCamTexture!=null)
		{
			if(_onSnapshot!=null)
			{
				_onSnapshot(this);
			}
		}
	}

	private void onDeleteSnapshot(syvelinIGui3dButtonProController sender)
	{
		if(_onDeleteSnapshot!=null)
		{
			_onDeleteSnapshot(this);
		}
	}


	private void destroy_webtexture()
	{
		if(_webCamTexture!=null)
		{
			_webCamTexture.Stop();
			// Stop comes first, so the device is released before the texture object is destroyed.
			GameObject.Destroy(_webCamTexture);
			_webCamTexture = null;
		}
	}

	private void create_webtexture()
	{
		destroy_webtexture();
		// Requests half the screen resolution at 30 fps, then hands the texture to the image for
		// display. The device may return a different size, which is why the size callback waits
		// for the first frame.
		_webCamTexture	= new WebCamTexture(_deviceName, Screen.width/2, Screen.height/2, 30);
		_image.imageWebCam			= _webCamTexture;
	}

	private Texture2D create_texture2d_from_webcamtexture(float scale, syvelinImageUtility.ImageFilterMode filterMode)
	{
Texture2D	t = null;
		if(_webCamTexture!=null)
		{
			t = syvelinImageUtility.ResizeTexture(_webCamTexture.GetPixels(), _webCamTexture.width, _webCamTexture.height, scale, filterMode);
		}
		return t;
	}

	/// <summary>
	/// Layout with y growing negative downward. Example with a 300×400 item and a row height of 60:
	/// the image is 300×340, and the buttons are each 100×60 at x 0, 100 and 200, with y -340. For
	/// a 0.4 band, each border is 340/2−0.2 = 169.8 high, placed at y 0 and y −170.2.
	/// </summary>
	private void update_presentation()
	{
	    Vector3 oSize	= _baseItem.size;

		_textItem.containerSize	= oSize;
		_textItem.Update();

		// The image fills the item minus one bottom row, which holds the buttons.
		_image.item.size							= new Vector3(oSize.x, _baseItem.size.y-msUtility.CalculateHeightRow(0));
		Vector3 oImageLocalPos						= _image.item.transform.localPosition;
		oImageLocalPos.x		= 0;
		oImageLocalPos.y		= 0;
		_image.item.transform.localPosition			= oImageLocalPos;

		// Below this point oSize is reused as the size of one button cell: a third of the width,
		// one row high.
		oSize.x			*= 1f/3f;
		oSize.y			= msUtility.CalculateHeightRow(0);

		//按照穿插,按钮以与文本相同的底行对齐
		_cameraSnapshot.item.size					= 
		_cameraFrontFacing.item.size				= 
		_cameraDeleteSnapshot.item.size				= oSize;
		//按钮在左侧
		Vector3 oLocalPos							= _cameraFrontFacing.item.transform.localPosition;
		oLocalPos.x									= 0;
		oLocalPos.y									= -(_baseItem.size.y - oSize.y);
		_cameraFrontFacing.item.transform.localPosition= oLocalPos;
		//穿插在中间
		oLocalPos.x									= oSize.x;
		_cameraSnapshot.item.transform.localPosition= oLocalPos;
		//按钮在右侧
		oLocalPos.x									+= oSize.x;
		_cameraDeleteSnapshot.item.transform.localPosition	=oLocalPos;

		// All three icon scales come from the front-facing button's size, which is valid because
		// the three buttons are given the same size just above.
		_cameraFrontFacing.icon.item.mesh.scale			= msUtility.CalculateScale(_cameraFrontFacing.item.size, 0.75f);
		_cameraFrontFacing.icon.item.mesh.Update();
		_cameraDeleteSnapshot.icon.item.mesh.scale			= msUtility.CalculateScale(_cameraFrontFacing.item.size, 0.75f);
		_cameraDeleteSnapshot.icon.item.mesh.Update();
		_cameraSnapshot.icon.item.mesh.scale			= msUtility.CalculateScale(_cameraFrontFacing.item.size, 0.75f);
		_cameraSnapshot.icon.item.mesh.Update();

float w	= _image.imageLetterBoxSize.x;
// When the feed is turned a quarter turn, the letterbox's y extent is what lies across the screen,
// so it sets the border width.
if(_image.imageRotation==90 || _image.imageRotation==270)
{
	w = _image.imageLetterBoxSize.y;
}
		// Each border covers half of the image height left over once the visible band is taken
		// away, so the band stays vertically centred in the image.
		_upBorder.size	= new Vector3(w, _image.item.size.y/2-_visibleArea.y/2);
		// Centred horizontally over the item and placed just in front of the image's z.
		_upBorder.gameObject.transform.localPosition	= new Vector3((_baseItem.size.x - _upBorder.size.x)/2, 0, _image.zHeight-0.001f);
		_upBorder.Update();

		_downBorder.size	= _upBorder.size;
		_downBorder.gameObject.transform.localPosition	= new Vector3((_baseItem.size.x - _upBorder.size.x)/2, -(_image.item.size.y-_downBorder.size.y), _image.zHeight-0.001f);
		_downBorder.Update();
	}

	/// <summary>
	/// Changes the height of the uncovered band and applies it at once.
	/// </summary>
	public void							setVisibleArea	(Vector2 size)
	{
		_visibleArea = size;
		update_presentation();
	}

	/// <summary>
	/// Grabs the whole screen synchronously. With bVisibleArea it copies only the uncovered band,
	/// otherwise the full capture; the caller owns the returned texture.
	/// </summary>
	public Texture2D GetSnapshot(bool bVisibleArea=true)
	{
		Texture2D			tex		= _captureUtility.GetScreenshot(CaptureMethod.RenderToTex_Synch);
		Texture2D			texDest = null;
if(bVisibleArea)
{
	// GUI units are turned into pixels by dividing by mainCamera.pixelSize. Since texture pixel
	// rows start at the bottom, the band starts one button row plus one border height up from the
	// bottom edge.
	float	fX			= (_baseItem.size.x-_upBorder.size.x)/2/syvelin.Unity.Gui.System.mainCamera.pixelSize.x;
	float	fY			= (_upBorder.size.y+msUtility.CalculateHeightRow(0))/syvelin.Unity.Gui.System.mainCamera.pixelSize.y;
	float	fHeight		= _visibleArea.y/syvelin.Unity.Gui.System.mainCamera.pixelSize.y;
	float	fWidth		= _upBorder.size.x/syvelin.Unity.Gui.System.mainCamera.pixelSize.x;

		// Fractional pixel values are truncated by the int casts, so the crop can be up to one
		// pixel smaller than the band.
		Color[]		coloreg	= tex.GetPixels((int)fX, (int)fY, (int)fWidth, (int)fHeight);
		texDest				= new Texture2D((int)fWidth, (int)fHeight, TextureFormat.RGB24, false);
		texDest.SetPixels(coloreg);
		texDest.Apply();
}
else
{
		texDest					= new Texture2D(tex.width, tex.height);
	    texDest.SetPixels(tex.GetPixels());
		texDest.Apply();
}
// Frees the temporary capture after its pixels have been copied into texDest.
UnityEngine.Object.Destroy(tex);

        return texDest;
	}
}
