using UnityEngine;

/// <summary>
/// Eve image: a background item, an image (a not interactive button, imageItem) and a text.
/// The image shows image, or imageSelected while the item is down or while a switch is on.
/// The selection of the background fires the callbacks with the image ID.
/// </summary>
public class syvelinGui3dEveImageProController : syvelinIGui3dEveImageProController, syvelinIGui3dBaseController
{
    #region member
    private MonoBehaviour _behaviour = null;
    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    private syvelinIGui3dButtonProController _imageItem = null;
    private float _zHeight;

    private bool _letterBox = false;

    private Color _imageColor = Color.white;
    private Vector3 _imageScale = Vector3.one;
    private Texture2D _image = null;
    private Vector3 _imageTextureOffset = Vector3.zero;
    private Vector3 _imageTextureSize = Vector3.one;

    private Color _imageSelectedColor = Color.white;
    private Vector3 _imageSelectedScale = Vector3.one;
    private Texture2D _imageSelected = null;
    private Vector3 _imageSelectedTextureOffset = Vector3.zero;
    private Vector3 _imageSelectedTextureSize = Vector3.one;

    /// <summary>
    /// The image item shows the selected image.
    /// </summary>
    private bool _showSelected = false;

    private bool _isSwitch = false;
    private bool _switchState = false;

    private int _id = -1;

    private syvelinGui3dImageProEvent _onDownCallback;
    private syvelinGui3dImageProEvent _onLongDownCallback;
    private syvelinGui3dImageProEvent _onClickedCallback;
    private syvelinGui3dImageProEvent _onLostClickCallback;
    private syvelinGui3dImageProEvent _onUpCallback;
    private syvelinGui3dImageProEvent _onSelectCallback;
    private syvelinGui3dImageProEvent _onDisableCallback;
    private syvelinGui3dImageProGfxEvent _onGfxStateCallback;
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
    /// <summary>
    /// The image keeps the proportions of its texture inside the item.
    /// </summary>
    public bool letterBox
    {
        get { return _letterBox; }
        set
        {
            _letterBox = value;
            update_presentation();
        }
    }

    public Color backgroundColor
    {
        get { return _baseItem.mesh.color; }
        set { _baseItem.mesh.color = value; }
    }

    public Color imageColor
    {
        get { return _imageColor; }
        set
        {
            _imageColor = value;
            if (!_showSelected)
            {
                _imageItem.item.mesh.color = value;
            }
        }
    }

    public Vector3 imageScale
    {
        get { return _imageScale; }
        set
        {
            _imageScale = value;
            update_presentation();
        }
    }

    public Texture2D image
    {
        get { return _image; }
        set
        {
            _image = value;
            if (!_showSelected)
            {
                _imageItem.item.mesh.texture = value;
                update_presentation();
            }
        }
    }

    public Vector3 imageTextureOffset
    {
        get { return _imageTextureOffset; }
        set
        {
            _imageTextureOffset = value;
            if (!_showSelected)
            {
                _imageItem.item.mesh.textureOffset = value;
            }
        }
    }

    public Vector3 imageTextureSize
    {
        get { return _imageTextureSize; }
        set
        {
            _imageTextureSize = value;
            if (!_showSelected)
            {
                _imageItem.item.mesh.textureSize = value;
                update_presentation();
            }
        }
    }

    public Color imageSelectedColor
    {
        get { return _imageSelectedColor; }
        set
        {
            _imageSelectedColor = value;
            if (_showSelected)
            {
                _imageItem.item.mesh.color = value;
            }
        }
    }

    /// <summary>
    /// Scale of the selected image, relative to imageScale.
    /// </summary>
    public Vector3 imageSelectedScale
    {
        get { return _imageSelectedScale; }
        set
        {
            _imageSelectedScale = value;
            update_presentation();
        }
    }

    public Texture2D imageSelected
    {
        get { return _imageSelected; }
        set
        {
            _imageSelected = value;
            if (_showSelected)
            {
                _imageItem.item.mesh.texture = value;
                update_presentation();
            }
        }
    }

    public Vector3 imageSelectedTextureOffset
    {
        get { return _imageSelectedTextureOffset; }
        set
        {
            _imageSelectedTextureOffset = value;
            if (_showSelected)
            {
                _imageItem.item.mesh.textureOffset = value;
            }
        }
    }

