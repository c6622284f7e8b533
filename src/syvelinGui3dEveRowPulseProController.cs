/*
 * A table row with a push-style pulse button built on a base row controller that holds the row
 * item and its text. onAwake must run before anything else: it wakes the base row, creates the
 * button as a child of the row, and subscribes to the row item's screen, layer, size and
 * transparency events. Outside timer mode, pressing the button sets the state true and shows the
 * selected icon, and releasing sets it false; each of these raises the value-change callback. In
 * timer mode the button's own click raises the component callback instead. update_presentation
 * lays out the button for the visual style, applies hide and disable, and then updates the base
 * row; Update calls it every time.
 */
using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dEveRowPulseProController : syvelinIGui3dEveRowPulseProController, syvelinIGui3dBaseController
{
    #region Data
    /// <summary>
    /// Owns the underlying row. item, text and the bar and arrow flags forward to it, and
    /// update_presentation ends by updating it.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private MonoBehaviour _behaviour;
    
    /// <summary>
    /// Created in onAwake, so SetValue, SetIcon, update_presentation and the event handlers below
    /// all need onAwake to have run first.
    /// </summary>
    private syvelinIGui3dButtonProController _pulse;
    /// <summary>
    /// Set to the button's local z offset of -0.001 in onAwake and exposed through zHeight.
    /// </summary>
    private float _zHeight;
    /// <summary>
    /// Starts as an empty IconModel so the press and release handlers have icon fields to read
    /// before SetIcon is called.
    /// </summary>
    private IconModel _iconPulse = new IconModel();
    /// <summary>
    /// Holds true between a press and its release, or after SetValue(true).
    /// </summary>
    private bool _pulseState;
    
    private syvelinGui3dEveRowPulseProEvent _onValueChangeCallback;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    private syvelinGui3dEveRowProEvent _onClickedCallback;
        
    private bool _isHide;
    private bool _isDisable;

    /// <summary>
    /// While true, press and release leave the state and icon unchanged and a click raises
    /// _onClickComponentCallback instead.
    /// </summary>
    private bool _isTimerMode = false;
    #endregion // Data

    #region Interface Properties (syvelinGui3dEveRowPulseProController)
    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }
    
    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }
    
    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }

    public float zHeight
    {
        get { return _zHeight; }
    }

    public bool isFeedbackBarVisible
    {
        get { return _baseItem.isFeedbackBarVisible; }
        set { _baseItem.isFeedbackBarVisible = value; }
    }

    public bool isArrowSubMenuVisible
    {
        get { return _baseItem.isArrowSubMenuVisible; }
        set { _baseItem.isArrowSubMenuVisible = value; }
    }

    public syvelinGui3dEveRowPulseProEvent onValueChangeCallback
    {
        get { return _onValueChangeCallback; }
        set { _onValueChangeCallback = value; }
    }

    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }

    public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get { return _onClickedCallback; }
        set { _onClickedCallback = value; }
    }
    #endregion // Interface Properties (syvelinGui3dEveRowPulseProController) 

    #region Additional Interface Properties
    public bool IsHide
    {
        get { return _isHide; }
        set
        {
            // Only a real change is forwarded to the base row and triggers a new layout.
            if (_isHide != value)
            {
                _isHide = value;
                _baseItem.IsHide = value;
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
                _baseItem.IsDisable = value;
                update_presentation();
            }
        }
    }

    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; }
    }
    #endregion // Additional Interface Properties
    
    #region Callback Methods
    /// <summary>
    /// Lays the row out on every call, so the button follows size and style even when no event
    /// arrives.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    public void onAwake( MonoBehaviour behaviour )
    {
        _behaviour = behaviour;
        _baseItem.onAwake( behaviour );
        
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;
        
        _baseItem.PercentualAreaRegion = 50.0f;
                
        //create pulse component
        Vector3 fZHeight = new Vector3( 0.0f, 0.0f, -0.001f );
        
        _pulse = syvelin.Unity.Gui.System.CreateButton();
        // The button is parented to the row, keeping its x and y but taking a z of -0.001 in front
        // of the row.
        _pulse.item.gameObject.transform.parent = _baseItem.item.transform;
        _pulse.item.gameObject.transform.localPosition = 
            new Vector3( _pulse.item.gameObject.transform.localPosition.x, _pulse.item.gameObject.transform.localPosition.y, fZHeight.z );
        _pulse.text.text = string.Empty;
        _pulse.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        // Get returns a Vector4 whose x and y are used as the texture size and z and w as the
        // offset.
        Vector4 fTextureInfo = syvelin.Unity.Gui.System.skin.eveIcons.Get( "perimeter" );
        _pulse.item.mesh.textureSize = new Vector2( fTextureInfo.x , fTextureInfo.y );
        _pulse.item.mesh.textureOffset = new Vector2( fTextureInfo.z , fTextureInfo.w );
        _pulse.toggle = false;
        // A no-op is assigned with = rather than +=. Only the down and up handlers below change
        // the button's look.
        _pulse.onGfxStateCallback = ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) => { };
        _pulse.onDownCallback += ( syvelinIGui3dButtonProController sender ) =>
        {
            // The state, icon swap and notification all apply only outside timer mode.
            if (!_isTimerMode)
            {
                _pulseState = true;
                _pulse.item.mesh.texture = _iconPulse.IconSelected;
                _pulse.item.mesh.textureSize = _iconPulse.IconSelectedTextureSize;
                _pulse.item.mesh.textureOffset = _iconPulse.IconSelectedTextureOffset;
                _pulse.item.mesh.color = _iconPulse.IconSelectedTextureColor;
                _pulse.item.mesh.Update();


                if (_onValueChangeCallback != null)
                {
                    _onValueChangeCallback(this);
                }
            }
        };
        _pulse.onUpCallback += ( syvelinIGui3dButtonProController sender ) =>
        {
            // Mirrors the down handler: clears the state, restores the normal icon and notifies.
            if (!_isTimerMode)
            {
                _pulseState = false;
                _pulse.item.mesh.texture = _iconPulse.Icon;
                _pulse.item.mesh.textureSize = _iconPulse.IconTextureSize;
                _pulse.item.mesh.textureOffset = _iconPulse.IconTextureOffset;
                _pulse.item.mesh.color = _iconPulse.IconTextureColor;
                _pulse.item.mesh.Update();

                if (_onValueChangeCallback != null)
                {
                    _onValueChangeCallback(this);
                }
            }
        };

        //special case that for time mode , clicking also triggers the event for time settings.
        _pulse.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
        {
            // The click callback takes no arguments, so the receiver cannot tell which row was
            // clicked.
            if (_isTimerMode && _onClickComponentCallback != null)
            {
                _onClickComponentCallback();
            }
        };

        _zHeight = fZHeight.z;		
    }
    
    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Reads the object's current layer rather than previousLayer, so the button gets the new
        // layer.
        _pulse.item.layer = oObj.layer; //ensure to pick the 'updated' value
    }
    
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _pulse.item.transparency = transparency;
    }
    #endregion // Callback Methods

    #region Utils
    private void update_presentation()
    {
        switch (item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    Vector3 fSize = _baseItem.item.size;
                    
                    // Row style: the button's size comes from the row width, and its mesh is
                    // scaled to 0.75 of that size.
                    _pulse.item.size = msUtility.CalculateComponentSize( _baseItem.item.size.x, 1);
                    _pulse.item.mesh.scale = msUtility.CalculateScale( _pulse.item.size, 0.75f );
                    _pulse.item.mesh.Update();
                    
                    Vector3 fPos = _pulse.item.gameObject.transform.localPosition;
                    // Right-aligns the button and aligns its top with the row's top. With a row
                    // height of 10 and a button height of 4, y = -5 + 2 = -3. The z offset is
                    // kept.
                    _pulse.item.gameObject.transform.localPosition = new Vector3( 
                        fSize.x - _pulse.item.size.x, 
                        -fSize.y / 2.0f + _pulse.item.size.y / 2.0f,
                        fPos.z);

                    //evaluate text overflow
                    List<float> fSizeInfo = new List<float>();
                    fSizeInfo.Add(_baseItem.text.offset.x);
                    fSizeInfo.Add(_pulse.item.size.x);
                    // Passes the text offset and the button width, together with the row width,
                    // and stores the result as the base row's overflowScale.
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(fSizeInfo, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    Vector3 fSize = _baseItem.item.size;

                    // In icon and summary style the button takes the full row size, so the centred
                    // x, (w - bw) / 2, works out to 0.
                    _pulse.item.size = _baseItem.item.size;
                    _pulse.item.mesh.scale = msUtility.CalculateScale(_pulse.item.size, 0.75f);
                    _pulse.item.mesh.Update();

                    Vector3 fPos = _pulse.item.gameObject.transform.localPosition;
                    _pulse.item.gameObject.transform.localPosition = new Vector3(
                        (fSize.x - _pulse.item.size.x)/2.0f,
                        -fSize.y / 2.0f + _pulse.item.size.y / 2.0f,
                        fPos.z);
                }
                break;
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    Vector3 fSize = _baseItem.item.size;

                    _pulse.item.size = _baseItem.item.size;
                    _pulse.item.mesh.scale = msUtility.CalculateScale(_pulse.item.size, 0.75f);
                    _pulse.item.mesh.Update();

                    Vector3 fPos = _pulse.item.gameObject.transform.localPosition;
                    _pulse.item.gameObject.transform.localPosition = new Vector3(
                         (fSize.x - _pulse.item.size.x) / 2.0f,
                        -fSize.y / 2.0f + _pulse.item.size.y / 2.0f,
                        fPos.z);
                }
                break;
        }

        if (_isHide)
        {
            // Hiding relies only on the mesh transparency flag; the button stays interactive
            // unless it is also disabled.
            _pulse.item.mesh.isTrasparent = true;
        }
        else
        {
            _pulse.item.mesh.isTrasparent = false;
        }

        if (_isDisable)
        {
            // Because this runs on every Update, these values replace those set on the button by
            // onTransparencyChanged or DisableAllInteraction. Re-enabling restores transparency 0
            // and interactivity.
            _pulse.item.transparency = 0.5f;
            _pulse.item.isInteractive = false;
        }
        else
        {
            _pulse.item.transparency = 0.0f;
            _pulse.item.isInteractive = true;
        }

        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update();
    }

    public bool GetValue()
    {
        return _pulseState;
    }

    /// <summary>
    /// Changes the state and icon directly. It raises no callback and ignores timer mode.
    /// </summary>
    public void SetValue(bool newValue)
    {
        _pulseState = newValue;
        if (_pulseState)
        {
            _pulse.item.mesh.texture = _iconPulse.IconSelected;
            _pulse.item.mesh.textureSize = _iconPulse.IconSelectedTextureSize;
            _pulse.item.mesh.textureOffset = _iconPulse.IconSelectedTextureOffset;
            _pulse.item.mesh.color = _iconPulse.IconSelectedTextureColor;
            _pulse.item.mesh.Update();

        }
        else
        {
            _pulse.item.mesh.texture = _iconPulse.Icon;
            _pulse.item.mesh.textureSize = _iconPulse.IconTextureSize;
            _pulse.item.mesh.textureOffset = _iconPulse.IconTextureOffset;
            _pulse.item.mesh.color = _iconPulse.IconTextureColor;
            _pulse.item.mesh.Update();
        }
    }

    public void SetIcon(IconModel icon)
    {
        _iconPulse = icon;
        // A null icon is still stored, but the button's mesh keeps its current look.
        if (icon != null)
        {
            _pulse.item.mesh.texture = _iconPulse.Icon;
            _pulse.item.mesh.textureSize = _iconPulse.IconTextureSize;
            _pulse.item.mesh.textureOffset = _iconPulse.IconTextureOffset;
            _pulse.item.mesh.color = _iconPulse.IconTextureColor;
            _pulse.item.mesh.Update();
        }
    }

    public IconModel GetIcon()
    {
        return _iconPulse;
    }

    public void DisableAllInteraction(bool value)
    {
        // Both the row item and the button become non-interactive when value is true.
        item.isInteractive = !value;
        _pulse.item.isInteractive = !value;
    }
    #endregion // Utils.
}

/// <summary>
/// Component that hosts a plain base row controller, not the pulse controller, and passes Awake and
/// OnDestroy to it.
/// </summary>
public class syvelinGui3dEveRowPro : MonoBehaviour
{
    #region Data
    private syvelinGui3dEveRowProController _controller = new syvelinGui3dEveRowProController();
    #endregion //Data
    
    #region Properties
    public syvelinIGui3dEveRowProController syvelinController
    {
        get { return _controller; }
    }
    #endregion //Properties

    #region Callback Methods
    void Awake()
    {
        // Turns off Unity's OnGUI layout pass for this component before the controller is woken.
        base.useGUILayout = false;
        _controller.onAwake( this );
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion // Callback Methods
}
