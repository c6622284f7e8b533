/*
 * Builds and lays out a 3D climate-control panel. The panel is a dark background item owned by an
 * inner button controller, with child widgets parented under it. onAwake must run first: it
 * creates every child, styles it and hooks the background item's screen, size, layer and
 * transparency callbacks. update_presentation rebuilds all sizes and positions from the background
 * size: a top row chosen by which icons SetIcon supplied, a rounded temperature box, a tuner with
 * plus and minus arrows on the right, and five label and drop-down rows that fill the rest. Layer
 * and transparency changes are copied to every child. The plus and minus buttons step the tuner
 * and start or stop named coroutines on the stored MonoBehaviour.
 */
using UnityEngine;

/// <summary>
/// Implements both interfaces by forwarding item, text and zHeight to the inner controller _base.
/// _base's item is the transform parent of every widget created in onAwake, so moving or hiding
/// that item carries the whole panel with it.
/// </summary>
public class syvelinGui3dEveClimaProController : syvelinIGui3dEveClimaProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Set in onAwake and used only by co_Manager to start and stop coroutines by name; while it is
    /// null, co_Manager does nothing.
    /// </summary>
    MonoBehaviour _behaviour;
    /// <summary>
    /// Created with the object, but its item is used only after _base.onAwake has run inside
    /// onAwake. It supplies the background item, text and base depth of the panel.
    /// </summary>
    syvelinGui3dButtonProController     _base = new syvelinGui3dButtonProController();


    /// <summary>
    /// Set by SetIcon. In update_presentation each non-null icon adds one bit to the top-row mask:
    /// chrono thermostat 1, power off 2, power on 4 and switch 8.
    /// </summary>
    IconModel _powerOffIcon;
    IconModel _powerOnIcon;
    IconModel _chronoThermostatIcon;
    IconModel _switchOnOffIcon;

    /// <summary>
    /// Non-interactive rounded shape drawn behind the tuner and both arrows; its size and position
    /// set the arrow layout in update_presentation.
    /// </summary>
    syvelinIGui3dButtonProController    _roundBackground;
    /// <summary>
    /// Transparent, interactive hit areas at z -0.005 that change the tuner value; the matching Gfx
    /// buttons carry the arrow icons at z -0.007 in front and are not interactive.
    /// </summary>
    syvelinIGui3dButtonProController    _plusButton;
    syvelinIGui3dButtonProController    _minusButton;
    syvelinIGui3dButtonProController    _plusButtonGfx;
    syvelinIGui3dButtonProController    _minusButtonGfx;

    /// <summary>
    /// Top-row widgets. update_presentation turns each on or off and shares the row width among
    /// them, based on the icon mask.
    /// </summary>
    syvelinIGui3dEveRowScenarioProController _switchOnScenario;
    syvelinIGui3dEveRowScenarioProController _switchOffScenario;
    syvelinIGui3dEveRowSwitchProController _switchOnOff;
    /// <summary>
    /// Each drop-down, and its label, is shown only while the drop-down has at least one item; the
    /// check runs on every layout pass.
    /// </summary>
    syvelinIGui3dDropDownProController _modeDropDown;
    syvelinIGui3dDropDownProController _fanSpeedDropDown;
    syvelinIGui3dDropDownProController _verticalVanePosDropDown;
    syvelinIGui3dDropDownProController _horizontalVanePosDropDown;
    syvelinIGui3dDropDownProController _seasonDropDown;

    syvelinIGui3dTextProController _textPower;    
    syvelinIGui3dTextProController _textTemperature;
    /// <summary>
    /// Rounded box behind the temperature value, exposed through TextTemperatureValue so callers
    /// can set the value text. Its text is shifted down by a quarter of the label height on every
    /// layout pass.
    /// </summary>
    syvelinIGui3dTextProController _textTemperatureValue;
    syvelinIGui3dTextProController _textMode;
    syvelinIGui3dTextProController _textFanSpeed;
    syvelinIGui3dTextProController _textVerticalVanePos;
    syvelinIGui3dTextProController _textHorizontalVanePos;
    syvelinIGui3dTextProController _textSeason;

    syvelinIGui3dEveRowChronothermostatProController _chronothermostat;

    syvelinIGui3dEveRowTunerProController _tuner;

    /// <summary>
    /// Extra depth added to _base.zHeight by the zHeight property. It is set once, at the end of
    /// onAwake, to _base.zHeight minus 0.001 as read at that time; with a base depth of 0.01 the
    /// property then returns 0.01 + 0.009 = 0.019.
    /// </summary>
    float _zHeight = 0.0f;

    /// <summary>
    /// These getters expose the child controllers so callers can fill items and subscribe to
    /// events; all of them return null until onAwake has created the children.
    /// </summary>
    public syvelinIGui3dDropDownProController ModeDropDown
    {
        get { return _modeDropDown; }
    }
    public syvelinIGui3dDropDownProController FanSpeedDropDown
    {
        get { return _fanSpeedDropDown; }
    }
    public syvelinIGui3dDropDownProController SeasonDropDown
    {
        get { return _seasonDropDown; }
    }
    public syvelinIGui3dDropDownProController VerticalVanePositionDropDown
    {
        get { return _verticalVanePosDropDown; }
    }
    public syvelinIGui3dDropDownProController HorizontalVanePositionDropDown
    {
        get { return _horizontalVanePosDropDown; }
    }
    public syvelinIGui3dEveRowScenarioProController SwitchOnScenario
    {
        get { return _switchOnScenario; }
    }
    public syvelinIGui3dEveRowScenarioProController SwitchOffScenario
    {
        get { return _switchOffScenario; }
    }
    public syvelinIGui3dEveRowSwitchProController SwitchOnOff
    {
        get { return _switchOnOff; }
    }
    public syvelinIGui3dEveRowTunerProController Tuner
    {
        get { return _tuner; }
    }
    public syvelinIGui3dEveRowChronothermostatProController Chronothermostat
    {
        get { return _chronothermostat; }
    }
    public syvelinIGui3dTextProController TextTemperatureValue
    {
        get { return _textTemperatureValue; }
    }
    /// <summary>
    /// Reads or replaces the label shown above the temperature value and rebuilds its text mesh at
    /// once. update_presentation resizes the label but never changes its wording; using it before
    /// onAwake throws, because _textTemperature is still null.
    /// </summary>
    public string temperatureLabel
    {
        get { return _textTemperature.text.text; }
        set { _textTemperature.text.text = value; _textTemperature.text.Update(); }
    }

    #region syvelinIGui3dButtonProController
    /// <summary>
    /// Forwards to _base, so callbacks subscribed through item in onAwake are attached to the
    /// background item.
    /// </summary>
    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }

    /// <summary>
    /// Combines the base depth with the offset computed at the end of onAwake.
    /// </summary>
    public float zHeight
    {
        get { return _base.zHeight + _zHeight; }
    }
    #endregion

    /// <summary>
    /// Updates the base first, then recomputes the whole layout, so every call costs a full pass
    /// over all child widgets.
    /// </summary>
    public void Update() 
    {
        _base.Update();
        update_presentation();
    }
    
    /// <summary>
    /// Order matters here: the behaviour is stored, _base is awakened before its item is touched,
    /// the handlers are subscribed, and then the children are created and parented. No layout is
    /// computed here; sizes and positions appear on the first Update or on a screen or size
    /// callback.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        // Screen and size changes both lead to a full relayout, while layer and transparency
        // changes are only copied to the children.
        item.onScreenChangedCallback += onScreenChanged;  
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        _base.text.text = string.Empty;
        {
            // The texture size is (1, app height divided by one row height); for example, an app
            // height of 1080 and a row height of 108 give (1, 10).
            _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
            _base.item.mesh.textureSize = new Vector2(1.0f, msScreen.AppHeight / msUtility.CalculateHeightRow());
            // Opaque dark grey used as the panel background colour.
            _base.item.mesh.color = new Color32(28, 28, 28, 255);
        }
        text.anchor = TextAnchor.MiddleLeft;
        text.Update();
        // Both scenario rows have no background, icon style, letterbox feedback and bottom-centred
        // text; the text stays empty until SetIcon gives a power icon's text.
        _switchOnScenario = msFactory.CreateScenario("_switchOn");
        _switchOnScenario.item.name = "_switchOnScenario";        
        _switchOnScenario.item.gameObject.transform.parent = _base.item.transform;
        _switchOnScenario.baseItemRow.withoutBackground = true;
        _switchOnScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        _switchOnScenario.baseItemRow.LetterBoxFeedbackBar = true;
        _switchOnScenario.scenarioText.text = string.Empty;
        _switchOnScenario.scenarioText.anchor = TextAnchor.LowerCenter;        
        
        _switchOffScenario = msFactory.CreateScenario("_switchOff");
        _switchOffScenario.item.name = "_switchOffScenario";
        _switchOffScenario.item.gameObject.transform.parent = _base.item.transform;
        _switchOffScenario.baseItemRow.withoutBackground = true;
        _switchOffScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        _switchOffScenario.baseItemRow.LetterBoxFeedbackBar = true;
        _switchOffScenario.scenarioText.text = string.Empty;
        _switchOffScenario.scenarioText.anchor = TextAnchor.LowerCenter;

        // Styled the same way as the scenario rows; SetIcon later supplies its normal and selected
        // icons, value and text.
        _switchOnOff = msFactory.CreateSwitch("_switchOnOff");
        _switchOnOff.item.name = "_switchOnOff";
        _switchOnOff.item.gameObject.transform.parent = _base.item.transform;
        _switchOnOff.baseItemRow.withoutBackground = true;
        _switchOnOff.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        _switchOnOff.baseItemRow.LetterBoxFeedbackBar = true;
        _switchOnOff.switchText.text = string.Empty;
        _switchOnOff.switchText.anchor = TextAnchor.LowerCenter;

        // Created inactive, with no texture and a fully transparent mesh, so only its text could
        // ever be seen.
        _textPower = syvelin.Unity.Gui.System.CreateText();
        _textPower.item.name = "_textPower";        
        _textPower.item.gameObject.transform.parent = _base.item.transform;
        _textPower.text.text = string.Empty;
        // A null texture and a colour with zero alpha are used on every label here, so only the
        // text is visible and no box is drawn.
        _textPower.item.mesh.texture = null;
        _textPower.item.mesh.color = new Color32(0, 0, 0, 0);
        _textPower.text.anchor = TextAnchor.MiddleCenter;
        _textPower.item.isActive = false;

        _textTemperature = syvelin.Unity.Gui.System.CreateText();
        _textTemperature.item.name = "_textTemperature";
        _textTemperature.item.gameObject.transform.parent = _base.item.transform;
        _textTemperature.text.text = string.Empty;
        _textTemperature.item.mesh.texture = null;
        _textTemperature.item.mesh.color = new Color32(0, 0, 0, 0);
        _textTemperature.text.anchor = TextAnchor.MiddleCenter;
        // Text overflow is allowed, unlike the drop-down labels, which set overflow to false.
        _textTemperature.text.overflow = true;
        _textTemperature.text.Update();

        _textTemperatureValue = syvelin.Unity.Gui.System.CreateText();
        _textTemperatureValue.item.name = "_textTemperatureValue";
        _textTemperatureValue.item.gameObject.transform.parent = _base.item.transform;        
        _textTemperatureValue.text.text = string.Empty;
        // Uses the same texture and colour as the round background. The corner radius set here is
        // replaced on every layout pass by half the scaled width.
        _textTemperatureValue.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _textTemperatureValue.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _textTemperatureValue.item.mesh.cornerMask = 15;
        _textTemperatureValue.item.mesh.cornerRadius = 0.1f;
        _textTemperatureValue.item.mesh.cornerResolution = 20;
        _textTemperatureValue.text.anchor = TextAnchor.MiddleCenter;        

        // Drop-downs are created without a texture and with the arrow hidden; update_presentation
        // assigns the item background texture and sizes them as squares.
        _modeDropDown = syvelin.Unity.Gui.System.CreateDropDown();
        _modeDropDown.item.name = "_modeDropDown";
        _modeDropDown.item.gameObject.transform.parent = _base.item.transform;        
        _modeDropDown.item.mesh.texture = null;
        _modeDropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
        _modeDropDown.Arrow.item.isActive = false;

        _textMode = syvelin.Unity.Gui.System.CreateText();
        _textMode.item.name = "_textMode";
        _textMode.item.gameObject.transform.parent = _base.item.transform;
        // Default label text; SetDropDownText replaces it only when it receives a non-empty
        // string.
        _textMode.text.text = "Mode";
        _textMode.item.mesh.texture = null;
        _textMode.item.mesh.color = new Color32( 0, 0, 0, 0 );
        _textMode.text.anchor = TextAnchor.MiddleLeft;
        _textMode.text.overflow = false;
        _textMode.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

        _fanSpeedDropDown = syvelin.Unity.Gui.System.CreateDropDown();
        _fanSpeedDropDown.item.name = "_fanSpeedDropDown";
        _fanSpeedDropDown.item.gameObject.transform.parent = _base.item.transform;        
        _fanSpeedDropDown.item.mesh.texture = null;
        _fanSpeedDropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
        _fanSpeedDropDown.Arrow.item.isActive = false;

        _textFanSpeed = syvelin.Unity.Gui.System.CreateText();
        _textFanSpeed.item.name = "_textFanSpeed";
        _textFanSpeed.item.gameObject.transform.parent = _base.item.transform;
        _textFanSpeed.text.text = "Fan speed";
        _textFanSpeed.item.mesh.texture = null;
        _textFanSpeed.item.mesh.color = new Color32(0, 0, 0, 0);
        _textFanSpeed.text.anchor = TextAnchor.MiddleLeft;
        _textFanSpeed.text.overflow = false;
        _textFanSpeed.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

        _verticalVanePosDropDown = syvelin.Unity.Gui.System.CreateDropDown();
        _verticalVanePosDropDown.item.name = "_verticalVanePosDropDown";
        _verticalVanePosDropDown.item.gameObject.transform.parent = _base.item.transform;
        _verticalVanePosDropDown.item.mesh.texture = null;
        _verticalVanePosDropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
        _verticalVanePosDropDown.Arrow.item.isActive = false;

        _textVerticalVanePos = syvelin.Unity.Gui.System.CreateText();
        _textVerticalVanePos.item.name = "_textVerticalVanePos";
        _textVerticalVanePos.item.gameObject.transform.parent = _base.item.transform;
        _textVerticalVanePos.text.text = "Vertical vane position";
        _textVerticalVanePos.item.mesh.texture = null;
        _textVerticalVanePos.item.mesh.color = new Color32(0, 0, 0, 0);
        _textVerticalVanePos.text.anchor = TextAnchor.MiddleLeft;
        _textVerticalVanePos.text.overflow = false;
        _textVerticalVanePos.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

        _horizontalVanePosDropDown = syvelin.Unity.Gui.System.CreateDropDown();
        _horizontalVanePosDropDown.item.name = "_horizontalVanePosDropDown";
        _horizontalVanePosDropDown.item.gameObject.transform.parent = _base.item.transform;
        _horizontalVanePosDropDown.item.mesh.texture = null;
        _horizontalVanePosDropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
        // Only this drop-down turns on overflow for its own text; the other drop-downs leave their
        // text settings as created.
        _horizontalVanePosDropDown.text.overflow = true;
        _horizontalVanePosDropDown.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
        _horizontalVanePosDropDown.Arrow.item.isActive = false;

        _textHorizontalVanePos = syvelin.Unity.Gui.System.CreateText();
        _textHorizontalVanePos.item.name = "_textHorizontalVanePos";
        _textHorizontalVanePos.item.gameObject.transform.parent = _base.item.transform;
        _textHorizontalVanePos.text.text = "Horizontal vane position";
        _textHorizontalVanePos.item.mesh.texture = null;
        _textHorizontalVanePos.item.mesh.color = new Color32(0, 0, 0, 0);
        _textHorizontalVanePos.text.anchor = TextAnchor.MiddleLeft;
        _textHorizontalVanePos.text.overflow = false;
        _textHorizontalVanePos.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

        _seasonDropDown = syvelin.Unity.Gui.System.CreateDropDown();
        _seasonDropDown.item.name = "_seasonDropDown";
        _seasonDropDown.item.gameObject.transform.parent = _base.item.transform;
        _seasonDropDown.item.mesh.texture = null;
        _seasonDropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
        _seasonDropDown.Arrow.item.isActive = false;

        _textSeason = syvelin.Unity.Gui.System.CreateText();
        _textSeason.item.name = "_textSeason";
        _textSeason.item.gameObject.transform.parent = _base.item.transform;
        _textSeason.text.text = "Season";
        _textSeason.item.mesh.texture = null;
        _textSeason.item.mesh.color = new Color32(0, 0, 0, 0);
        _textSeason.text.anchor = TextAnchor.MiddleLeft;
        _textSeason.text.overflow = false;
        _textSeason.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

        // The tuner ignores options and gets a black background. forceTextValueFontSize is set
        // here; update_presentation then assigns textValue.fontSize directly on every pass.
        _tuner = msFactory.CreateTuner("_tuner");
        _tuner.item.name = "_tuner";
        _tuner.item.transform.parent = _base.item.transform;
        _tuner.baseItemRow.ignoreOptions = true;
        _tuner.baseItemRow.item.mesh.color = Color.black;
        _tuner.forceTextValueFontSize = true;

        // Not interactive, with empty text; the handler added below does nothing when its graphic
        // state changes.
        _roundBackground = syvelin.Unity.Gui.System.CreateButton();
        _roundBackground.item.isInteractive = false;
        _roundBackground.item.name = "_roundBackground";
        _roundBackground.text.text = string.Empty;
        _roundBackground.text.Update();
        _roundBackground.onGfxStateCallback += (sender, eState) => { };
        _roundBackground.item.transform.parent = _base.item.transform;
        _roundBackground.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _roundBackground.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _roundBackground.item.mesh.cornerMask = 15;
        _roundBackground.item.mesh.cornerRadius = 0.1f;
        _roundBackground.item.mesh.cornerResolution = 10;
        _roundBackground.item.mesh.Update();

        {//PLUS BUTTON
            // The icon atlas lookup returns a rectangle whose x and y are used as the texture size
            // and whose z and w are used as the texture offset.
            Vector4 v4 = Vector4.zero;

            _plusButton = syvelin.Unity.Gui.System.CreateButton();
            _plusButton.onGfxStateCallback += (sender, eState) => { };
            _plusButton.item.name = "_plusButton";
            _plusButton.item.mesh.color = Color.clear;            
            _plusButton.text.text = string.Empty;
            _plusButton.text.Update();
            _plusButton.item.transform.parent = _base.item.transform;
            
            // A press starts the co_Increment coroutine through co_Manager and then applies one
            // step right away. For example, a value of 21 with an increment of 0.5 becomes 21.5
            // before any repeat. Listeners are not told until the button is released.
            _plusButton.item.selectionCallbacks.onDownCallback = delegate (syvelinSelectionManager.SelectionData oData)
            {
                co_Manager(ECommandTuner.MouseDownPlus);
                _tuner.SetValue(_tuner.GetValue() + _tuner.increment);
            };

            // Release stops every coroutine on _behaviour and then calls DispatchEvents, so
            // listeners hear about the final value once, not about each step.
            _plusButton.item.selectionCallbacks.onUpCallback = delegate (syvelinSelectionManager.SelectionData oData)
            {
                co_Manager(ECommandTuner.MouseUpPlus);
                _tuner.DispatchEvents();
            };
                      
            _plusButton.Update();
            _plusButton.item.mesh.Update();

            // Arrow-up icon drawn in front of the hit area. It is marked not interactive, so
            // presses are handled by _plusButton underneath it.
            _plusButtonGfx = syvelin.Unity.Gui.System.CreateButton();
            _plusButtonGfx.onGfxStateCallback += (sender, eState) => { };
            _plusButtonGfx.item.name = "_plusButtonGfx";                     
            _plusButtonGfx.item.mesh.color = Color.white;
            _plusButtonGfx.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;            
            v4 = syvelin.Unity.Gui.System.skin.icons.Get("arrow_up");
            _plusButtonGfx.item.mesh.textureSize = new Vector2(v4.x, v4.y);
            _plusButtonGfx.item.mesh.textureOffset = new Vector2(v4.z, v4.w);
            _plusButtonGfx.text.text = string.Empty;
            _plusButtonGfx.item.isInteractive = false;
            _plusButtonGfx.text.Update();
            _plusButtonGfx.item.transform.parent = _base.item.transform;
            _plusButtonGfx.Update();
            _plusButtonGfx.item.mesh.Update();
        }
        {//MINUS BUTTON
            Vector4 v4 = Vector4.zero;

            // Mirror of the plus button: the press starts co_Decrement and takes one increment off
            // the tuner value; the release stops the coroutines and dispatches events.
            _minusButton = syvelin.Unity.Gui.System.CreateButton();
            _minusButton.onGfxStateCallback += (sender, eState) => { };
            _minusButton.item.name = "_minusButton";
            _minusButton.item.mesh.color = Color.clear;            
            _minusButton.text.text = string.Empty;
            _minusButton.text.Update();

            _minusButton.item.transform.parent = _base.item.transform;
            
            _minusButton.item.selectionCallbacks.onDownCallback = delegate (syvelinSelectionManager.SelectionData oData)
            {
                co_Manager(ECommandTuner.MouseDownMinus);
                _tuner.SetValue(_tuner.GetValue() - _tuner.increment);
            };
           
            _minusButton.item.selectionCallbacks.onUpCallback = delegate (syvelinSelectionManager.SelectionData a)
            {
                co_Manager(ECommandTuner.MouseUpMinus);
                _tuner.DispatchEvents();
            };
            
            _minusButton.Update();

            // Arrow-down icon picked from the same atlas and placed over the minus hit area.
            _minusButtonGfx = syvelin.Unity.Gui.System.CreateButton();
            _minusButtonGfx.onGfxStateCallback += (sender, eState) => { };
            _minusButtonGfx.item.name = "_minusButtonGfx";            
            _minusButtonGfx.item.mesh.color = Color.white;
            _minusButtonGfx.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;            
            v4 = syvelin.Unity.Gui.System.skin.icons.Get("arrow_down");
            _minusButtonGfx.item.mesh.textureSize = new Vector2(v4.x, v4.y);
            _minusButtonGfx.item.mesh.textureOffset = new Vector2(v4.z, v4.w);
            _minusButtonGfx.text.text = string.Empty;
            _minusButtonGfx.item.isInteractive = false;
            _minusButtonGfx.text.Update();
            _minusButtonGfx.item.transform.parent = _base.item.transform;
            _minusButtonGfx.Update();
            _minusButtonGfx.item.mesh.Update();
        }


        // Chrono thermostat row with the same look as the scenario rows; its label sits at the
        // bottom centre and is filled by SetIcon.
        _chronothermostat = msFactory.CreateChronotermostatRow("_chronothermostat");
        _chronothermostat.item.name = "_chronothermostat";
        _chronothermostat.item.transform.parent = _base.item.transform;
        _chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        _chronothermostat.baseItemRow.withoutBackground = true;
        _chronothermostat.baseItemRow.LetterBoxFeedbackBar = true;
        _chronothermostat.switchLabel.anchor = TextAnchor.LowerCenter;

        // The depth offset is taken from the base depth as it is at the end of onAwake; the
        // zHeight property adds it back to the live base depth.
        Vector3 v3New = Vector3.zero;

        v3New.z = _base.zHeight - 0.001f;

        _zHeight = v3New.z;
    }

    /// <summary>
    /// Only forwards to the inner controller.
    /// </summary>
    public void onDestroy()
    {
        _base.onDestroy();
    }

    /// <summary>
    /// The width and height arguments are not read; the layout is rebuilt from the background
    /// item's current size.
    /// </summary>
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Chained assignment: the first child takes oObj.layer, and each later child copies the
    /// previous child's layer, so all children end up on the new layer. A newly added child must be
    /// put into this chain, or it will stay on its old layer.
    /// </summary>
    void onLayerChanged(GameObject oObj, int previousLayer)
    {        
        _switchOnOff.item.layer = oObj.layer; _switchOffScenario.item.layer = _switchOnOff.item.layer; _switchOnScenario.item.layer = _switchOffScenario.item.layer; _textPower.item.layer = _switchOnScenario.item.layer;
        _textTemperature.item.layer = _textPower.item.layer; _seasonDropDown.item.layer = _textTemperature.item.layer; _fanSpeedDropDown.item.layer = _seasonDropDown.item.layer; _modeDropDown.item.layer = _fanSpeedDropDown.item.layer;
        _textTemperatureValue.item.layer = _modeDropDown.item.layer; _textFanSpeed.item.layer = _textTemperatureValue.item.layer; _textSeason.item.layer = _textFanSpeed.item.layer; _textMode.item.layer = _textSeason.item.layer;
        _tuner.item.layer = _textMode.item.layer; _roundBackground.item.layer = _tuner.item.layer; _minusButtonGfx.item.layer = _roundBackground.item.layer; _plusButtonGfx.item.layer = _minusButtonGfx.item.layer;
        _minusButton.item.layer = _plusButtonGfx.item.layer; _plusButton.item.layer = _minusButton.item.layer; _chronothermostat.item.layer = _plusButton.item.layer; _horizontalVanePosDropDown.item.layer = _chronothermostat.item.layer;
        _verticalVanePosDropDown.item.layer = _horizontalVanePosDropDown.item.layer; _textHorizontalVanePos.item.layer = _verticalVanePosDropDown.item.layer; _textVerticalVanePos.item.layer = _textHorizontalVanePos.item.layer;
    }

    /// <summary>
    /// Any resize of the background item triggers a full relayout, because every child size is
    /// derived from the background size.
    /// </summary>
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the new transparency to every child in the same chained way as the layer handler,
    /// ending with the vertical vane label.
    /// </summary>
    void onTransparencyChanged(float transparency)
    {
        _switchOnOff.item.transparency = transparency; _switchOffScenario.item.transparency = _switchOnOff.item.transparency; _switchOnScenario.item.transparency = _switchOffScenario.item.transparency; _textPower.item.transparency = _switchOnScenario.item.transparency;
        _textTemperature.item.transparency = _textPower.item.transparency; _seasonDropDown.item.transparency = _textTemperature.item.transparency; _fanSpeedDropDown.item.transparency = _seasonDropDown.item.transparency; _modeDropDown.item.transparency = _fanSpeedDropDown.item.transparency;
        _textTemperatureValue.item.transparency = _modeDropDown.item.transparency; _textFanSpeed.item.transparency = _textTemperatureValue.item.transparency; _textSeason.item.transparency = _textFanSpeed.item.transparency; _textMode.item.transparency = _textSeason.item.transparency;
        _tuner.item.transparency = _textMode.item.transparency; _roundBackground.item.transparency = _tuner.item.transparency; _minusButtonGfx.item.transparency = _roundBackground.item.transparency; _plusButtonGfx.item.transparency = _minusButtonGfx.item.transparency;
        _minusButton.item.transparency = _plusButtonGfx.item.transparency; _plusButton.item.transparency = _minusButton.item.transparency; _chronothermostat.item.transparency = _plusButton.item.transparency; _horizontalVanePosDropDown.item.transparency = _chronothermostat.item.transparency;
        _verticalVanePosDropDown.item.transparency = _horizontalVanePosDropDown.item.transparency; _textHorizontalVanePos.item.transparency = _verticalVanePosDropDown.item.transparency; _textVerticalVanePos.item.transparency = _textHorizontalVanePos.item.transparency;
    }

    /// <summary>
    /// Subscribed in onAwake and takes no action for any graphic state.
    /// </summary>
    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    /// <summary>
    /// Recomputes the full layout from the background size, from top to bottom. A row for the icons
    /// is placed first. Next come the rounded temperature box and its label. The tuner, round
    /// background and arrow buttons go in the right half of the area below the box. Five label and
    /// drop-down rows, each one fifth of that area, come last. Negative local y moves down.
    /// </summary>
    void update_presentation()
    {
        // The top row is 1.2 row heights tall; for example, a row height of 0.1 gives 0.12.
        float fRowHeight = msUtility.CalculateHeightRow() * 1.2f;

        // Builds a bit mask from which icons SetIcon provided. For example, a chrono thermostat
        // icon plus a power-on icon give 1 | 4 = 5, which selects the layout with power-on on the
        // left half and the chrono thermostat on the right half.
        int iSwitchStatus = 0;
        if(_chronoThermostatIcon != null)
            iSwitchStatus |= 1;

        if (_powerOffIcon != null)
            iSwitchStatus |= 2;

        if (_powerOnIcon != null)
            iSwitchStatus |= 4;

        if (_switchOnOffIcon != null)
            iSwitchStatus |= 8;

        // Whenever the switch bit 8 is set (cases 8 to 15), both scenarios are hidden whatever
        // power icons exist; only the chrono bit then decides between a full-width switch and a
        // switch and chrono thermostat in two halves.
        switch (iSwitchStatus)
        {
            // With no icons, the whole top row is hidden, and the temperature box later moves up
            // to y = 0.
            case 0:
                _switchOnOff.item.isActive = false; _switchOffScenario.item.isActive = false; _switchOnScenario.item.isActive = false; _chronothermostat.item.isActive = false;
                break;
            case 1:
                _switchOnOff.item.isActive = false;
                _switchOffScenario.item.isActive = false;
                _switchOnScenario.item.isActive = false;
                _chronothermostat.item.isActive = true;
                // Full width, so the centring term (width - width) / 2 is 0 and the row starts at
                // the left edge, 0.001 in front of the background.
                _chronothermostat.item.size = new Vector3(_base.item.size.x, fRowHeight);
                _chronothermostat.item.transform.localPosition = new Vector3(((_base.item.size.x - _chronothermostat.item.size.x) / 2.0f), 0.0f, -0.001f);
                _chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _chronothermostat.switchLabel.fontSize = msUtility.CalculateFontSize(_chronothermostat.item.size, msUtility.EFontSize.small);
                _chronothermostat.switchLabel.Update();
                _chronothermostat.Update();
                break;
            case 2:
                _switchOnOff.item.isActive = false;
                _switchOffScenario.item.isActive = true;
                _switchOnScenario.item.isActive = false;
                _chronothermostat.item.isActive = false;
                _switchOffScenario.item.size = new Vector3(_base.item.size.x, fRowHeight);
                _switchOffScenario.item.transform.localPosition = new Vector3(((_base.item.size.x - _switchOffScenario.item.size.x) / 2.0f), 0.0f, -0.001f);
                _switchOffScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _switchOffScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOffScenario.item.size, msUtility.EFontSize.small);
                _switchOffScenario.scenarioText.Update();
                _switchOffScenario.Update();
                break;
            case 3:
                _switchOnOff.item.isActive = false;
                _switchOffScenario.item.isActive = true;
                _switchOnScenario.item.isActive = false;
                _chronothermostat.item.isActive = true;
                // Power off takes the left half at x = 0 and the chrono thermostat the right half
                // at x = width / 2.
                _switchOffScenario.item.size = new Vector3(_base.item.size.x / 2.0f, fRowHeight);
                _switchOffScenario.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);                
                _switchOffScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _switchOffScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOffScenario.item.size, msUtility.EFontSize.small);
                _switchOffScenario.Update();
                _chronothermostat.item.size = new Vector3(_base.item.size.x / 2.0f, fRowHeight);
                _chronothermostat.item.transform.localPosition = new Vector3(_base.item.size.x / 2.0f, 0.0f, -0.001f);
                _chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _chronothermostat.switchLabel.fontSize = msUtility.CalculateFontSize(_chronothermostat.item.size, msUtility.EFontSize.small);
                _chronothermostat.switchLabel.Update();
                _chronothermostat.Update();
                break;
            case 4:
                _switchOnOff.item.isActive = false;
                _switchOffScenario.item.isActive = false;
                _switchOnScenario.item.isActive = true;
                _chronothermostat.item.isActive = false;
                _switchOnScenario.item.size = new Vector3(_base.item.size.x, fRowHeight);
                _switchOnScenario.item.transform.localPosition = new Vector3(((_base.item.size.x - _switchOnScenario.item.size.x) / 2.0f), 0.0f, -0.001f);
                _switchOnScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _switchOnScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOnScenario.item.size, msUtility.EFontSize.small);
                _switchOnScenario.scenarioText.Update();
                _switchOnScenario.Update();
                break;
            case 5:
                _switchOnOff.item.isActive = false;
                _switchOffScenario.item.isActive = false;
                _switchOnScenario.item.isActive = true;
                _chronothermostat.item.isActive = true;
                _switchOnScenario.item.size = new Vector3(_base.item.size.x / 2.0f, fRowHeight);
                _switchOnScenario.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
                _switchOnScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _switchOnScenario.scenarioText.Update();
                _switchOnScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOnScenario.item.size, msUtility.EFontSize.small);
                _switchOnScenario.Update();
                _chronothermostat.item.size = new Vector3(_base.item.size.x / 2.0f, fRowHeight);
                _chronothermostat.item.transform.localPosition = new Vector3(_base.item.size.x / 2.0f, 0.0f, -0.001f);
                _chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _chronothermostat.switchLabel.fontSize = msUtility.CalculateFontSize(_chronothermostat.item.size, msUtility.EFontSize.small);
                _chronothermostat.switchLabel.Update();
                _chronothermostat.Update();
                break;
            case 6:
                _switchOnOff.item.isActive = false;
                _switchOffScenario.item.isActive = true;
                _switchOnScenario.item.isActive = true;
                _chronothermostat.item.isActive = false;
                _switchOnScenario.item.size = new Vector3(_base.item.size.x / 2.0f, fRowHeight);
                _switchOnScenario.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
                _switchOnScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _switchOnScenario.scenarioText.Update();
                _switchOnScenario.Update();
                _switchOffScenario.item.size = new Vector3(_base.item.size.x / 2.0f, fRowHeight);
                _switchOffScenario.item.transform.localPosition = new Vector3(_base.item.size.x / 2.0f, 0.0f, -0.001f);
                _switchOffScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _switchOffScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOffScenario.item.size, msUtility.EFontSize.small);
                _switchOffScenario.scenarioText.Update();
                _switchOffScenario.Update();
                break;
            case 7:
                _switchOnOff.item.isActive = false;
                _switchOffScenario.item.isActive = true;
                _switchOnScenario.item.isActive = true;
                _chronothermostat.item.isActive = true;
                // Three equal thirds: power on at 0, power off at width / 3, and the chrono
                // thermostat at the power-off width plus width / 3. With a width of 0.9 they start
                // at 0, 0.3 and 0.6.
                _switchOnScenario.item.size = new Vector3(_base.item.size.x / 3.0f, fRowHeight);
                _switchOnScenario.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
                _switchOnScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _switchOnScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOnScenario.item.size, msUtility.EFontSize.small);
                _switchOnScenario.scenarioText.Update();
                _switchOnScenario.Update();
                _switchOffScenario.item.size = new Vector3(_base.item.size.x / 3.0f, fRowHeight);
                _switchOffScenario.item.transform.localPosition = new Vector3(_base.item.size.x / 3.0f, 0.0f, -0.001f);
                _switchOffScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _switchOffScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOffScenario.item.size, msUtility.EFontSize.small);
                _switchOffScenario.scenarioText.Update();
                _switchOffScenario.Update();
                _chronothermostat.item.size = new Vector3(_base.item.size.x / 3.0f, fRowHeight);
                _chronothermostat.item.transform.localPosition = new Vector3(_switchOffScenario.item.size.x + (_base.item.size.x / 3.0f), 0.0f, -0.001f);
                _chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _chronothermostat.switchLabel.fontSize = msUtility.CalculateFontSize(_chronothermostat.item.size, msUtility.EFontSize.small);
                _chronothermostat.switchLabel.Update();
                _chronothermostat.Update();
                break;
            case 8:
            case 10:
            case 12:
            case 14:
                // The switch fills the whole row width; the other three widgets are hidden even
                // when their icons were supplied.
                _switchOnOff.item.isActive = true;
                _switchOffScenario.item.isActive = false;
                _switchOnScenario.item.isActive = false;
                _chronothermostat.item.isActive = false;
                _switchOnOff.item.size = new Vector3(_base.item.size.x, fRowHeight);
                _switchOnOff.item.transform.localPosition = new Vector3(((_base.item.size.x - _switchOnOff.item.size.x) / 2.0f), 0.0f, -0.001f);
                _switchOnOff.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _switchOnOff.switchText.fontSize = msUtility.CalculateFontSize(_switchOnOff.item.size, msUtility.EFontSize.small);
                _switchOnOff.switchText.Update();
                _switchOnOff.Update();
                break;
            case 9:
            case 11:
            case 13:
            case 15:
                _switchOnOff.item.isActive = true;
                _switchOffScenario.item.isActive = false;
                _switchOnScenario.item.isActive = false;
                _chronothermostat.item.isActive = true;
                // The switch takes the left half and the chrono thermostat the right half starting
                // at width / 2.
                _switchOnOff.item.size = new Vector3(_base.item.size.x / 2.0f, fRowHeight);
                _switchOnOff.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
                _switchOnOff.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _switchOnOff.switchText.fontSize = msUtility.CalculateFontSize(_switchOnOff.item.size, msUtility.EFontSize.small);
                _switchOnOff.switchText.Update();
                _switchOnOff.Update();
                _chronothermostat.item.size = new Vector3(_base.item.size.x / 2.0f, fRowHeight);
                _chronothermostat.item.transform.localPosition = new Vector3((_base.item.size.x / 2.0f), 0.0f, -0.001f);
                _chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _chronothermostat.switchLabel.fontSize = msUtility.CalculateFontSize(_chronothermostat.item.size, msUtility.EFontSize.small);
                _chronothermostat.switchLabel.Update();
                _chronothermostat.Update();
                break;
        }

        // Despite its name, this is the vertical start of the temperature box: one top-row height
        // down (for example -0.12) when any top widget exists, and 0 when the mask is 0.
        float xCurrent_row = -fRowHeight;

        if (iSwitchStatus == 0)
            xCurrent_row = 0.0f;

        // The box spans the full width, and its height is half the panel height minus one row
        // height. With a 1.0 by 2.0 panel and a row height of 0.1, the box is 1.0 by 0.9.
        _textTemperatureValue.item.size = new Vector3(_base.item.size.x, _base.item.size.y / 2.0f - msUtility.CalculateHeightRow());
        _textTemperatureValue.item.transform.localPosition = new Vector3(((_base.item.size.x - _textTemperatureValue.item.size.x) / 2.0f), xCurrent_row, -0.001f);
        _textTemperatureValue.item.mesh.scale = msUtility.CalculateScale(_textTemperatureValue.item.size);
        // The corner radius is half the scaled width. The texture height counts row heights, so a
        // box 0.9 high with a 0.1 row gives 9.
        _textTemperatureValue.item.mesh.cornerRadius = _textTemperatureValue.item.size.x * _textTemperatureValue.item.mesh.scale.x * 0.5f;
        _textTemperatureValue.item.mesh.textureSize = new Vector2(1.0f, _textTemperatureValue.item.size.y / msUtility.CalculateHeightRow());
        
        // The font size is 20% of the box's smaller side; with a 1.0 by 0.9 box that gives 0.18.
        if (_textTemperatureValue.item.size.x < _textTemperatureValue.item.size.y)
            _textTemperatureValue.text.fontSize = _textTemperatureValue.item.size.x * 0.2f;
        else
            _textTemperatureValue.text.fontSize = _textTemperatureValue.item.size.y * 0.2f;
        _textTemperatureValue.item.mesh.Update();

        // The label is as wide as the panel and half as high as the box. It is placed one eighth
        // of the box height lower and 0.002 nearer the camera, so it draws over the box. With a
        // 0.9 box, the label is 0.45 high, and its font is 25% of that, which is 0.1125.
        _textTemperature.item.size = new Vector3(_base.item.size.x, _textTemperatureValue.item.size.y / 2.0f);
        _textTemperature.item.transform.localPosition = new Vector3(_textTemperatureValue.item.transform.localPosition.x, _textTemperatureValue.item.transform.localPosition.y - (_textTemperatureValue.item.size.y / 8.0f), _textTemperatureValue.item.transform.localPosition.z - 0.002f);
        if (_textTemperature.item.size.x < _textTemperature.item.size.y)
            _textTemperature.text.fontSize = _textTemperature.item.size.x * 0.25f;
        else
            _textTemperature.text.fontSize = _textTemperature.item.size.y * 0.25f;
        _textTemperature.text.Update();

        // Pushes the value text down by a quarter of the label height (0.45 / 4 = 0.1125 in the
        // example) so the label and the value do not overlap.
        _textTemperatureValue.text.offset = new Vector3(0.0f, -_textTemperature.item.size.y / 4.0f);
        _textTemperatureValue.text.Update();
        
        // The tuner is a square with a quarter of the panel's smaller side; a 1.0 by 2.0 panel
        // gives 0.25.
        Vector3 v3 = new Vector3((_base.item.size.x / 4.0f), (_base.item.size.x / 4.0f));        
        if (_base.item.size.x > _base.item.size.y) 
            v3 = new Vector3((_base.item.size.y / 4.0f), (_base.item.size.y / 4.0f));

        // The height of the area below the temperature box. In the example, 2.0 - 0.9 + (-0.12) =
        // 0.98, because the box ends at y = -1.02.
        float new_y = _base.item.size.y - _textTemperatureValue.item.size.y + _textTemperatureValue.item.transform.localPosition.y;
        _tuner.item.size = v3;
        // The tuner is centred in the right half and centred vertically in the lower area. In the
        // example, x = 0.5 + (0.5 - 0.125) / 2 = 0.6875 and y = -1.02 - (0.98 - 0.25) / 2 =
        // -1.385.
        _tuner.item.transform.localPosition = new Vector3(_base.item.size.x / 2.0f+ ((_base.item.size.x / 2.0f) - ((_tuner.item.size.x ) / 2.0f)) / 2.0f, -(_base.item.size.y- new_y) - ((new_y - _tuner.item.size.y) / 2.0f), -0.005f);
        _tuner.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        _tuner.baseItemRow.backgroundColor = Color.black;
        _tuner.zHeigthNumericPad = -1.0f;
        _tuner.Update();
        
        // The value font is 30% of the tuner width, capped at 30% of a row height. In the example,
        // 0.075 is capped to 0.03.
        float font_size = (_tuner.item.size.x * 0.3f);
        if ((msUtility.CalculateHeightRow() * 0.3f) < font_size) font_size = msUtility.CalculateHeightRow() * 0.3f;
        _tuner.textValue.fontSize = font_size;
        _tuner.textValue.Update();

        // The round background uses 90% of the lower area's height (0.882 in the example) and is
        // centred vertically in that area.
        float round_height = new_y - new_y / 10.0f;

        // The background is 75% of the tuner width (0.1875), at x = 0.5 + (0.5 - 0.1875 + 0.125) /
        // 2 = 0.71875 and y = -1.02 - (0.98 - 0.882) / 2 = -1.069. The plus and minus items use
        // the same x.
        _roundBackground.item.size = new Vector3((_tuner.item.size.x * 0.75f), round_height);
        _roundBackground.item.transform.localPosition = new Vector3(_base.item.size.x / 2.0f + ((_base.item.size.x / 2.0f) - _roundBackground.item.size.x + _tuner.item.size.x / 2) / 2.0f, -(_base.item.size.y- new_y) - ((new_y - _roundBackground.item.size.y) / 2.0f), -0.005f);
        // A corner radius of width / 2.5 (0.075 in the example) makes the background a rounded
        // pill.
        _roundBackground.item.mesh.cornerRadius = _roundBackground.item.size.x / 2.5f;
        _roundBackground.item.mesh.textureSize = new Vector2(1.0f, msScreen.AppHeight / msUtility.CalculateHeightRow());
        // The space left above and below the tuner inside the background, (0.882 - 0.25) / 2 =
        // 0.316 in the example; it sets the height of each arrow icon.
        float textcornerarad = (_roundBackground.item.size.y - _tuner.item.size.y) / 2.0f;
        // The plus hit area is a quarter of the panel height tall and aligned with the top of the
        // round background; the arrow icon uses the same top edge at z -0.007, in front of the hit
        // area.
        _plusButton.item.size = new Vector3((_tuner.item.size.x * 0.75f), _base.item.size.y / 4.0f);
        _plusButton.item.transform.localPosition = new Vector3(_base.item.size.x / 2.0f + ((_base.item.size.x / 2.0f) - _roundBackground.item.size.x + _tuner.item.size.x / 2) / 2.0f, _roundBackground.item.transform.localPosition.y, -0.005f);
        _plusButtonGfx.item.size = new Vector3( (_tuner.item.size.x * 0.75f), textcornerarad);
        _plusButtonGfx.item.transform.localPosition = new Vector3(_base.item.size.x / 2.0f + ((_base.item.size.x / 2.0f) - _roundBackground.item.size.x + _tuner.item.size.x / 2) / 2.0f, _roundBackground.item.transform.localPosition.y, -0.007f);
        _plusButtonGfx.item.mesh.scale = msUtility.CalculateScale(_plusButtonGfx.item.size, 0.75f);
        

        _minusButton.item.size = _plusButton.item.size;
        // The minus items are placed so that their bottom edge meets the background's bottom edge.
        // With a 0.5 high hit area, the top is at -1.069 - 0.882 + 0.5 = -1.451.
        _minusButton.item.transform.localPosition = new Vector3(_base.item.size.x / 2.0f + ((_base.item.size.x / 2.0f) - _roundBackground.item.size.x + _tuner.item.size.x / 2) / 2.0f, _roundBackground.item.transform.localPosition.y - _roundBackground.item.size.y+ _minusButton.item.size.y , -0.005f);
        _minusButtonGfx.item.size = _plusButtonGfx.item.size;
        _minusButtonGfx.item.transform.localPosition = new Vector3(_base.item.size.x / 2.0f + ((_base.item.size.x / 2.0f) - _roundBackground.item.size.x + _tuner.item.size.x / 2) / 2.0f, _roundBackground.item.transform.localPosition.y-_roundBackground.item.size.y+ _minusButtonGfx.item.size.y , -0.007f);
        _minusButtonGfx.item.mesh.scale = msUtility.CalculateScale(_minusButtonGfx.item.size, 0.75f);


        // The height left for the drop-down rows is the area below the box minus four times
        // mainCamera.pixelSize.y. The starting offset is the box's bottom edge plus that same
        // amount, so the rows still end at the panel's bottom edge.
        float rowHeightAndText = _base.item.size.y - _textTemperatureValue.item.size.y + _textTemperatureValue.item.transform.localPosition.y - syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4.0f;       
        float rowAndTempHeight = _textTemperatureValue.item.size.y - _textTemperatureValue.item.transform.localPosition.y + syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4.0f;

        // Each row is rowHeightAndText / 10 * 2, one fifth of the available height, so five rows
        // fill it exactly. In the example, 0.98 / 5 is about 0.196 each.
        int row_count = 10;
        // The labels start half a row height in from the left edge, and each label's width is a
        // quarter of the panel width minus that inset. In the example, they start at 0.05 and are
        // 0.2 wide.
        float text_cornerarad = _base.item.size.x /4;
        float available_height = msUtility.CalculateHeightRow() / 2.0f;
        float available_width = (_base.item.size.x) - (_base.item.size.x - _tuner.item.transform.localPosition.x) - text_cornerarad;
        float text_scale = 1.0f;

        _textMode.item.size = new Vector3(text_cornerarad - available_height , (rowHeightAndText / (float)row_count) * 2.0f);
        _textMode.item.transform.localPosition = new Vector3(available_height, -rowAndTempHeight, -0.005f);
        _textMode.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
        // Square drop-down, 75% of the row height (about 0.147), centred horizontally on the panel
        // and vertically on its label row.
        _modeDropDown.item.size = new Vector3(_textMode.item.size.y * 0.75f, _textMode.item.size.y * 0.75f);         
        _modeDropDown.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _modeDropDown.item.mesh.scale = new Vector3(text_scale, text_scale);
        _modeDropDown.item.transform.localPosition = new Vector3(((_base.item.size.x - _modeDropDown.item.size.x) / 2.0f), _textMode.item.transform.localPosition.y - ((_textMode.item.size.y - _modeDropDown.item.size.y) / 2.0f), -0.005f);
        _modeDropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_modeDropDown.Arrow.item.size, 0.5f);

        // A hidden row still keeps its slot, because rowAndTempHeight advances the same way
        // whether the row is shown or not.
        if (_modeDropDown.countItems > 0)
        {
            _modeDropDown.item.isActive = true;
            _textMode.item.isActive = true;
        }
        else
        {
            _modeDropDown.item.isActive = false;
            _textMode.item.isActive = false;
        }
        
        // All rows share the same height, so adding any row's height moves down by exactly one
        // slot.
        rowAndTempHeight += _textMode.item.size.y;
        _textFanSpeed.item.size = new Vector3(text_cornerarad - available_height, (rowHeightAndText / (float)row_count) * 2.0f);
        _textFanSpeed.item.transform.localPosition = new Vector3(available_height, -rowAndTempHeight, -0.005f);
        _textFanSpeed.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
        _fanSpeedDropDown.item.size = new Vector3(_textFanSpeed.item.size.y * 0.75f, _textFanSpeed.item.size.y * 0.75f);         
        _fanSpeedDropDown.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _fanSpeedDropDown.item.mesh.scale = new Vector3(text_scale, text_scale);
        _fanSpeedDropDown.item.transform.localPosition = new Vector3(((_base.item.size.x - _fanSpeedDropDown.item.size.x) / 2.0f), _textFanSpeed.item.transform.localPosition.y - ((_textFanSpeed.item.size.y - _fanSpeedDropDown.item.size.y) / 2.0f), -0.005f);
        _fanSpeedDropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_fanSpeedDropDown.Arrow.item.size, 0.5f);
        if (_fanSpeedDropDown.countItems > 0)
        {
            _fanSpeedDropDown.item.isActive = true;
            _textFanSpeed.item.isActive = true;
        }
        else
        {
            _fanSpeedDropDown.item.isActive = false;
            _textFanSpeed.item.isActive = false;
        }
        
        // Third slot: vertical vane position label and drop-down, laid out the same way as the
        // rows above it.
        rowAndTempHeight += _textFanSpeed.item.size.y;
        _textVerticalVanePos.item.size = new Vector3(text_cornerarad - available_height, (rowHeightAndText / (float)row_count) * 2.0f);
        _textVerticalVanePos.item.transform.localPosition = new Vector3(available_height, -rowAndTempHeight, -0.005f);
        _textVerticalVanePos.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
        _verticalVanePosDropDown.item.size = new Vector3(_textVerticalVanePos.item.size.y * 0.75f, _textVerticalVanePos.item.size.y * 0.75f);         
        _verticalVanePosDropDown.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _verticalVanePosDropDown.item.mesh.scale = new Vector3(text_scale, text_scale);
        _verticalVanePosDropDown.item.transform.localPosition = new Vector3(((_base.item.size.x - _verticalVanePosDropDown.item.size.x) / 2.0f), _textVerticalVanePos.item.transform.localPosition.y - ((_textVerticalVanePos.item.size.y - _verticalVanePosDropDown.item.size.y) / 2.0f), -0.005f);
        _verticalVanePosDropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_verticalVanePosDropDown.Arrow.item.size, 0.5f);
        if (_verticalVanePosDropDown.countItems > 0)
        {
            _verticalVanePosDropDown.item.isActive = true;
            _textVerticalVanePos.item.isActive = true;
        }
        else
        {
            _verticalVanePosDropDown.item.isActive = false;
            _textVerticalVanePos.item.isActive = false;
        }
        
        // Fourth slot: horizontal vane position.
        rowAndTempHeight += _textMode.item.size.y;
        _textHorizontalVanePos.item.size = new Vector3(text_cornerarad - available_height, (rowHeightAndText / (float)row_count) * 2.0f);
        _textHorizontalVanePos.item.transform.localPosition = new Vector3(available_height, -rowAndTempHeight, -0.005f);
        _textHorizontalVanePos.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
        _horizontalVanePosDropDown.item.size = new Vector3(_textHorizontalVanePos.item.size.y * 0.75f, _textHorizontalVanePos.item.size.y * 0.75f);         
        _horizontalVanePosDropDown.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _horizontalVanePosDropDown.item.mesh.scale = new Vector3(text_scale, text_scale);
        _horizontalVanePosDropDown.item.transform.localPosition = new Vector3(((_base.item.size.x - _horizontalVanePosDropDown.item.size.x) / 2.0f), _textHorizontalVanePos.item.transform.localPosition.y - ((_textHorizontalVanePos.item.size.y - _horizontalVanePosDropDown.item.size.y) / 2.0f), -0.005f);
        _horizontalVanePosDropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_horizontalVanePosDropDown.Arrow.item.size, 0.5f);
        if (_horizontalVanePosDropDown.countItems > 0)
        {
            _horizontalVanePosDropDown.item.isActive = true;
            _textHorizontalVanePos.item.isActive = true;
        }
        else
        {
            _horizontalVanePosDropDown.item.isActive = false;
            _textHorizontalVanePos.item.isActive = false;
        }
        
        // Fifth and last slot: season. Its bottom lands on the panel's bottom edge.
        rowAndTempHeight += _textFanSpeed.item.size.y;
        _textSeason.item.size = new Vector3(text_cornerarad - available_height, (rowHeightAndText / (float)row_count) * 2.0f);
        _textSeason.item.transform.localPosition = new Vector3(available_height, -rowAndTempHeight, -0.005f);
        _textSeason.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
        _seasonDropDown.item.size = new Vector3(_textSeason.item.size.y * 0.75f, _textSeason.item.size.y * 0.75f);         
        _seasonDropDown.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _seasonDropDown.item.mesh.scale = new Vector3(text_scale, text_scale);
        _seasonDropDown.item.transform.localPosition = new Vector3(((_base.item.size.x - _seasonDropDown.item.size.x) / 2.0f), _textSeason.item.transform.localPosition.y - ((_textSeason.item.size.y - _seasonDropDown.item.size.y) / 2.0f), -0.005f);
        _seasonDropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_modeDropDown.Arrow.item.size, 0.5f);
        if (_seasonDropDown.countItems > 0)
        {
            _seasonDropDown.item.isActive = true;
            _textSeason.item.isActive = true;
        }
        else
        {
            _seasonDropDown.item.isActive = false;
            _textSeason.item.isActive = false;
        }
    }

    /// <summary>
    /// Stores the power-off, power-on, chrono thermostat and switch icons, and pushes each non-null
    /// one, with its text, into its widget. A null icon clears its mask bit, so the widget is
    /// hidden, but its old icon and text stay on it. The new top-row layout appears only on the
    /// next update_presentation, through Update or a screen or size callback.
    /// </summary>
    public void SetIcon(IconModel powerOffIcon, IconModel powerOnIcon, IconModel chronoThermostatIcon, IconModel iconCopy, IconModel iconPaste, IconModel iconEdit, IconModel iconSwitch, bool chronoThermostatState, bool switchState = false)
    {
        _powerOffIcon = powerOffIcon;
        _switchOnOffIcon = iconSwitch;

        if (powerOffIcon != null)
        {
            _switchOffScenario.SetIcon(powerOffIcon);
            _switchOffScenario.scenarioText.text = _powerOffIcon.text;
            _switchOffScenario.scenarioText.Update();
        }

        _powerOnIcon = powerOnIcon;

        if (powerOnIcon != null)
        {
            _switchOnScenario.SetIcon(powerOnIcon);
            _switchOnScenario.scenarioText.text = _powerOnIcon.text;
            _switchOnScenario.scenarioText.Update();
        }

        _chronoThermostatIcon = chronoThermostatIcon;

        if (chronoThermostatIcon != null)
        {
            // The chrono thermostat gets its icon, its starting state from chronoThermostatState,
            // and the icon's text as its label.
            _chronothermostat.SetIcon(_chronoThermostatIcon);
            _chronothermostat.SetValue(chronoThermostatState);
            _chronothermostat.switchLabel.text = chronoThermostatIcon.text;
            _chronothermostat.switchLabel.Update();
        }

        if (_switchOnOffIcon != null)
        {
            // Builds the normal and selected models from iconSwitch's icon and selected-icon
            // texture, size, offset and colour. The remaining Init arguments are null,
            // Vector3.one, Vector3.zero and a fully transparent colour.
            IconModel oSwitch = new IconModel();
            IconModel oSwitchSelected = new IconModel();

            oSwitch.Init(iconSwitch.Icon, iconSwitch.IconTextureSize, iconSwitch.IconTextureOffset, iconSwitch.IconTextureColor, null, Vector3.one, Vector3.zero, new Color32(0, 0, 0, 0));
            oSwitchSelected.Init(iconSwitch.IconSelected, iconSwitch.IconSelectedTextureSize, iconSwitch.IconSelectedTextureOffset, iconSwitch.IconSelectedTextureColor, null, Vector3.one, Vector3.zero, new Color32(0, 0, 0, 0));

            _switchOnOff.SetIcon(oSwitch, oSwitchSelected);
            // switchState defaults to false, so callers that leave it out start the switch in its
            // false state.
            _switchOnOff.SetValue(switchState);
            _switchOnOff.switchText.text = _switchOnOffIcon.text;
            _switchOnOff.switchText.Update();
        }
    }

    /// <summary>
    /// Each label changes only when its argument is not an empty string, and empty is the default.
    /// A label therefore cannot be cleared through this method, and a null argument is assigned as
    /// it is.
    /// </summary>
    public void SetDropDownText(string textMode = "", string textFanSpeed = "", string textVerticalVanePos = "", string textHorizontalVanePos = "", string textSeason = "")
    {
        if (textMode != string.Empty)
        {
            _textMode.text.text = textMode;
            _textMode.text.Update();
        }
        if (textFanSpeed != string.Empty)
        {
            _textFanSpeed.text.text = textFanSpeed;
            _textFanSpeed.text.Update();
        }
        if (textVerticalVanePos != string.Empty)
        {
            _textVerticalVanePos.text.text = textVerticalVanePos;
            _textVerticalVanePos.text.Update();
        }
        if (textHorizontalVanePos != string.Empty)
        {
            _textHorizontalVanePos.text.text = textHorizontalVanePos;
            _textHorizontalVanePos.text.Update();
        }
        if (textSeason != string.Empty)
        {
            _textSeason.text.text = textSeason;
            _textSeason.text.Update();
        }
    }

    /// <summary>
    /// Maps the button events to coroutines started by name on _behaviour, so that behaviour must
    /// define co_Increment and co_Decrement. Either release stops every coroutine running on that
    /// behaviour, not only these two. If _behaviour is null, nothing starts or stops, and a press
    /// still applies its single step.
    /// </summary>
    void co_Manager(ECommandTuner eCommand)
    {
        if (_behaviour != null)
        {
            switch (eCommand)
            {
                case ECommandTuner.MouseDownMinus:
                    _behaviour.StartCoroutine("co_Decrement");
                    break;
                case ECommandTuner.MouseDownPlus:                    
                    _behaviour.StartCoroutine("co_Increment");
                    break;
                case ECommandTuner.MouseUpPlus:
                case ECommandTuner.MouseUpMinus:
                    _behaviour.StopAllCoroutines();
                    break;
            }
        }
    }
}