    public Vector3 imageSelectedTextureSize
    {
        get { return _imageSelectedTextureSize; }
        set
        {
            _imageSelectedTextureSize = value;
            if (_showSelected)
            {
                _imageItem.item.mesh.textureSize = value;
                update_presentation();
            }
        }
    }

    /// <summary>
    /// A switch changes its state on click and shows the selected image while on.
    /// </summary>
    public bool isSwitch
    {
        get { return _isSwitch; }
        set { _isSwitch = value; }
    }

    public void SetSwitchState(bool state)
    {
        bool changed = _switchState != state;
        _switchState = state;

        if (_isSwitch)
        {
            if (_switchState)
            {
                set_state(syvelinGui3dButtonProController.EGfxState.Selected);
            }
            else
            {
                set_state(syvelinGui3dButtonProController.EGfxState.NotSelected);
            }
        }

        if (changed && _onSelectCallback != null)
        {
            _onSelectCallback(this, _id);
        }
    }

    public syvelinIGui3dButtonProController imageItem
    {
        get { return _imageItem; }
    }

    public int ID
    {
        get { return _id; }
        set { _id = value; }
    }
    #endregion

    #region callbacks
    public syvelinGui3dImageProEvent onDownCallback
    {
        get { return _onDownCallback; }
        set { _onDownCallback = value; }
    }

    /// <summary>
    /// The long down is enabled while this callback is set.
    /// </summary>
    public syvelinGui3dImageProEvent onLongDownCallback
    {
        get { return _onLongDownCallback; }
        set
        {
            _onLongDownCallback = value;
            _baseItem.selectionCallbacks.enableLongDown = value != null;
        }
    }

    public syvelinGui3dImageProEvent onClickedCallback
    {
        get { return _onClickedCallback; }
        set { _onClickedCallback = value; }
    }

    public syvelinGui3dImageProEvent onLostClickCallback
    {
        get { return _onLostClickCallback; }
        set { _onLostClickCallback = value; }
    }

    public syvelinGui3dImageProEvent onUpCallback
    {
        get { return _onUpCallback; }
        set { _onUpCallback = value; }
    }

    public syvelinGui3dImageProEvent onSelectCallback
    {
        get { return _onSelectCallback; }
        set { _onSelectCallback = value; }
    }

    public syvelinGui3dImageProEvent onDisableCallback
    {
        get { return _onDisableCallback; }
        set { _onDisableCallback = value; }
    }

