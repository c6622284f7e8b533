using UnityEngine;
using System.Collections.Generic;

#region PUBLIC INTERFACE

/// <summary>
///  Gui 3d class that derive from item let you simulate a row of a listBox
///  that can contain a slider.
/// </summary>
/// <seealso cref="Gui 3d Eve Row Slider Pro"/> 
public class syvelinGui3dEveRowSliderPro : MonoBehaviour
{
    #region MEMBERS

    /// <summary>
    /// Instance of controller
    /// </summary>
    private syvelinGui3dEveRowSliderProController _controller = new syvelinGui3dEveRowSliderProController();

    #endregion

    #region CONSTRUCT, DESTRUCT

    #endregion

    #region PROPERTIES

    /// <summary>
    /// Gets the syvelin controller.
    /// </summary>
    /// <value>The syvelin controller.</value>
    public syvelinIGui3dEveRowSliderProController syvelinController
    {
        get { return _controller; }
    }
    #endregion

    #region INHERITED

    #region Unity MonoBehaviour Functions

    /// <summary>
    /// Unity Awake() function.
    /// </summary>
    private void Awake()
    {
	this.useGUILayout = false;
        _controller.onAwake( this );
    }
    
    /// <summary>
    /// Unity OnDestroy() function.
    /// </summary>
    void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion
    #endregion
}
#endregion

public class syvelinGui3dEveRowSliderProController : syvelinIGui3dEveRowSliderProController, syvelinIGui3dBaseController
{
    #region MEMBERS
    /// <summary>
    /// Class item row.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    
    /// <summary>
    /// Suffix appended to the value text.
    /// </summary>
    string _suffix = string.Empty;
    
    syvelinIGui3dTextProController _sliderValue;

    // slider.
    syvelinIGui3dSliderProController oSlider;
    IconModel sliderIcon=new IconModel();

    bool _editMode;
    
    bool _isTimerMode;

    // format data
    int _digits;

    // hide
    bool _isHide;

    // disable
    bool _isDisable;

    // height
    float _zHeight;

    // callback that indicate change value.
    syvelinGui3dEveRowSliderProEvent _onValueChangeCallback;

    // callback when the slider handler is released.
    syvelinGui3dEveRowSliderProEvent _onSliderUpCallback;

    // callback when user click over a child component. delegate are defined in interface.
    syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;

    // close callback
    OverlayLayerEvent _onCloseSliderMode;

    syvelinGui3dEveRowProEvent _onClickedCallback;
    
    #endregion

    #region CONSTRUCT, DESTRUCT

    public syvelinGui3dEveRowSliderProController()
    {
        
    }

    #endregion

    #region PROPERTIES
    
