using UnityEngine;

public class syvelinGui3dEveIconProController : syvelinIGui3dEveIconProController, syvelinIGui3dBaseController
{
    private MonoBehaviour _behaviour = null;
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dButtonProController _content = null;
    private syvelinIGui3dButtonProController _scenario = null;
    private syvelinGui3dMesh _iconMesh = null;
    private syvelinGui3dMesh _timerMesh = null;

    private IconModel _icon = new IconModel();
    private int _iconID = -1;
    private Vector2 _iconScale = Vector2.one;
    private float _zHeight = 0.0f;

    private bool _iconState = false;
    private bool _isSelectable = true;
    private bool _value = false;
    private bool _isScenario = false;
    private bool _isTimed = false;
    private bool _isEditable = false;
    private bool _isLogoutIcon = false;
    private bool _isTabBarMapIcon = false;
    private bool _isMainBarMapIcon = false;
    private bool _withoutBackgroud = false;
    private bool _isHide = false;
    private bool _isDisable = false;
    private bool _isTimerMode = false;
    private bool _isAddButton = false;

    private syvelinGui3dEveIconProEventOptions _onOptionsCallback = null;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
    private syvelinGui3dEveIconProEvent _onValueChange = null;

    #region syvelinIGui3dBaseController

    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    #endregion

    #region syvelinIGui3dEveIconProController

    public IconModel icon { get { return _icon; } set { _icon = value; } }

    public syvelinIGui3dButtonProController content { get { return _content; } }

    public syvelinIGui3dButtonProController scenario { get { return _scenario; } }

    public int iconID { get { return _iconID; } set { _iconID = value; } }

    public bool isSelectable { get { return _isSelectable; } set { _isSelectable = value; } }

    public bool isScenario
    {
        get { return _isScenario; }
        set
        {
            _isScenario = value;
            co_Manager();
        }
    }

    public bool isTimed
    {
        get { return _isTimed; }
        set
        {
            _isTimed = value;
            _timerMesh.gameObject.SetActive(value);
        }
    }

    public bool isEditable
    {
        get { return _isEditable; }
        set
        {
            _isEditable = value;
            _base.longDown = value;
        }
    }

    public float fontSize { get { return _base.text.fontSize; } set { _base.text.fontSize = value; } }