    /// <summary>
    /// When set, it draws the states instead of the image.
    /// </summary>
    public syvelinGui3dImageProGfxEvent onGfxStateCallback
    {
        get { return _onGfxStateCallback; }
        set { _onGfxStateCallback = value; }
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
        _baseItem.onInteractiveCallback += onInteractiveChanged;
        _baseItem.selectionCallbacks.onDownCallback += onDown;
        _baseItem.selectionCallbacks.onLongDownCallback += onLongDown;
        _baseItem.selectionCallbacks.onClickedCallback += onClicked;
        _baseItem.selectionCallbacks.onLostClickCallback += onLostClick;
        _baseItem.selectionCallbacks.onUpCallback += onUp;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

        Vector3 pos = new Vector3(0f, 0f, -0.001f);

        _imageItem = syvelin.Unity.Gui.System.CreateButton();
        _imageItem.item.name = "_imageItem";
        _imageItem.text.text = string.Empty;
        _imageItem.text.Update();
        _imageItem.item.isInteractive = false;
        _imageItem.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            // the image draws its own states
        };
        _imageItem.item.transform.parent = oObj.transform;
        _imageItem.item.transform.localPosition = pos;
        _imageItem.item.mesh.texture = _image;
        _imageItem.item.mesh.color = _imageColor;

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
    }

    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }
    #endregion

    #region internal methods
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _imageItem.item.layer = oObj.layer;
        _textItem.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _imageItem.item.transparency = _textItem.transparency = transparency;
    }

    private void onInteractiveChanged(bool bInteractive)
    {
        if (bInteractive)
        {
            if (_isSwitch && _switchState)
            {
                set_state(syvelinGui3dButtonProController.EGfxState.Selected);
            }
            else
            {
                set_state(syvelinGui3dButtonProController.EGfxState.NotSelected);
            }
        }
        else
        {
            set_state(syvelinGui3dButtonProController.EGfxState.Disable);
        }

        if (_onDisableCallback != null)
        {
            _onDisableCallback(this, _id);
        }
    }

    private void onDown(syvelinSelectionManager.SelectionData oData)
    {
        if (!_isSwitch)
        {
            set_state(syvelinGui3dButtonProController.EGfxState.Selected);
        }

        if (_onDownCallback != null)
        {
            _onDownCallback(this, _id);
        }
    }

    private void onLongDown(syvelinSelectionManager.SelectionData oData)
    {
        set_state(syvelinGui3dButtonProController.EGfxState.LongDown);

        if (_onLongDownCallback != null)
        {
            _onLongDownCallback(this, _id);
        }
    }

    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_isSwitch)
        {
            SetSwitchState(!_switchState);
        }

        if (_onClickedCallback != null)
        {
            _onClickedCallback(this, _id);
        }
    }

    private void onLostClick(syvelinSelectionManager.SelectionData oData)
    {
        if (_onLostClickCallback != null)
        {
            _onLostClickCallback(this, _id);
        }
    }

    private void onUp(syvelinSelectionManager.SelectionData oData)
    {
        if (!_isSwitch)
        {
            set_state(syvelinGui3dButtonProController.EGfxState.NotSelected);
        }

        if (_onUpCallback != null)
        {
            _onUpCallback(this, _id);
        }
    }

    private void set_state(syvelinGui3dButtonProController.EGfxState eState)
    {
        if (_onGfxStateCallback != null)
        {
            _onGfxStateCallback(this, eState);
        }
        else
        {
            switch (eState)
            {
                case syvelinGui3dButtonProController.EGfxState.Selected:
                    if (_imageSelected != null)
                    {
                        show_image(true);
                    }
                    _imageItem.item.transparency = _baseItem.transparency;
                    break;
                case syvelinGui3dButtonProController.EGfxState.NotSelected:
                    if (_showSelected)
                    {
                        show_image(false);
                    }
                    _imageItem.item.transparency = _baseItem.transparency;
                    break;
                case syvelinGui3dButtonProController.EGfxState.Disable:
                    _imageItem.item.transparency = 0.5f;
                    break;
            }
        }
    }

    /// <summary>
    /// Puts the selected or the normal image on the image item.
    /// </summary>
    private void show_image(bool selected)
    {
        _showSelected = selected;

        syvelinIGui3dMesh mesh = _imageItem.item.mesh;
        if (selected)
        {
            mesh.texture = _imageSelected;
            mesh.color = _imageSelectedColor;
            mesh.textureOffset = _imageSelectedTextureOffset;
            mesh.textureSize = _imageSelectedTextureSize;
        }
        else
        {
            mesh.texture = _image;
            mesh.color = _imageColor;
            mesh.textureOffset = _imageTextureOffset;
            mesh.textureSize = _imageTextureSize;
        }

        update_presentation();
    }

    private void update_presentation()
    {
        Vector3 size = _baseItem.size;

        _textItem.containerSize = size;
        _textItem.Update();

        syvelinIGui3dItem image = _imageItem.item;
        if (_showSelected)
        {
            image.mesh.scale = Vector3.Scale(_imageScale, _imageSelectedScale);
        }
        else
        {
            image.mesh.scale = _imageScale;
        }

        Vector3 pos = new Vector3(0f, 0f, image.transform.localPosition.z);
        Texture2D texture = image.mesh.texture;
        if (_letterBox && texture != null)
        {
            // proportions of the texture part shown
            Vector2 textureSize = image.mesh.textureSize;
            Vector3 content = new Vector3(texture.width * textureSize.x, texture.height * textureSize.y, 0f);
            image.size = syvelinMathUtility.LetterBox(size, content);

            pos.x = (size.x - image.size.x) * 0.5f;
            pos.y = (size.y - image.size.y) * -0.5f;
        }
        else
        {
            image.size = size;
        }
        image.transform.localPosition = pos;
        image.mesh.Update();
    }
    #endregion
}