    /// <summary>
    ///  Control the time mode
    /// </summary>
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; oSlider.handler.item.isInteractive=!value;}
    }

    /// <summary>
    /// Suffix value
    /// </summary>
    public string suffix
    {
        get { return _suffix; }
        set {_suffix = value;}
    }

    /// <summary>
    /// Digit dimensions for value
    /// </summary>
    public int digits
    {
        get { return _digits; }
        set {_digits = value;}
    }

    /// <summary>
    /// Gets the base item row.
    /// </summary>
    /// <value>The base item row.</value>
    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }
    
    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <value>The item.</value>
    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }
    
    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }
    
    /// <summary>
    /// Gets the height of the z.
    /// </summary>
    /// <value>The height of the z.</value>
    public float zHeight
    {
        get { return _zHeight; }
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="syvelinGui3dEveRowPro"/> is feedback bar visible.
    /// </summary>
    /// <value><c>true</c> if is feedback bar visible; otherwise, <c>false</c>.</value>
    public bool isFeedbackBarVisible
    {
        get { return _baseItem.isFeedbackBarVisible; }
        set { _baseItem.isFeedbackBarVisible = value; }
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="syvelinGui3dEveRowPro"/> is next screen button visible.
    /// </summary>
    /// <value><c>true</c> if this instance is next screen button visible; otherwise, <c>false</c>.</value>
    public bool isArrowSubMenuVisible
    {
        get { return _baseItem.isArrowSubMenuVisible; }
        set { _baseItem.isArrowSubMenuVisible = value; }
    }
    
    /// <summary>
    /// Callback value changed.
    /// </summary>
    /// <value>The on value change callback.</value>
    public syvelinGui3dEveRowSliderProEvent onValueChangeCallback
    {
        get { return _onValueChangeCallback; }
        set { _onValueChangeCallback = value; }
    }

    /// <summary>
    /// Callback value slider up.
    /// </summary>
    /// <value>The on slider up callback.</value>
    public syvelinGui3dEveRowSliderProEvent onSliderUpCallback
    {
        get { return _onSliderUpCallback; }
        set { _onSliderUpCallback = value; }
    }
    
    /// <summary>
    /// Callback child component clicked.
    /// </summary>
    /// <value>The on click component callback.</value>
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }
    
    /// <summary>
    /// Callback when item is clicked.
    /// </summary>
    /// <value>The on clicked callback.</value>
    public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get { return _onClickedCallback; }
        set { _onClickedCallback = value; }
    }
    #endregion

    #region INHERITED

    #region Unity MonoBehaviour Functions

    /// <summary>
    /// Called every frame.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    #endregion

    /// <summary>
    /// Is the item hidden state:
    /// Item still visible but transparent.
    /// Still use space on layout.
    /// No interaction possible.
    /// </summary>
    public bool IsHide
    {
        get
        {
            return this._isHide;
        }
        set
        {
            if (this._isHide != value)
            {
                this._isHide = value;
                this._baseItem.IsHide = value;

                update_presentation();
            }
        }
    }
    
    /// <summary>
    /// Is the item disable state.
    /// Item interaction disable.
    /// </summary>
    public bool IsDisable
    {
        get
        {
            return this._isDisable;
        }
        set
        {
            if (this._isDisable != value)
            {
                this._isDisable = value;
                this._baseItem.IsDisable = value;

                update_presentation();
            }
        }
    }

    /// <summary>
    /// Minimum slider value.
    /// </summary>
    public float min
    {
        get { return this.oSlider.min;}
        set {this.oSlider.min=value;}
    }

    /// <summary>
    /// Max slider value.
    /// </summary>
    public float max
    {
        get { return this.oSlider.max;}
        set {this.oSlider.max=value;}
    }

    /// <summary>
    /// Step slider value.
    /// </summary>
    public float step
    {
        get { return this.oSlider.step;}
        set {this.oSlider.step=value;}
    }

    /// <summary>
    /// Slider value.
    /// </summary>
    public float value
    {
        get { return this.oSlider.value; }
    }

    /// <summary>
    /// Fase to awake the system before start and register behaviour with unity system.
    /// </summary>
    /// <param name="behaviour">Behaviour.</param>
    public void onAwake( MonoBehaviour behaviour )
    {
        #region Base item

        // awake and register
        _baseItem.onAwake( behaviour );
        
        // item event
        _baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback( onScreenChanged );
        _baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback( onLayerChanged );
        _baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback( onSizeChanged );
        _baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback( onTransparencyChanged );

        _onCloseSliderMode +=new OverlayLayerEvent(()=> { 

            if (!_isTimerMode)
            {
                if (this.item.eVisualStyle==syvelinGui3dItem.EVisualStyle.SummaryStyle)
                {
                    _editMode=false;
                    item.layer=syvelin.Unity.Gui.System.mainLayerID;

                    syvelin.Unity.Gui.System.ShowOverlayCamera(false,false,null);

                    Vector3 pv=item.transform.position;

                    pv=new Vector3(pv.x+ item.size.x/2f*item.transform.lossyScale.x,pv.y- item.size.y/2f*item.transform.lossyScale.y);

                    item.size=new Vector3(item.size.x/3f,item.size.y);

                    item.transform.position=new Vector3(pv.x-item.size.x/2f*item.transform.lossyScale.x, pv.y+ item.size.y/2f*item.transform.lossyScale.y, item.transform.position.z+0.1f);

                    item.eVisualStyle= syvelinGui3dItem.EVisualStyle.IconStyle;
                    _editMode=false;
                    
                    update_presentation();

                }
            }; });
        
        _baseItem.onClickedCallback +=new syvelinGui3dEveRowProEvent(delegate(syvelinIGui3dEveRowProController sender) { 
            
            if (!_isTimerMode)
            {
                // hide all
                if (_baseItem.item.eVisualStyle== syvelinGui3dItem.EVisualStyle.IconStyle)
                {
                    Vector3 pv=item.transform.position;
                
                    pv=new Vector3(pv.x+ item.size.x/2f*item.transform.lossyScale.x,pv.y- item.size.y/2f*item.transform.lossyScale.y);

                    item.size=new Vector3(item.size.x*3f,item.size.y);

                    item.transform.position=new Vector3(pv.x-item.size.x/2f*item.transform.lossyScale.x, pv.y+ item.size.y/2f*item.transform.lossyScale.y, item.transform.position.z-0.1f);

                    item.eVisualStyle= syvelinGui3dItem.EVisualStyle.SummaryStyle;
                    update_presentation();
                    
                    syvelin.Unity.Gui.System.ShowOverlayCamera(true,true,_onCloseSliderMode);

                    item.layer=syvelin.Unity.Gui.System.overlayLayerID;

                    _editMode=true;
                }
        }else
        {
            if (_baseItem.isMapStyle)
            {
                if (_onClickComponentCallback!=null)
                    _onClickComponentCallback();
            }
        }
        });
        
        #endregion

        #region Component

        // Z height.
        Vector3 v= new Vector3(0f,0f,-0.001f);
        
        // create slider
        oSlider=syvelin.Unity.Gui.System.CreateSlider();
        oSlider.item.name="oSlider";
        oSlider.item.transform.parent=this._baseItem.item.transform;

        oSlider.item.mesh.texture=null;
        oSlider.item.mesh.color=new Color(0f,0f,0f,0f);
        oSlider.item.isInteractive=false;

        oSlider.onChangeCallback+=new syvelinGui3dSliderProEvent(delegate(syvelinIGui3dSliderProController sender) { 
            
            if (!_isTimerMode)
            {
                if (item.eVisualStyle== syvelinGui3dItem.EVisualStyle.SummaryStyle || item.eVisualStyle== syvelinGui3dItem.EVisualStyle.IconStyle )
                {
                    if (!_baseItem.isMapStyle)
                    {
                        _sliderValue.text.text=System.Math.Round (sender.value,_digits).ToString()+_suffix;
                    }else{
                        _sliderValue.text.text=string.Empty;
                    }
                    
                    _sliderValue.text.Update();
                }
            }
        });

        // slider event
        oSlider.handler.onUpCallback+= new syvelinGui3dButtonProEvent(delegate(syvelinIGui3dButtonProController sender) { 
            
            if (!_isTimerMode)
            {
                if (_onSliderUpCallback!=null)
                    _onSliderUpCallback(this);

                if (_onValueChangeCallback!=null)
                        _onValueChangeCallback(this); 
            }
            
            
        });

        oSlider.item.selectionCallbacks.onClickedCallback+=new syvelinSelectionCallbacks.syvelinOnClickedCallback(delegate(syvelinSelectionManager.SelectionData oData) {

            if (_isTimerMode)
            {
                if (_onClickComponentCallback!=null)
                    _onClickComponentCallback();
            }
            
            
        });
        // create value text
        _sliderValue=syvelin.Unity.Gui.System.CreateText();
        _sliderValue.item.transform.parent=this._baseItem.item.transform;
        _sliderValue.item.name="_sliderValue";
        _sliderValue.text.anchor = TextAnchor.MiddleCenter;
        _sliderValue.text.text= string.Empty;
        _sliderValue.text.Update();
        _sliderValue.item.isActive=false;
        _sliderValue.item.mesh.color=Color.clear;
        _sliderValue.text.eOverflow=syvelinGui3dMeshText.EOverFlow.Continue;
        _sliderValue.text.overflow=true;

        _sliderValue.item.isInteractive=false;

        _sliderValue.item.mesh.Update();

        // Z height.
        _zHeight= v.z;
        
        #endregion
    }
    
    /// <summary>
    /// Called on detroy process. It detroy all resources that contains.
    /// </summary>
    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    /// <summary>
    /// On screen size changed.
    /// </summary>
    /// <param name="w">Width.</param>
    /// <param name="h">Height.</param>
    private void onScreenChanged( float w, float h )
    {
        update_presentation();
    }

    /// <summary>
    /// Occurs when on layer has changed.
    /// </summary>
    /// <param name="oObj">Game object.</param>
    /// <param name="previousLayer">Previous layer.</param>
    private void onLayerChanged( GameObject oObj, int previousLayer )
    {
        _sliderValue.item.layer=

            oSlider.item.layer=

            _baseItem.item.layer=oObj.layer;
    }
    
    /// <summary>
    /// Occurs when on size has changed.
    /// </summary>
    /// <param name="oObj">Game object.</param>
    private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
    {
        update_presentation();
    }

    /// <summary>
    /// Occurs when on transparency has changed.
    /// </summary>
    /// <param name="transparency">Transparency.</param>
    private void onTransparencyChanged( float transparency )
    {
        _sliderValue.item.transparency =

            oSlider.item.transparency =

            _baseItem.item.transparency=transparency;
    }
    
    /// <summary>
    /// Update presentation after item inner layout is changed.
    /// </summary>
    private void update_presentation()
    {
        switch ( item.eVisualStyle )
        {
            
            case syvelinGui3dItem.EVisualStyle.RowStyle:

                if (!oSlider.item.isActive)
                    oSlider.item.isActive=true;
                    
                if (_sliderValue.item.isActive)
                    _sliderValue.item.isActive=false;

                oSlider.item.size = new Vector3( _baseItem.item.size.x/2, msUtility.CalculateHeightRow(0)*0.9f, _baseItem.item.size.z );
                oSlider.item.transform.localPosition = new Vector3( _baseItem.item.size.x/2, -( _baseItem.item.size.y - oSlider.item.size.y ) / 2, -0.002f );
                
                var listValue=new List<float>();
                listValue.Add(_baseItem.text.offset.x);
                listValue.Add(oSlider.item.size.x);
                _baseItem.overflowScale= msUtility.TextOverFlowScale(listValue,_baseItem.item.size.x);

                _baseItem.text.Update();
                
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:

                
                bool wasActive=_sliderValue.item.isActive;
                _sliderValue.item.isActive=true;

                if (!wasActive)
                {
                    if (!_baseItem.isMapStyle)
                    {
                        _sliderValue.text.text= System.Math.Round (this.oSlider.value,_digits).ToString()+_suffix;
                    }else{
                        _sliderValue.item.mesh.texture=sliderIcon.Icon;
                        _sliderValue.item.mesh.textureOffset=sliderIcon.IconTextureOffset;
                        _sliderValue.item.mesh.textureSize=sliderIcon.IconTextureSize;
                        _sliderValue.item.mesh.color=sliderIcon.IconTextureColor;
                        _sliderValue.text.text=string.Empty;
                    }
                }
                

                if (oSlider.item.isActive)
                    oSlider.item.isActive=false;
                
                _sliderValue.item.size = _baseItem.item.size;
                _sliderValue.item.transform.localPosition = new Vector3( ( _baseItem.item.size.x - _sliderValue.item.size.x ) / 2, -( _baseItem.item.size.y - _sliderValue.item.size.y ) / 2, -0.001f );
                
                var f=_baseItem.item.size.x*0.3f;
                if (msUtility.CalculateHeightRow(0)*0.3f<f)
                    f=msUtility.CalculateHeightRow(0)*0.3f;

                _sliderValue.text.fontSize = f;

                _sliderValue.Update();
                _sliderValue.text.Update();

                break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                
                this._baseItem.item.mesh.texture=null;

                if (_sliderValue.item.isActive)
                    _sliderValue.item.isActive=false;
                
                if (!oSlider.item.isActive)
                    oSlider.item.isActive=true;

                oSlider.item.size = _baseItem.item.size;
                oSlider.item.transform.localPosition = new Vector3( 0f, 0f, -0.002f );

                if (_editMode)
                {
                    _onCloseSliderMode();

                    item.eVisualStyle= syvelinGui3dItem.EVisualStyle.IconStyle;

                    update_presentation();

                    _editMode=false;
                    
                    item.layer=syvelin.Unity.Gui.System.mainLayerID;

                    syvelin.Unity.Gui.System.ShowOverlayCamera(false,false,null);
                }

            break;
        }

        // hide
        if ( this._isHide )
        {
            this.oSlider.item.mesh.isTrasparent = true;
            this._sliderValue.item.transparency = 1f;
        }
        else
        {
            this.oSlider.item.mesh.isTrasparent = false;
            this._sliderValue.item.transparency = 0;
        }
        
        // disable
        if ( this._isDisable )
        {
            this.oSlider.item.transparency = 0.5f;
            this.oSlider.item.isInteractive = false;
            this._sliderValue.item.transparency = 0.5f;
            this._baseItem.item.isInteractive= false;
        }
        else
        {
            this.oSlider.item.transparency = 0;
            this.oSlider.item.isInteractive = true;
            
            if (!_isHide)
                this._sliderValue.item.transparency = 0;

            this._baseItem.item.isInteractive=true;
        }
        
        _baseItem.Update();
    }

    /// <summary>
    /// Disables all interaction.
    /// </summary>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void DisableAllInteraction(bool value)
    {
        item.isInteractive=!value;
        oSlider.item.isInteractive=!value;
        oSlider.handler.item.isInteractive=!value;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetValue(float value)
    {
        oSlider.SetValue(value);
    }

    /// <summary>
    /// Sets the icon.
    /// </summary>
    /// <param name="icon">Icon.</param>
    public void SetIcon(IconModel icon)
    {
        if (icon!=null)
        {
            sliderIcon=icon;

            if (_baseItem.isMapStyle)
            {
                _sliderValue.item.mesh.texture=icon.Icon;
                _sliderValue.item.mesh.textureOffset=icon.IconTextureOffset;
                _sliderValue.item.mesh.textureSize=icon.IconTextureSize;
                _sliderValue.item.mesh.color=icon.IconTextureColor;
            }
        }
    }

    #endregion
}

