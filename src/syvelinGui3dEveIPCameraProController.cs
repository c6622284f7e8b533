using UnityEngine;

/// <summary>
/// Eve IP camera: shows, letter boxed, the texture MediaStreamManager streams into it (setImage).
/// Until the first frame it shows the camera icon and a loader; when the loader times out
/// before a frame came it shows the error image instead.
/// </summary>
public class syvelinGui3dEveIPCameraProController : syvelinIGui3dEveIPCameraProController, syvelinIGui3dBaseController
{
    #region member
    private MonoBehaviour _behaviour = null;
    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    private syvelinIGui3dButtonProController _image = null;
    private syvelinIGui3dButtonProController _icon = null;
    private syvelinIGui3dButtonProController _error = null;
    private syvelinIGui3dLoaderProController _loader = null;
    private float _zHeight;

    private Texture2D _cameraTexture = null;

    private bool _loaderIsHide = false;
    private bool _errorOnLoadCamera = false;
    /// <summary>
    /// Seconds the loader waits for the first frame.
    /// </summary>
    private float _loaderTimeout = 10.0f;

    private bool _isHide = false;
    private bool _isDisable = false;
    private bool _isTimerMode = false;

    private syvelinGui3dEveIPCameraProControllerEvent _onDestroyCamera = null;
    private syvelinGui3dEveIPCameraProControllerEvent _onClickCamera = null;
    //this is dispatch when Row click is performed
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
    #endregion

    #region syvelinIGui3dBaseController
    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    public float zHeight
    {
        get { return _zHeight; }
    }

    public void Update()
    {
        update_presentation();
    }
    #endregion

    #region properties
    public void setImage(Texture2D texture)
    {
        _cameraTexture = texture;
        _image.item.mesh.texture = texture;

        update_presentation();
    }

    public Texture2D cameraTexture
    {
        get { return _cameraTexture; }
    }

    /// <summary>
    /// Shows the loader and waits for the first frame.
    /// </summary>
    public void ShowLoader()
    {
        _loaderIsHide = false;
        _errorOnLoadCamera = false;

        update_presentation();

        _loader.SetTimeout(_loaderTimeout);
    }

    public void HideLoader()
    {
        _loaderIsHide = true;

        update_presentation();
    }

    public bool loaderIsHide
    {
        get { return _loaderIsHide; }
        set
        {
            _loaderIsHide = value;
            update_presentation();
        }
    }

    /// <summary>
    /// No frame came before the loader timeout.
    /// </summary>
    public bool errorOnLoadCamera
    {
        get { return _errorOnLoadCamera; }
    }

    public void HideError()
    {
        _errorOnLoadCamera = false;

        update_presentation();
    }

    public bool IsHide
    {
        get { return _isHide; }
        set
        {
            if (_isHide != value)
            {
                _isHide = value;
                update_presentation();
            }
        }
    }

