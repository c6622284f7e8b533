using UnityEngine;

public delegate void syvelinGui3dButtonProGfxEvent(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState);

public delegate void syvelinGui3dButtonProEvent( syvelinIGui3dButtonProController oController );

/// <summary>
/// syvelinIGui3dButtonPro
/// </summary>
public interface syvelinIGui3dButtonProController : syvelinIGui3dBaseController
{
    /// <summary>
    /// Button item
    /// </summary>
    syvelinIGui3dItem item { get; }
    /// <summary>
    /// Button text item
    /// </summary>
    syvelinIGui3dMeshText text { get; }
    /// <summary>
    /// High Z
    /// </summary>
    float zHeight { get; }
    /// <summary>
    /// Button label
    /// </summary>
    string label { get; set; }
    /// <summary>
    /// Is toggle button ?
    /// </summary>
    bool toggle { get; set; }
    /// <summary>
    /// Is selected ?
    /// </summary>
    bool selected { get; set; }
    /// <summary>
    /// Is disable ?
    /// </summary>
    bool disable { get; set; }
    /// <summary>
    /// To enable the long down function.
    /// </summary>
    bool longDown { get; set; }
    /// <summary>
    /// Draw item function
    /// </summary>
    void Draw();

    /// <summary>
    /// This function return the Down callback.
    /// </summary>
    /// <returns>this function returns the Down callback.</returns>
    syvelinGui3dButtonProEvent onDownCallback { get; set; }
    /// <summary>
    /// This function return the LongDown callback
    /// </summary>
    /// <returns>this function returns the LongDown callback</returns>
    syvelinGui3dButtonProEvent onLongDownCallback { get; set; }
    /// <summary>
    /// This function return the Clicked callback
    /// </summary>
    /// <returns>this function returns the Clicked callback</returns>
    syvelinGui3dButtonProEvent onClickedCallback { get; set; }
    /// <summary>
    /// This function return the LostClick callback
    /// </summary>
    /// <returns>this function returns the LostClick callback</returns>
    syvelinGui3dButtonProEvent onLostClickCallback { get; set; }
    /// <summary>
    /// This function return the Up callback
    /// </summary>
    /// <returns>this function returns the Up callback</returns>
    syvelinGui3dButtonProEvent onUpCallback { get; set; }
    /// <summary>
    /// This function return the OnSelect callback
    /// </summary>
    /// <returns>this function returns the OnSelect callback</returns>
    syvelinGui3dButtonProEvent onSelectCallback { get; set; }
    /// <summary>
    /// This function return the OnDisable callback
    /// </summary>
    /// <returns>this function returns the OnDisable callback</returns>
    syvelinGui3dButtonProEvent onDisableCallback { get; set; }
    /// <summary>
    /// This function return the OnDraw callback
    /// </summary>
    /// <returns>this function returns the OnDraw callback</returns>
    syvelinGui3dButtonProGfxEvent onGfxStateCallback { get; set; }
    /// <summary>
    /// This function is called on awake to initialize the button.
    /// </summary>
    /// <param name="behaviour">script object</param>
    void onAwake( MonoBehaviour behaviour );
    /// <summary>
    /// This function is called on destroy to release button.
    /// </summary>
    void onDestroy();
	void Update();
}

public class syvelinGui3dButtonPro : MonoBehaviour
{
    private syvelinGui3dButtonProController _controller = new syvelinGui3dButtonProController();
    public syvelinIGui3dButtonProController syvelinController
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

/// <summary>
/// syvelinGui3dButton
/// </summary>
public class syvelinGui3dButtonProController : syvelinIGui3dButtonProController, syvelinIGui3dBaseController
{
    public enum EGfxState
    {
        Selected,
        NotSelected,
        LongDown,
        Disable,
    };