#region PUBLIC INTERFACE

/// <summary>
///  Gui 3d class that derive from item let you simulate a row of a listBox
///  that can contain a switch.
/// </summary>
/// <seealso cref="Gui 3d Eve Row Switch Pro"/> 
public class syvelinGui3dEveRowSwitchPro : MonoBehaviour
{
    #region MEMBERS

    /// <summary>
    /// Instance of controller
    /// </summary>
    private syvelinGui3dEveRowSwitchProController _controller = new syvelinGui3dEveRowSwitchProController();

    #endregion

    #region CONSTRUCT, DESTRUCT
    
    #endregion

    #region PROPERTIES

    /// <summary>
    /// Gets the syvelin controller.
    /// </summary>
    /// <value>The syvelin controller.</value>
    public syvelinIGui3dEveRowSwitchProController syvelinController
    {
        get { return _controller; }
    }
    #endregion

    #region INHERITED

    #region Unity MonoBehaviour Functions

    /// <summary>
    /// Unity Awake() function.
    /// </summary>
    private void Awake()
    {
	this.useGUILayout = false;
        _controller.onAwake( this );
    }
    
    /// <summary>
    /// Unity OnDestroy() function.
    /// </summary>
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion
    #endregion
}
#endregion

public class syvelinGui3dEveRowSwitchProController : syvelinIGui3dEveRowSwitchProController, syvelinIGui3dBaseController
{
    #region MEMBERS
    /// <summary>
    /// Class item row.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    // base component
    syvelinIGui3dButtonProController _switch;

