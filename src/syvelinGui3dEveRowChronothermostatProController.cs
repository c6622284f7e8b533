/*
 * Builds a list row with a toggle switch and a chronothermostat icon button on top of a base row
 * controller. onAwake creates both buttons as children of the row item and wires their clicks. In
 * normal mode, a switch click flips _switchState, raises the value-change event and swaps the icon
 * textures. In timer mode, the click is forwarded to the child-component event instead. A long
 * press on the switch, or a click on the chronothermostat button, raises the popup event only
 * outside timer mode and in row style. update_presentation lays out the buttons for the current
 * visual style, applies the hide and disable masks, then refreshes the base row. onAwake must run
 * before Update or any state setter that triggers layout.
 */
using UnityEngine;

public class syvelinGui3dEveRowChronothermostatProController : syvelinIGui3dEveRowChronothermostatProController
{
    // Private fields.
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinIGui3dButtonProController _switch;
    private syvelinIGui3dButtonProController _chronothermostatButton;
    // -- data --
    private bool _switchState;
    private IconModel _iconSwitch = new IconModel();
    // -- events --
    private syvelinGui3dEveChronothermostatRowProEvent _onValueChangeCallback;
    private syvelinGui3dEveChronothermostatRowProEvent _onChronothermostatPopUpClick;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    // -- mesh --
    private float _zHeight;
    // -- state --
    private bool _isHide = false;
    private bool _isDisable = false;
    /// <summary>
    /// This flag chooses what a switch click does and blocks the popup. Its setter does not refresh
    /// the presentation.
    /// </summary>
    private bool _isTimerMode = false;

    public syvelinIGui3dMeshText switchLabel
    {
        get { return _switch.text; }
    }

    #region icon management
    public IconModel GetIcon()
    {
        return _iconSwitch;
    }
    #endregion

    #region OnValueChange Event
    public syvelinGui3dEveChronothermostatRowProEvent onValueChangeCallback
    {
        get { return _onValueChangeCallback; }
        set { _onValueChangeCallback = value; }
    }
    #endregion

    #region OnChronothermostatPopUpClick Event
    public syvelinGui3dEveChronothermostatRowProEvent onChronothermostatPopUpClick
    {
        get { return _onChronothermostatPopUpClick; }
        set { _onChronothermostatPopUpClick = value; }
    }
    #endregion