    public bool IsDisable
    {
        get { return _isDisable; }
        set
        {
            if (_isDisable != value)
            {
                _isDisable = value;
                update_presentation();
            }
        }
    }

    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; }
    }

    /// <summary>
    /// The icon shown while the camera has no image.
    /// </summary>
    public void setIcon(IconModel icon)
    {
        if (icon != null)
        {
            _icon.item.mesh.texture = icon.Icon;
            _icon.item.mesh.textureSize = icon.IconTextureSize;
            _icon.item.mesh.textureOffset = icon.IconTextureOffset;
            _icon.item.mesh.color = icon.IconTextureColor;
            _icon.item.mesh.Update();
        }
    }
    #endregion

    #region callbacks
    public syvelinGui3dEveIPCameraProControllerEvent onDestroyCamera
    {
        get { return _onDestroyCamera; }
        set { _onDestroyCamera = value; }
    }

    public syvelinGui3dEveIPCameraProControllerEvent onClickCamera
    {
        get { return _onClickCamera; }
        set { _onClickCamera = value; }
    }

    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }
    #endregion

    #region lifeCycle
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject oObj = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.selectionCallbacks.onClickedCallback += onClicked;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

        Vector3 pos = new Vector3(0f, 0f, -0.001f);

        // camera image
        _image = create_picture("_image", pos);
        _image.item.mesh.color = Color.white;

        // icon while the camera has no image
        _icon = create_picture("_icon", pos);
        _icon.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCameraTexture;
        _icon.item.mesh.color = Color.white;

        pos.z -= 0.001f;

        // error when no frame came
        _error = create_picture("_error", pos);
        _error.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveErrorTexture;
        _error.item.mesh.color = Color.white;

        _loader = syvelin.Unity.Gui.System.CreateLoader();
        _loader.item.name = "_loader";
        _loader.item.transform.parent = oObj.transform;
        _loader.item.transform.localPosition = pos;
        _loader.onTimeoutCallback = onLoaderTimeout;

        pos.z -= 0.001f;

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = pos;

        _zHeight = pos.z;

        ShowLoader();
    }

    public void onDestroy()
    {
        if (_onDestroyCamera != null)
        {
            _onDestroyCamera(this);
        }

        _textItem.Term();
        _baseItem.Term();
    }
    #endregion

    #region internal methods
    /// <summary>
    /// A not interactive button showing a texture, child of this item.
    /// </summary>
    private syvelinIGui3dButtonProController create_picture(string name, Vector3 pos)
    {
        syvelinIGui3dButtonProController picture = syvelin.Unity.Gui.System.CreateButton();
        picture.item.name = name;
        picture.text.text = string.Empty;
        picture.text.Update();
        picture.item.isInteractive = false;
        picture.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            // keeps the colors of the texture
        };
        picture.item.transform.parent = _baseItem.transform;
        picture.item.transform.localPosition = pos;
        picture.item.mesh.texture = null;
        return picture;
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _image.item.layer = oObj.layer;
        _icon.item.layer = oObj.layer;
        _error.item.layer = oObj.layer;
        _loader.item.layer = oObj.layer;
        _textItem.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _image.item.transparency = _icon.item.transparency = _error.item.transparency = transparency;
        _loader.item.transparency = _textItem.transparency = transparency;
    }

    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (!_isTimerMode)
        {
            if (_onClickCamera != null)
            {
                _onClickCamera(this);
            }
        }
        else
        {
            //for dispatch event Click completed
            if (_onClickComponentCallback != null)
            {
                _onClickComponentCallback();
            }
        }
    }

    private void onLoaderTimeout(syvelinIGui3dLoaderProController sender)
    {
        if (!_loaderIsHide)
        {
            _errorOnLoadCamera = true;

            update_presentation();
        }
    }

    private void update_presentation()
    {
        Vector3 size = _baseItem.size;

        _textItem.containerSize = size;
        _textItem.Update();

        // camera image, letter boxed and centred
        if (_cameraTexture != null)
        {
            Vector3 imageSize = syvelinMathUtility.LetterBox(size, new Vector3(_cameraTexture.width, _cameraTexture.height, 0f));
            _image.item.size = imageSize;
            _image.item.transform.localPosition = new Vector3((size.x - imageSize.x) * 0.5f,
                                                              (size.y - imageSize.y) * -0.5f,
                                                              _image.item.transform.localPosition.z);
            _image.item.mesh.Update();
        }

        // icon, error and loader: a centred square
        float dim = Mathf.Min(size.x, size.y) * 0.5f;
        Vector3 squareSize = new Vector3(dim, dim, 0f);
        Vector3 pos = new Vector3((size.x - dim) * 0.5f, (size.y - dim) * -0.5f, 0f);

        _icon.item.size = squareSize;
        pos.z = _icon.item.transform.localPosition.z;
        _icon.item.transform.localPosition = pos;
        _icon.item.mesh.Update();

        _error.item.size = squareSize;
        pos.z = _error.item.transform.localPosition.z;
        _error.item.transform.localPosition = pos;
        _error.item.mesh.Update();

        _loader.item.size = squareSize;
        pos.z = _loader.item.transform.localPosition.z;
        _loader.item.transform.localPosition = pos;
        _loader.Update();

        _image.item.isActive = _cameraTexture != null;
        _icon.item.isActive = _cameraTexture == null && !_errorOnLoadCamera;
        _error.item.isActive = _errorOnLoadCamera;
        _loader.item.isActive = !_loaderIsHide && !_errorOnLoadCamera;

        _image.item.mesh.isTrasparent = _isHide;
        _icon.item.mesh.isTrasparent = _isHide;

        if (_isDisable)
        {
            _image.item.transparency = 0.5f;
            _baseItem.isInteractive = false;
        }
        else
        {
            _image.item.transparency = _baseItem.transparency;
            _baseItem.isInteractive = true;
        }
    }
    #endregion
}