    // icon
    IconModel _iconOn=new IconModel();
    IconModel _iconOff=new IconModel();

    // hide
    bool _isHide;
    
    // disable
    bool _isDisable;
    
    // control the time mode
    bool _isTimerMode;

    // switch mode.
    EGfxSwitchMode _switchMode;

    // height
    float _zHeight;
    
    // switch state.
    bool _switchState;

    // callback that indicate change value.
    syvelinGui3dEveRowSwitchProEvent _onValueChangeCallback;
    
    // callback when user click over a child component. delegate are defined in interface.
    syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    
    syvelinGui3dEveRowProEvent _onClickedCallback;
    
    syvelinGui3dEveRowSwitchProEvent _onBuildTimerInterface;

    #endregion

    #region CONSTRUCT, DESTRUCT
    
    public syvelinGui3dEveRowSwitchProController()
    {
        
    }
    #endregion

    /// <summary>
    /// Gets the icons.
    /// </summary>
    /// <returns>The icons.</returns>
    public List<IconModel>GetIcons()
    {
        return new List<IconModel>() { _iconOff, _iconOn};
    }

    #region PROPERTIES

    /// <summary>
    /// Is the item hidden state:
    /// Item still visible but transparent.
    /// Still use space on layout.
    /// No interaction possible.
    /// </summary>
    public bool IsHide
    {
        get
        {
            return this._isHide;
        }
        set
        {
            if (this._isHide != value)
            {
                this._isHide = value;
                this._baseItem.IsHide = value;

                update_presentation();
            }
        }
    }
    