    #region OnClickRowChildComponent Event
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }
    #endregion

    public bool isFeedbackBarVisible 
    {
        get {return _baseItem.isFeedbackBarVisible;}
        set 
        {
            _baseItem.isFeedbackBarVisible = value;
        }
    }

    public bool isArrowSubMenuVisible 
    {
        get {return _baseItem.isArrowSubMenuVisible;}
        set 
        {
            _baseItem.isArrowSubMenuVisible = value;
        }
    }

    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }


    public syvelinIGui3dItem item { get { return _baseItem.item; } }


    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }

    /// <summary>
    /// Returns only the -0.001 child offset stored at the end of onAwake, not the base row's
    /// height.
    /// </summary>
    public float zHeight { get { return _zHeight; } }

    public void Update()
    {
        update_presentation();
    }

    #region state property

    public bool IsHide
    {
        get {return _isHide;}
        set
        {
            // The guard skips the base update and relayout when the value does not change.
            // IsDisable uses the same guard.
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
        get {return _isDisable;}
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
        get {return _isTimerMode;}
        set 
        {
            _isTimerMode = value;
        }
    }

    #endregion state property

    /// <summary>
    /// Initialize all the controller objects
    /// </summary>
    /// <param name="behaviour"> Awake Monobehaviour Context</param>
    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        _baseItem.item.onScreenChangedCallback  += onScreenChanged;
        _baseItem.item.onLayerChangedCallback   += onLayerChanged;
        _baseItem.item.onSizeChangedCallback    += onSizeChanged;
        _baseItem.item.onTransparencyCallback   += onTransparencyChanged;

        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        _baseItem.item.mesh.textureSize = new Vector2(1.0f, 2.0f); 

        // Both buttons keep their x and y but take this z so they sit just off the row surface.
        Vector3 itemOffset = new Vector3(0.0f, 0.0f, -0.0010f);

        // switch
        _switch = syvelin.Unity.Gui.System.CreateButton();
        _switch.item.gameObject.transform.parent = _baseItem.item.transform;
        _switch.item.gameObject.transform.localPosition = new Vector3(_switch.item.gameObject.transform.localPosition.x, _switch.item.gameObject.transform.localPosition.y, itemOffset.z);
        _switch.text.text = string.Empty;
        _switch.item.mesh.texture = _iconSwitch.Icon;
        _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
        _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
        _switch.item.mesh.color = _iconSwitch.IconTextureColor;
        _switch.item.mesh.Update();
        _switch.toggle = true;
        _switch.longDown = true;
        _switch.onGfxStateCallback = (sender, eState) =>
        {
        };
        // The callback is raised after the state flips but before the icon swap. A handler calling
        // GetValue sees the new state while the old icon is still shown. sender.selected is copied
        // from _switchState, so the button's selection follows this field.
        _switch.onClickedCallback += (sender) =>
        {
            if (!_isTimerMode)
            {
                _switchState = !_switchState;
                sender.selected = _switchState;
                if (_onValueChangeCallback != null)
                {
                    _onValueChangeCallback(this);
                }

                if (_switchState == true)
                {
                    _switch.item.mesh.texture = _iconSwitch.IconSelected;
                    _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
                    _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
                    _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
                    _switch.item.mesh.Update();
                }
                else
                {
                    _switch.item.mesh.texture = _iconSwitch.Icon;
                    _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
                    _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
                    _switch.item.mesh.color = _iconSwitch.IconTextureColor;
                    _switch.item.mesh.Update();
                }
            }
            else
            {
                // In timer mode the click is only forwarded with no arguments. The state and icon
                // stay unchanged.
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
        };
        // The popup opens only when all three conditions hold: not timer mode, row style, and a
        // handler is set. Icon and summary styles never open it. The chronothermostat button click
        // below uses the same rule.
        _switch.onLongDownCallback += (sender) => 
        {
            if (_isTimerMode==false)
                if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
                    if (_onChronothermostatPopUpClick != null)
                        _onChronothermostatPopUpClick(this);
        };
            

        // Chronothermostat Icon
        _chronothermostatButton = syvelin.Unity.Gui.System.CreateButton();
        _chronothermostatButton.item.gameObject.transform.parent = _baseItem.item.transform;
        _chronothermostatButton.item.gameObject.transform.localPosition = new Vector3(_chronothermostatButton.item.gameObject.transform.localPosition.x, _chronothermostatButton.item.gameObject.transform.localPosition.y, itemOffset.z);
        _chronothermostatButton.text.text = string.Empty;
        _chronothermostatButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveChronothermostatTexture;
        _chronothermostatButton.item.mesh.color = Color.white;
        _chronothermostatButton.onGfxStateCallback = (sender, eState ) =>
        {
        };
        _chronothermostatButton.onClickedCallback += (sender) =>
        {
            if (_isTimerMode==false)
                if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
                    if (_onChronothermostatPopUpClick != null)
                        _onChronothermostatPopUpClick(this);
        };
        
        // This is recorded as the reported zHeight.
        _zHeight = itemOffset.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w,float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The new layer is taken from the object that changed and copied to the row item and both
        // buttons.
        _baseItem.item.layer = oObj.layer;
        _switch.item.layer = _baseItem.item.layer;
        _chronothermostatButton.item.layer = _baseItem.item.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

   private void onTransparencyChanged(float transparency)
   {
        // Pushed to all three items. update_presentation later overwrites the switch's
        // transparency with 0.5 or 0 depending on the disabled state.
        _baseItem.item.transparency = transparency;
        _switch.item.transparency = transparency;
        _chronothermostatButton.item.transparency = transparency;
   }

    private void update_presentation()
    {
        // Styles other than these three leave the layout untouched, but the hide and disable masks
        // below still apply.
        switch (item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    Vector3 itemSize = _baseItem.item.size;
                    
                    // Switch
                    _switch.item.size = new Vector3(itemSize.x * 0.06f, itemSize.x * 0.06f, 0.0f);
                    Vector3 swithPosition = _switch.item.gameObject.transform.localPosition;
                    // This overrides the size set just above, so the switch ends up a square of
                    // side equal to the row height.
                    _switch.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                    _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
                    _switch.item.mesh.Update();
                    // Right-aligned and vertically centred. With a row size of (10, 1), the switch
                    // is 1×1 at x = 9, and y = -0.5 + 0.5 = 0.
                    _switch.item.gameObject.transform.localPosition = new Vector3(itemSize.x - _switch.item.size.x, -itemSize.y / 2 + _switch.item.size.y / 2, swithPosition.z);

                    //chronothermostat
                    if ( !_chronothermostatButton.item.isActive ) _chronothermostatButton.item.isActive = true;
                    _chronothermostatButton.item.size = _switch.item.size;
                    // Placed one switch width further left. With the same (10, 1) row, the button
                    // sits at x = 8.
                    _chronothermostatButton.item.transform.localPosition = new Vector3(itemSize.x - _switch.item.size.x*2, -itemSize.y/2+_chronothermostatButton.item.size.y/2, swithPosition.z);
                    _chronothermostatButton.item.mesh.scale = msUtility.CalculateScale(_chronothermostatButton.item.size, 0.5f);
                    _chronothermostatButton.item.mesh.Update();

                    // The label offset and both button widths are passed with the row width to
                    // compute the label's overflow scale, so the text leaves room for the buttons.
                    var offsets = new System.Collections.Generic.List<float>();
                    offsets.Add(_baseItem.text.offset.x);
                    offsets.Add(_switch.item.size.x);
                    offsets.Add(_chronothermostatButton.item.size.x);

                    _baseItem.overflowScale = msUtility.TextOverFlowScale(offsets, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    Vector3 itemSize = _baseItem.item.size;
                    Vector3 swithPosition = _switch.item.gameObject.transform.localPosition;
                    
                    // Switch
                    _switch.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                    _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
                    _switch.item.mesh.Update();
                    // Centred horizontally. With a (10, 1) row, x = (10 - 1) / 2 = 4.5. The
                    // chronothermostat button is deactivated in icon and summary styles.
                    _switch.item.gameObject.transform.localPosition = new Vector3((itemSize.x - _switch.item.size.x)/2, -itemSize.y / 2 + _switch.item.size.y / 2, swithPosition.z);

                     //chronothermostat
                    if ( _chronothermostatButton.item.isActive ) _chronothermostatButton.item.isActive = false;
                }
                break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    Vector3 itemSize = _baseItem.item.size;
                    Vector3 swithPosition = _switch.item.gameObject.transform.localPosition;
                    
                    // Switch
                    _switch.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                    _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
                    _switch.item.mesh.Update();
                    _switch.item.gameObject.transform.localPosition = new Vector3((itemSize.x - _switch.item.size.x)/2, -itemSize.y / 2 + _switch.item.size.y / 2, swithPosition.z);

                     //chronothermostat
                    if (  _chronothermostatButton.item.isActive ) _chronothermostatButton.item.isActive = false;
                }
                break;
        }//switch (item.eVisualStyle)

        // hide state mask
        if (_isHide)
        {
            _switch.item.mesh.isTrasparent = true;
        }
        else
        {
            _switch.item.mesh.isTrasparent = false;
        }

        // This runs on every refresh, so the 0.5 or 0 transparency and the interactive flag always
        // reflect the disabled state.
        if (_isDisable)
        {
            _switch.item.transparency = 0.5f;
            _switch.item.isInteractive = false;
        }
        else
        {
            _switch.item.transparency = 0.0f;
            _switch.item.isInteractive = true;
        }
        
       _baseItem.item.eVisualStyle = item.eVisualStyle;
       // The base row refreshes last, after the child buttons are laid out.
       _baseItem.Update();
    }

    /// <summary>
    /// Unlike a click, this sets the state without raising onValueChangeCallback. The null check
    /// lets it run before onAwake, with the icon applied later by a click or SetIcon.
    /// </summary>
    public void SetValue(bool value)
    {
        _switchState = value;
        if (_switch != null)
        {
            if (value == true)
            {
                _switch.item.mesh.texture = _iconSwitch.IconSelected;
                _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
                _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
                _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
                _switch.item.mesh.Update();
            }
            else
            {
                _switch.item.mesh.texture = _iconSwitch.Icon;
                _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
                _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
                _switch.item.mesh.color = _iconSwitch.IconTextureColor;
                _switch.item.mesh.Update();
            }
        }
    }

    public bool GetValue()
    {
        return _switchState;
    }

    /// <summary>
    /// The icon model is stored even when null, but the switch is repainted only for a non-null
    /// icon, using the current state to pick the selected or normal textures.
    /// </summary>
    public void SetIcon(IconModel icon)
    {
        _iconSwitch = icon;
        if (icon != null)
        {
            if (_switchState == true)
            {
                _switch.item.mesh.texture = _iconSwitch.IconSelected;
                _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
                _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
                _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
                _switch.item.mesh.Update();
            }
            else
            {
                _switch.item.mesh.texture = _iconSwitch.Icon;
                _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
                _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
                _switch.item.mesh.color = _iconSwitch.IconTextureColor;
                _switch.item.mesh.Update();
            }
        }
    }

    /// <summary>
    /// Passing true makes the row and both buttons non-interactive; false restores all three. The
    /// next update_presentation resets the switch's interactivity from the disabled state.
    /// </summary>
    public void DisableAllInteraction(bool value)
    {
        item.isInteractive = !value;
        _switch.item.isInteractive = !value;
        _chronothermostatButton.item.isInteractive = !value;
    }

    /// <summary>
    /// Encodes the switch state as "1" for on and "0" for off.
    /// </summary>
    public string GetValueAsString()
    {
        if (_switchState==true) return "1"; 
        return "0";
    }
}