    #region member
    /// <summary>
    /// MonoBehaviour object.
    /// </summary>
    private MonoBehaviour _behaviour = null;
    /// <summary>
    /// Button item.
    /// </summary>
    private syvelinGui3dItem _baseItem = null;
    /// <summary>
    /// Button text item.
    /// </summary>
    private syvelinGui3dMeshText _textItem = null;
    /// <summary>
    /// Height Z on local space.
    /// </summary>
    private float _zHeight;
    /// <summary>
    /// Toggle mode.
    /// </summary>
    private bool _toggle;
    /// <summary>
    /// Selected
    /// </summary>
    private bool _selected;
    /// <summary>
    /// Callback to Down.
    /// </summary>
    private syvelinGui3dButtonProEvent _onDownCallback;
    /// <summary>
    /// Callback to LongDown.
    /// </summary>
    private syvelinGui3dButtonProEvent _onLongDownCallback;
    /// <summary>
    /// Callback to Clicked.
    /// </summary>
    private syvelinGui3dButtonProEvent _onClickedCallback;
    /// <summary>
    /// Callback to LostClick.
    /// </summary>
    private syvelinGui3dButtonProEvent _onLostClickCallback;
    /// <summary>
    /// Callback to Up.
    /// </summary>
    private syvelinGui3dButtonProEvent _onUpCallback;
    /// <summary>
    /// Callback to OnSelect.
    /// </summary>
    private syvelinGui3dButtonProEvent _onSelectCallback;
    /// <summary>
    /// Callback to OnDisable.
    /// </summary>
    private syvelinGui3dButtonProEvent _onDisableCallback;
    /// <summary>
    /// Callback to OnDraw.
    /// </summary>
    private syvelinGui3dButtonProGfxEvent _onGfxStateCallback;
    /// <summary>
    /// syvelinGui3dButton gfx state.
    /// </summary>
    private syvelinGui3dButtonProController.EGfxState _eGfxState = syvelinGui3dButtonProController.EGfxState.NotSelected;
    #endregion

    /// <summary>
    /// Button item
    /// </summary>
    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }

    /// <summary>
    /// Button text item
    /// </summary>
    public syvelinIGui3dMeshText text
    {
        get
        {
            return _textItem;
        }
    }