    /// <summary>
    /// Is the item disable state.
    /// Item interaction disable.
    /// </summary>
    public bool IsDisable
    {
        get
        {
            return this._isDisable;
        }
        set
        {
            if (this._isDisable != value)
            {
                this._isDisable = value;
                this._baseItem.IsDisable = value;

                update_presentation();
            }
        }
    }

    /// <summary>
    /// Let the user to set time mode.
    /// </summary>
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; }
    }

    /// <summary>
    /// Gets the text component if exists.
    /// </summary>
    /// <value>The text.</value>
    public syvelinIGui3dMeshText switchText
    {
        get { return _switch.text; }
    }

    /// <summary>
    /// Gets or sets the switch mode.
    /// </summary>
    /// <value>The switch mode.</value>
    public EGfxSwitchMode switchMode
    {
        get { return _switchMode; }
        set { _switchMode = value; }
    }

    
    /// <summary>
    /// Gets the base item row.
    /// </summary>
    /// <value>The base item row.</value>
    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }
    
    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <value>The item.</value>
    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }
    
    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }
    
    /// <summary>
    /// Gets the height of the z.
    /// </summary>
    /// <value>The height of the z.</value>
    public float zHeight
    {
        get { return _zHeight; }
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="syvelinGui3dEveRowPro"/> is feedback bar visible.
    /// </summary>
    /// <value><c>true</c> if is feedback bar visible; otherwise, <c>false</c>.</value>
    public bool isFeedbackBarVisible
    {
        get { return _baseItem.isFeedbackBarVisible; }
        set { _baseItem.isFeedbackBarVisible = value; }
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="syvelinGui3dEveRowPro"/> is next screen button visible.
    /// </summary>
    /// <value><c>true</c> if this instance is next screen button visible; otherwise, <c>false</c>.</value>
    public bool isArrowSubMenuVisible
    {
        get { return _baseItem.isArrowSubMenuVisible; }
        set { _baseItem.isArrowSubMenuVisible = value; }
    }
    
    /// <summary>
    /// Callback value changed.
    /// </summary>
    /// <value>The on value change callback.</value>
    public syvelinGui3dEveRowSwitchProEvent onValueChangeCallback
    {
        get { return _onValueChangeCallback; }
        set { _onValueChangeCallback = value; }
    }
    
    /// <summary>
    /// Callback child component clicked.
    /// </summary>
    /// <value>The on click component callback.</value>
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }
    
    /// <summary>
    /// Callback when item is clicked.
    /// </summary>
    /// <value>The on clicked callback.</value>
    public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get { return _onClickedCallback; }
        set { _onClickedCallback = value; }
    }
    
    /// <summary>
    /// Called when [build timer interface].
    /// </summary>
    /// <value>The on build timer interface.</value>
    public syvelinGui3dEveRowSwitchProEvent onBuildTimerInterface
    {
        get { return _onBuildTimerInterface; }
        set { _onBuildTimerInterface = value; }
    }
    #endregion

    #region INHERITED

    #region Unity MonoBehaviour Functions

    /// <summary>
    /// Called every frame.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }
    #endregion

    /// <summary>
    /// Fase to awake the system before start and register behaviour with unity system.
    /// </summary>
    /// <param name="behaviour">Behaviour.</param>
    public void onAwake( MonoBehaviour behaviour )
    {
        #region Base item

        // awake and register
        _baseItem.onAwake( behaviour );
        
        // item event
        _baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback( onScreenChanged );
        _baseItem.item .onLayerChangedCallback += new syvelinOnLayerChangedCallback( onLayerChanged );
        _baseItem.item .onSizeChangedCallback += new syvelinOnSizeChangedCallback( onSizeChanged );
        _baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback( onTransparencyChanged );
        
        #endregion

        #region Component

        // Z height.
        Vector3 v= new Vector3(0f,0f,-0.001f);
        
        // create switch button
        this._switch = syvelin.Unity.Gui.System.CreateButton();
        this._switch.item.name = "_switch";
        this._switch.item.gameObject.transform.parent = this._baseItem.item.transform;
        this._switch.item.gameObject.transform.localPosition = new Vector3( this._switch.item.gameObject.transform.localPosition.x, this._switch.item.gameObject.transform.localPosition.y, v.z ) ;
        this._switch.text.text = string.Empty;
        this._switch.toggle=true;
        this._switch.item.selectable.parentNotify=true;

        // callback
        this._switch.onGfxStateCallback=new syvelinGui3dButtonProGfxEvent(delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { 

            if (!_isTimerMode)
            {
                if (sender.selected)
                {
                    if (_iconOn!=null)
                    {
                        _switch.item.mesh.texture=_iconOn.Icon;
                        _switch.item.mesh.textureSize =_iconOn.IconTextureSize;
                        _switch.item.mesh.textureOffset=_iconOn.IconTextureOffset;
                        _switch.item.mesh.color=_iconOn.IconTextureColor;
                        _switch.item.mesh.Update();
                    }
                }
                else
                {
                    if (_iconOff!=null)
                    {     
                        _switch.item.mesh.texture=_iconOff.Icon;
                        _switch.item.mesh.textureSize =_iconOff.IconTextureSize;
                        _switch.item.mesh.textureOffset=_iconOff.IconTextureOffset;                  
                        _switch.item.mesh.color=_iconOff.IconTextureColor;
                        _switch.item.mesh.Update();
                    }
                }
            }

        });
        
        // callback
        this._switch.onClickedCallback+=new syvelinGui3dButtonProEvent(delegate(syvelinIGui3dButtonProController sender) { 
            
            if (!_isTimerMode)
            {
                if (_switchMode== EGfxSwitchMode.Normal)
                {
                    _switchState=!_switchState;
                }else if (_switchMode== EGfxSwitchMode.SendOnlyOff)
                {
                    _switchState=false;
                }else if (_switchMode== EGfxSwitchMode.SendOnlyOn)
                {
                    _switchState=true;
                }
                
                sender.selected =_switchState;

                if (_onValueChangeCallback!=null)
                    _onValueChangeCallback(this);
            }
            else
            {
				if (_onClickComponentCallback!=null)
                	_onClickComponentCallback();
            }
            
        });
        
        // Z height.
        _zHeight= v.z;
        
        #endregion
    }
    
    /// <summary>
    /// Called on detroy process. It detroy all resources that contains.
    /// </summary>
    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    /// <summary>
    /// On screen size changed.
    /// </summary>
    /// <param name="w">Width.</param>
    /// <param name="h">Height.</param>
    private void onScreenChanged( float w, float h )
    {
        update_presentation();
    }

    /// <summary>
    /// Occurs when on layer has changed.
    /// </summary>
    /// <param name="oObj">Game object.</param>
    /// <param name="previousLayer">Previous layer.</param>
    private void onLayerChanged( GameObject oObj, int previousLayer )
    {
        _switch.item.layer=oObj.layer;
    }
    
    /// <summary>
    /// Occurs when on size has changed.
    /// </summary>
    /// <param name="oObj">Game object.</param>
    private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
    {
        update_presentation();
    }

    /// <summary>
    /// Occurs when on transparency has changed.
    /// </summary>
    /// <param name="transparency">Transparency.</param>
    private void onTransparencyChanged( float transparency )
    {
        _switch.item.transparency=transparency;
    }
    
    /// <summary>
    /// Update presentation after item inner layout is changed.
    /// </summary>
    private void update_presentation()
    {
        switch ( item.eVisualStyle )
        {
            
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                
                Vector3 vb=_baseItem.item .size;
                
                Vector3 v=_switch .item.gameObject.transform.localPosition;
                
                _switch.item.size = (Vector3)msUtility.CalculateComponentSize(_baseItem.item.size.x, 1 ) ;
                _switch.item.mesh.scale=msUtility.CalculateScale(_switch.item.size,0.75f);
                _switch.item.mesh.Update();
                _switch.item.gameObject.transform.localPosition = new Vector3( vb.x - (_switch.item.size.x/2) -(_switch.item.size.x*0.5f), -vb.y / 2 + _switch.item.size.y / 2, v.z ) ;

                var listValue=new List<float>();
                listValue.Add(_baseItem.text.offset.x);
                listValue.Add(_switch.item.size.x);
                _baseItem.overflowScale= msUtility.TextOverFlowScale(listValue,_baseItem.item.size.x);
                _baseItem.text.Update();
                
                break;
            
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                
                Vector3 vb1=_baseItem.item .size;
                
                Vector3 v1=_switch .item.gameObject.transform.localPosition;
                
                _switch.item.size = vb1;
                _switch.item.mesh.scale =msUtility.CalculateScale(_switch.item.size,0.75f);
                _switch.item.mesh.Update();
                _switch.item.gameObject.transform.localPosition = new Vector3( 0f, -vb1.y / 2 + _switch.item.size.y / 2, v1.z ) ;
                
                break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                
                Vector3 vb2=_baseItem.item .size;
                
                Vector3 v2=_switch .item.gameObject.transform.localPosition;
                
                _switch.item.size = vb2;
                _switch.item.mesh.scale =msUtility.CalculateScale(_switch.item.size,0.75f);
                _switch.item.mesh.Update();
                _switch.item.gameObject.transform.localPosition = new Vector3( 0f, -vb2.y / 2 + _switch.item.size.y / 2, v2.z ) ;
                
                break;
        }

        // hide
        if ( this._isHide )
        {
            this._switch.item.mesh.isTrasparent = true;
        }
        else
        {
            this._switch.item.mesh.isTrasparent = false;
        }
        
        // disable
        if ( this._isDisable )
        {
            this._switch.item.transparency = 0.5f;
            this._switch.item.isInteractive = false;
        }
        else
        {
            this._switch.item.transparency = 0f;
            this._switch.item.isInteractive = true;
        }
        
        _baseItem.item.eVisualStyle= item.eVisualStyle;
        _baseItem.Update();
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="newValue">New value.</param>
    public void SetValue(bool newValue)
    {
            _switchState=newValue;
            this._switch .selected=_switchState;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The value.</returns>
    public bool GetValue()
    {
        return _switchState;
    }

    /// <summary>
    /// Sets the icon.
    /// </summary>
    /// <param name="iconOff">Icon off.</param>
    /// <param name="iconOn">Icon on.</param>
    public void SetIcon(IconModel iconOff,IconModel iconOn)
    {
        this._iconOn=iconOn;
        this._iconOff=iconOff;

        if (!_switchState)
        {
            if (iconOff!=null)
            {
                _switch.item.mesh.texture=iconOff.Icon;
                _switch.item.mesh.textureSize =iconOff.IconTextureSize;
                _switch.item.mesh.textureOffset=iconOff.IconTextureOffset;
                _switch.item.mesh.color=iconOff.IconTextureColor;
                _switch.item.mesh.Update();
            }
        }
        else
        {
            if (iconOn!=null)
            {
                _switch.item.mesh.texture=iconOn.Icon;
                _switch.item.mesh.textureSize =iconOn.IconTextureSize;
                _switch.item.mesh.textureOffset=iconOn.IconTextureOffset;
                _switch.item.mesh.color=iconOn.IconTextureColor;
                _switch.item.mesh.Update();
            }
        }
    }

    /// <summary>
    /// Disables all interaction.
    /// </summary>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void DisableAllInteraction(bool value)
    {
        item.isInteractive=!value;
        _switch.item.isInteractive=!value;
    }

    /// <summary>
    /// Returns the component value as string
    /// </summary>
    /// <returns>The value as string.</returns>
    public string GetValueAsString()
    {
        if (_switchState)
            return "1"; 
        else
            return "0"; 
    }

    #endregion
}
#region PUBLIC INTERFACE

/// <summary>
///  Gui 3d class that derive from item let you simulate a row of a listBox
///  that contain a system tree.
/// </summary>
/// <seealso cref="Gui 3d Eve Treeview Pro"/> 
public class syvelinGui3dEveSystemInfoPro : MonoBehaviour
{
    #region MEMBERS

    /// <summary>
    /// Instance of controller
    /// </summary>
    private syvelinGui3dEveSystemInfoProController _controller = new syvelinGui3dEveSystemInfoProController();
    #endregion

    #region CONSTRUCT, DESTRUCT
    
    #endregion

    #region PROPERTIES

    /// <summary>
    /// Gets the syvelin controller.
    /// </summary>
    /// <value>The syvelin controller.</value>
    public syvelinIGui3dEveSystemInfoProController syvelinController
    {
        get { return _controller; }
    }
    #endregion

    #region INHERITED

    #region Unity MonoBehaviour Functions

    /// <summary>
    /// Unity Awake() function.
    /// </summary>
    private void Awake()
    {
	this.useGUILayout = false;
        _controller.onAwake( this );
    }
    
    /// <summary>
    /// Unity OnDestroy() function.
    /// </summary>
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion
    #endregion
}
#endregion

public class syvelinGui3dEveSystemInfoProController : syvelinIGui3dEveSystemInfoProController, syvelinIGui3dBaseController
{
    #region PROPERTIES

    /// <summary>
    /// Gets the base item row.
    /// </summary>
    /// <value>The base item row.</value>
    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }
    
    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <value>The item.</value>
    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }
    
    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }
    
    /// <summary>
    /// Gets the height of the z.
    /// </summary>
    /// <value>The height of the z.</value>
    public float zHeight
    {
        get { return _zHeight; }
    }

    /// <summary>
    /// Gets the list.
    /// </summary>
    /// <value>The list.</value>
    public syvelinIGui3dListProController list
    {
        get { return _infoList; }
    }
    #endregion

    #region MEMBERS
    /// <summary>
    /// Class item row.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    /// <summary>
    /// Inner list tree.
    /// </summary>
    syvelinIGui3dListProController _infoList;

    // height
    float _zHeight;
    
    #endregion
    
    #region CONSTRUCT, DESTRUCT
    
    public syvelinGui3dEveSystemInfoProController()
    {
        
    }
    #endregion

    #region INHERITED

    #region Unity MonoBehaviour Functions

    /// <summary>
    /// Called every frame.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    #endregion

    /// <summary>
    /// Fase to awake the system before start and register behaviour with unity system.
    /// </summary>
    /// <param name="behaviour">Behaviour.</param>
    public void onAwake( MonoBehaviour behaviour )
    {
        #region Base item

        // awake and register
        _baseItem.onAwake( behaviour );
        
        // item event
        _baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback( onScreenChanged );
        _baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback( onLayerChanged );
        _baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback( onSizeChanged );
        _baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback( onTransparencyChanged );
        
        #endregion

        #region Component


        _zHeight=_baseItem.item.transform.localPosition.z;
        
        _baseItem.text.text= string.Empty;
        _baseItem.text.Update();
        
        _infoList = syvelin.Unity.Gui.System.CreateList();
        _infoList.item.mesh.isEmpty=true;
        _infoList.horizontal=false;
        _infoList.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
        _infoList.scrollBar.item.isActive=true;
        _infoList.outline=false;
        _infoList.item.name="list";
        _infoList.item.transform.parent=this._baseItem.item.transform;
        _infoList.item.mesh.Update();
        
        #endregion
    }
    
    /// <summary>
    /// Called on detroy process. It detroy all resources that contains.
    /// </summary>
    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    /// <summary>
    /// On screen size changed.
    /// </summary>
    /// <param name="w">Width.</param>
    /// <param name="h">Height.</param>
    private void onScreenChanged( float w, float h )
    {
        update_presentation();
    }

    /// <summary>
    /// Occurs when on layer has changed.
    /// </summary>
    /// <param name="oObj">Game object.</param>
    /// <param name="previousLayer">Previous layer.</param>
    private void onLayerChanged( GameObject oObj, int previousLayer )
    {
        _infoList.item.layer=_baseItem.item.layer=oObj.layer;
    }
    
    /// <summary>
    /// Occurs when on size has changed.
    /// </summary>
    /// <param name="oObj">Game object.</param>
    private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
    {
        update_presentation();
    }

    /// <summary>
    /// Occurs when on transparency has changed.
    /// </summary>
    /// <param name="transparency">Transparency.</param>
    private void onTransparencyChanged( float transparency )
    {
        _infoList.item.transparency=_baseItem.item.transparency = transparency;
    }
    
    /// <summary>
    /// Update presentation after item inner layout is changed.
    /// </summary>
    private void update_presentation()
    {
        this._infoList.item.size = new Vector3(this._baseItem.item.size.x,this._baseItem.item.size.y);
        this._infoList.item.transform.localPosition = new Vector3(0f,0,this._baseItem.item.transform.localPosition.z-0.001f);
    }

    /// <summary>
    /// Adds the info item.
    /// </summary>
    /// <param name="item">Item.</param>
    public void AddInfoItem(syvelinIGui3dBaseController item)
    {
        if (_infoList!=null)
            _infoList.AddItem(item);
    }
    #endregion
}
#region PUBLIC INTERFACE

/// <summary>
///  Gui 3d class that build a step timeline 3D for structured sequence.
/// </summary>
/// <seealso cref="Eve Gui 3d Pro"/> 
public class syvelinGui3dEveTimeLinePro : MonoBehaviour
{
    #region MEMBERS

    /// <summary>
    /// Instance of controller
    /// </summary>
    private syvelinGui3dEveTimeLineProController _controller = new syvelinGui3dEveTimeLineProController();

    #endregion

    #region CONSTRUCT, DESTRUCT

    #endregion

    #region PROPERTIES

    /// <summary>
    /// Gets the syvelin controller.
    /// </summary>
    /// <value>The syvelin controller.</value>
    public syvelinIGui3dEveTimeLineProController syvelinController
    {
        get { return _controller; }
    }
    #endregion

    #region INHERITED

    #region Unity MonoBehaviour Functions

    /// <summary>
    /// Unity Awake() function.
    /// </summary>
    private void Awake()
    {
	this.useGUILayout = false;
        _controller.onAwake( this );
    }
    
    /// <summary>
    /// Unity OnDestroy() function.
    /// </summary>
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion
    #endregion
}
#endregion