    public bool isLogoutIcon { get { return _isLogoutIcon; } set { _isLogoutIcon = value; } }
    public bool isTabBarMapIcon { get { return _isTabBarMapIcon; } set { _isTabBarMapIcon = value; } }
    public bool isMainBarMapIcon { get { return _isMainBarMapIcon; } set { _isMainBarMapIcon = value; } }
    public bool withoutBackgroud { get { return _withoutBackgroud; } set { _withoutBackgroud = value; } }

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
                _base.disable = value;
                update_presentation();
            }
        }
    }

    public bool isTimerMode { get { return _isTimerMode; } set { _isTimerMode = value; } }

    public bool isAddButton { get { return _isAddButton; } set { _isAddButton = value; } }

    public Vector2 iconScale { get { return _iconScale; } set { _iconScale = value; } }

    public syvelinGui3dEveIconProEventOptions onOptionsCallback { get { return _onOptionsCallback; } set { _onOptionsCallback = value; } }

    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get { return _onClickComponentCallback; } set { _onClickComponentCallback = value; } }

    public syvelinGui3dEveIconProEvent onValueChange { get { return _onValueChange; } set { _onValueChange = value; } }

    public void setIconState(bool isActive)
    {
        _iconState = isActive;
        update_gfx(_iconState);
    }

    public void SetValue(bool newValue)
    {
        _value = newValue;
        co_Manager();
    }

    public bool GetValue()
    {
        return _value;
    }

    public void Update()
    {
        _base.Update();

        update_presentation();
    }

    #endregion

    #region Life cycle

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        _base.onAwake(behaviour);

        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;

        _base.item.name = "icon";
        _base.item.mesh.texture = null;
        _base.item.mesh.color = new Color(0, 0, 0, 0);

        _base.text.text = string.Empty;
        _base.text.anchor = TextAnchor.LowerCenter;

        Vector3 v = new Vector3(0, 0, -0.001f);

        // circle holding the icon
        _content = syvelin.Unity.Gui.System.CreateButton();
        _content.item.transform.parent = _base.item.transform;
        _content.item.transform.localPosition = v;
        _content.item.name = "content";
        _content.item.isInteractive = false;
        _content.text.text = string.Empty;
        _content.text.Update();
        _content.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        _content.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _content.item.mesh.color = syvelin.Unity.Gui.System.skin.itemBackgroundColor;

        GameObject o = new GameObject("iconMesh");
        o.transform.parent = _content.item.transform;
        o.transform.localPosition = v;
        _iconMesh = new syvelinGui3dMesh();
        _iconMesh.Init(o);

        // ring of a running scenario
        _scenario = syvelin.Unity.Gui.System.CreateButton();
        _scenario.item.transform.parent = _content.item.transform;
        _scenario.item.transform.localPosition = new Vector3(0, 0, -0.002f);
        _scenario.item.name = "scenario";
        _scenario.item.isInteractive = false;
        _scenario.text.text = string.Empty;
        _scenario.text.Update();
        _scenario.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        _scenario.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
        _scenario.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        _scenario.item.isActive = false;

        GameObject t = new GameObject("timerMesh");
        t.transform.parent = _content.item.transform;
        t.transform.localPosition = new Vector3(0, 0, -0.003f);
        _timerMesh = new syvelinGui3dMesh();
        _timerMesh.Init(t);
        _timerMesh.texture = syvelin.Unity.Gui.System.skin.eveTimerTexture;
        _timerMesh.color = new Color(1, 1, 1, 0.50f);
        _timerMesh.gameObject.SetActive(false);

        _base.onGfxStateCallback = onGfxState;
        _base.onClickedCallback = onClicked;
        _base.onLongDownCallback = onLongDown;

        _zHeight = -0.004f;
    }

    public void onDestroy()
    {
        _timerMesh.Term();
        _iconMesh.Term();
        _base.onDestroy();
    }

    #endregion

    #region Implementation

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _content.item.layer = _scenario.item.layer = _iconMesh.gameObject.layer = _timerMesh.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _content.item.transparency = _scenario.item.transparency = _iconMesh.transparency = _timerMesh.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
        if (eState == syvelinGui3dButtonProController.EGfxState.Selected && _isSelectable)
            update_gfx(true);
        else
            update_gfx(_iconState);
    }

    private void onClicked(syvelinIGui3dButtonProController sender)
    {
        if (_isTimerMode)
        {
            if (_onClickComponentCallback != null)
                _onClickComponentCallback();
        }
        else if (_isScenario)
        {
            if (_onValueChange != null)
                _onValueChange(this);
        }
    }

    private void onLongDown(syvelinIGui3dButtonProController sender)
    {
        if (_onOptionsCallback != null)
            _onOptionsCallback(this);
    }

    private void update_presentation()
    {
        Vector3 size = _base.item.size;

        // the label takes the bottom of the item, the circle the square left above it
        float textHeight = string.IsNullOrEmpty(_base.text.text) ? 0.0f : _base.text.fontSize * 1.5f;
        float side = Mathf.Min(size.x, size.y - textHeight);

        _content.item.size = new Vector3(side, side, 0);
        _content.item.transform.localPosition = new Vector3((size.x - side) / 2,
                                                            -(size.y - textHeight - side) / 2,
                                                            _content.item.transform.localPosition.z);
        _content.Update();

        _iconMesh.size = _content.item.size;
        Vector3 scale = msUtility.CalculateScale(_content.item.size, 0.75f);
        _iconMesh.scale = new Vector3(scale.x * _iconScale.x, scale.y * _iconScale.y, scale.z);

        _scenario.item.size = _content.item.size;
        _scenario.Update();

        float p = side / 4;
        _timerMesh.size = new Vector3(p, p);
        _timerMesh.scale = new Vector3(0.6f, 0.6f);
        _timerMesh.gameObject.transform.localPosition = new Vector3((side - p) / 2, -(side - p), _timerMesh.gameObject.transform.localPosition.z);
        _timerMesh.Update();

        if (_isHide)
        {
            _content.item.mesh.isTrasparent = true;
            _scenario.item.mesh.isTrasparent = true;
            _iconMesh.isTrasparent = true;
            _timerMesh.isTrasparent = true;
            _base.text.transparency = 1f;
        }
        else
        {
            _content.item.mesh.isTrasparent = false;
            _scenario.item.mesh.isTrasparent = false;
            _iconMesh.isTrasparent = false;
            _timerMesh.isTrasparent = false;
            _base.text.transparency = 0f;
        }

        if (_isDisable)
        {
            _iconMesh.transparency = 0.5f;
            if (!_isHide)
                _base.text.transparency = 0.5f;
        }
        else
        {
            _iconMesh.transparency = 0f;
        }

        _base.Draw();
    }

    private void update_gfx(bool selected)
    {
        if (selected && _icon.IconSelected != null)
        {
            _iconMesh.texture = _icon.IconSelected;
            _iconMesh.textureSize = _icon.IconSelectedTextureSize;
            _iconMesh.textureOffset = _icon.IconSelectedTextureOffset;
            _iconMesh.color = _icon.IconSelectedTextureColor;
        }
        else
        {
            _iconMesh.texture = _icon.Icon;
            _iconMesh.textureSize = _icon.IconTextureSize;
            _iconMesh.textureOffset = _icon.IconTextureOffset;
            _iconMesh.color = _icon.IconTextureColor;
        }
        _iconMesh.Update();

        _content.item.mesh.isEmpty = _withoutBackgroud || _isTabBarMapIcon || _isMainBarMapIcon || _isLogoutIcon;
        if (_isAddButton)
        {
            _content.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
            _content.item.mesh.color = selected ? syvelin.Unity.Gui.System.skin.eveSelectionColor : Color.white;
        }
        else
        {
            _content.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
            _content.item.mesh.color = selected ? syvelin.Unity.Gui.System.skin.eveSelectionColor : syvelin.Unity.Gui.System.skin.itemBackgroundColor;
        }
        _content.item.mesh.Update();
    }

    private void co_Manager()
    {
        _scenario.item.isActive = _isScenario && _value;

        _behaviour.StopAllCoroutines();

        if (_scenario.item.isActive && _base.item.isActiveInHierarchy)
        {
            _scenario.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            _behaviour.StartCoroutine("co_Blink");
        }
    }

    #endregion
}