    /// <summary>
    /// High Z
    /// </summary>
    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }

    /// <summary>
    /// Update
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    /// <summary>
    /// Button text
    /// </summary>
    public string label
    {
        get
        {
            return _textItem.text;
        }
        set
        {
            if ( _textItem.text != value )
            {
                _textItem.text = value;
                _textItem.Update();
            }
        }
    }

    /// <summary>
    /// Enable toggle button
    /// </summary>
    public bool toggle
    {
        get
        {
            return _toggle;
        }
        set
        {
            _toggle = value;
        }
    }

    /// <summary>
    /// Is button selected
    /// </summary>
    public bool selected
    {
        get
        {
            return _selected;
        }
        set
        {
            if ( _selected != value )
            {
                _selected = value;
                onSelect();
            }
        }
    }

    /// <summary>
    /// Disable button
    /// </summary>
    public bool disable
    {
        get
        {
            return !_baseItem.isInteractive;
        }
        set
        {
            if ( _baseItem.isInteractive != !value )
            {
                _baseItem.isInteractive = !value;
                onDisable();
            }
        }
    }

    /// <summary>
    /// To enable the long down function.
    /// </summary>
    public bool longDown
    {
        get
        {
            return _baseItem.selectionCallbacks.enableLongDown;
        }
        set
        {
            _baseItem.selectionCallbacks.enableLongDown = value;
            _baseItem.selectionCallbacks.onLongDownCallback = null;
            if ( value )
            {
                _baseItem.selectionCallbacks.onLongDownCallback += new syvelinSelectionCallbacks.syvelinOnLongDownCallback( onLongDown );
            }
        }
    }

    /// <summary>
    /// Draw item function
    /// </summary>
    public void Draw()
    {
        update_gfx();
    }

    /// <summary>
    /// This function return the Down callback.
    /// </summary>
    /// <returns>this function returns the Down callback.</returns>
    public syvelinGui3dButtonProEvent onDownCallback
    {
        get
        {
            return _onDownCallback;
        }
        set
        {
            _onDownCallback = value;
        }
    }

    /// <summary>
    /// This function return the LongDown callback
    /// </summary>
    /// <returns>this function returns the LongDown callback</returns>
    public syvelinGui3dButtonProEvent onLongDownCallback
    {
        get
        {
            return _onLongDownCallback;
        }
        set
        {
            _onLongDownCallback = value;
        }
    }

    /// <summary>
    /// This function return the Clicked callback
    /// </summary>
    /// <returns>this function returns the Clicked callback</returns>
    public syvelinGui3dButtonProEvent onClickedCallback
    {
        get
        {
            return _onClickedCallback;
        }
        set
        {
            _onClickedCallback = value;
        }
    }

    /// <summary>
    /// This function return the LostClick callback
    /// </summary>
    /// <returns>this function returns the LostClick callback</returns>
    public syvelinGui3dButtonProEvent onLostClickCallback
    {
        get
        {
            return _onLostClickCallback;
        }
        set
        {
            _onLostClickCallback = value;
        }
    }

    /// <summary>
    /// This function return the Up callback
    /// </summary>
    /// <returns>this function returns the Up callback</returns>
    public syvelinGui3dButtonProEvent onUpCallback
    {
        get
        {
            return _onUpCallback;
        }
        set
        {
            _onUpCallback = value;
        }
    }

    /// <summary>
    /// This function return the OnSelect callback
    /// </summary>
    /// <returns>this function returns the OnSelect callback</returns>
    public syvelinGui3dButtonProEvent onSelectCallback
    {
        get
        {
            return _onSelectCallback;
        }
        set
        {
            _onSelectCallback = value;
        }
    }

    /// <summary>
    /// This function return the OnDisable callback
    /// </summary>
    /// <returns>this function returns the OnDisable callback</returns>
    public syvelinGui3dButtonProEvent onDisableCallback
    {
        get
        {
            return _onDisableCallback;
        }
        set
        {
            _onDisableCallback = value;
        }
    }

    /// <summary>
    /// This function return the OnDraw callback
    /// </summary>
    /// <returns>this function returns the OnDraw callback</returns>
    public syvelinGui3dButtonProGfxEvent onGfxStateCallback
    {
        get
        {
            return _onGfxStateCallback;
        }
        set
        {
            _onGfxStateCallback = value;
        }
    }

    /// <summary>
    /// This function is called on awake to initialize the button.
    /// </summary>
    /// <param name="behaviour">script object</param>
    public void onAwake( MonoBehaviour behaviour )
    {
        _behaviour = behaviour;
        GameObject g = _behaviour.gameObject;
        BoxCollider collider = g.GetComponent<BoxCollider>();

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init( g, collider, this );
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback( onScreenChanged );
        _baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback( onLayerChanged );
        _baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback( onSizeChanged );
        _baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback( onTransparencyChanged );
        _baseItem.selectionCallbacks.onDownCallback += new syvelinSelectionCallbacks.syvelinOnDownCallback( onDown );
        _baseItem.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback( onClicked );
        _baseItem.selectionCallbacks.onLostClickCallback += new syvelinSelectionCallbacks.syvelinOnLostClickCallback( onLostClick );
        _baseItem.selectionCallbacks.onUpCallback += new syvelinSelectionCallbacks.syvelinOnUpCallback( onUp );

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        Vector3 pos = new Vector3( 0.0f, 0.0f, -0.001f );

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "Button";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = g.transform;
        _textItem.gameObject.transform.localPosition = pos;

        _zHeight = pos.z;
    }

    /// <summary>
    /// This function is called on destroy to release button.
    /// </summary>
    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    private void onScreenChanged( float w, float h )
    {
        update_presentation();
    }

    private void onLayerChanged( GameObject oObj, int previousLayer )
    {
        _textItem.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
    {
        update_presentation();
    }

    private void onTransparencyChanged( float transparency )
    {
        _textItem.transparency = transparency;
    }
    
    private void onDown( syvelinSelectionManager.SelectionData oData )
    {
        if ( _toggle )
        {
            if ( !selected )
            {
                set_state( syvelinGui3dButtonProController.EGfxState.Selected );
            }
            else
            {
                set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
            }
        }
        else
        {
            set_state( syvelinGui3dButtonProController.EGfxState.Selected );
        }

        if ( _onDownCallback != null )
        {
            _onDownCallback( this );
        }
    }

    private void onLongDown( syvelinSelectionManager.SelectionData oData )
    {
        if ( _toggle )
        {
            if ( selected )
            {
                set_state( syvelinGui3dButtonProController.EGfxState.Selected );
            }
            else
            {
                set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
            }
        }
        else
        {
            set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
        }
        set_state( syvelinGui3dButtonProController.EGfxState.LongDown );

        if ( _onLongDownCallback != null )
        {
            _onLongDownCallback( this );
        }
    }

    private void onClicked( syvelinSelectionManager.SelectionData oData )
    {
        if ( _toggle )
        {
            selected = !selected;
            if ( selected )
            {
                set_state( syvelinGui3dButtonProController.EGfxState.Selected );
            }
            else
            {
                set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
            }
        }

        if ( _onClickedCallback != null )
        {
            _onClickedCallback( this );
        }
    }

    private void onLostClick( syvelinSelectionManager.SelectionData oData )
    {
        if ( _toggle )
        {
            if ( selected )
            {
                set_state( syvelinGui3dButtonProController.EGfxState.Selected );
            }
            else
            {
                set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
            }
        }
        else
        {
            set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
        }

        if ( _onLostClickCallback != null )
        {
            _onLostClickCallback( this );
        }
    }

    private void onUp( syvelinSelectionManager.SelectionData oData )
    {
        if ( _toggle )
        {
            if ( selected )
            {
                set_state( syvelinGui3dButtonProController.EGfxState.Selected );
            }
            else
            {
                set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
            }
        }
        else
        {
            set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
        }

        if ( _onUpCallback != null )
        {
            _onUpCallback( this );
        }
    }
    private void onSelect()
    {
        if ( _toggle )
        {
            if ( selected )
            {
                set_state( syvelinGui3dButtonProController.EGfxState.Selected );
            }
            else
            {
                set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
            }
        }

        if ( _onSelectCallback != null )
        {
            _onSelectCallback( this );
        }
    }

    private void onDisable()
    {
        if ( _baseItem.isInteractive )
        {
            if ( _toggle )
            {
                if ( selected )
                {
                    set_state( syvelinGui3dButtonProController.EGfxState.Selected );
                }
                else
                {
                    set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
                }
            }
            else
            {
                set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
            }
        }
        else
        {
            set_state( syvelinGui3dButtonProController.EGfxState.Disable );
        }

        if ( _onDisableCallback != null )
        {
            _onDisableCallback( this );
        }
    }

    private void set_state( syvelinGui3dButtonProController.EGfxState eState )
    {
        _eGfxState = eState;

        if ( _onGfxStateCallback != null )
        {
            _onGfxStateCallback( this, eState );
        }
        else
        {
            switch ( eState )
            {
                case syvelinGui3dButtonProController.EGfxState.Selected:
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
                    _textItem.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
                    _textItem.Update();
                    break;
                case syvelinGui3dButtonProController.EGfxState.NotSelected:
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
                    _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
                    _textItem.Update();
                    break;
                case syvelinGui3dButtonProController.EGfxState.LongDown:
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
                    _textItem.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
                    _textItem.Update();
                    break;
                case syvelinGui3dButtonProController.EGfxState.Disable:
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
                    _textItem.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
                    _textItem.Update();
                    break;
            }
        }
    }

    private void update_gfx()
    {
        set_state( _eGfxState );
    }

    private void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
        if ( _baseItem.isInteractive )
        {
            if ( _toggle )
            {
                if ( selected )
                {
                    set_state( syvelinGui3dButtonProController.EGfxState.Selected );
                }
                else
                {
                    set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
                }
            }
            else
            {
                set_state( syvelinGui3dButtonProController.EGfxState.NotSelected );
            }
        }
        else
        {
            set_state( syvelinGui3dButtonProController.EGfxState.Disable );
        }
    }
}
