/*
 * Keeps one RGBLight scene-graph node and its GUI row in sync in both directions. The constructor
 * fills the row from the node and subscribes row events that write colour or power back into the
 * node. It also subscribes node callbacks that either forward changes tagged EChanger.Model
 * through the eve client or repaint the row for changes tagged EChanger.Eve. Clicking the row's
 * colour control builds a popup with a colour picker and preset buttons tied to the scene's colour
 * presets. In Timer edit mode a row click builds a week-timer screen whose callbacks edit a
 * working copy of the node's timers and push each change back with SetTimer; in EditUI mode a
 * click offers removal of the node. Destroy detaches the node callbacks and the timer screen,
 * after which isValid fails and the value handler does nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using syvelin.Unity;
using syvelin.Unity.Gui;

using static syvelin.Eden.SceneGraph;
using Gui = syvelin.Unity.Gui;

/// <summary>
/// Implements IBaseMVController; the node, eve client and row are nulled by Destroy, and isValid
/// reports whether all three are still set.
/// </summary>
public class rgbLightMVController : IBaseMVController
{
    //
    // Members
    //

    RGBLight _rgbLightNode = null;

    /// <summary>
    /// Client used to dispatch node values and timers whose change is tagged EChanger.Model.
    /// </summary>
    syvelin.Unity.IEveClientController _eve = null;

    /// <summary>
    /// List row showing name, colour, power switch and brightness; also the source of the label,
    /// icon, colour and layer copied into the timer screen.
    /// </summary>
    syvelinIGui3dEveRowRGBProController _rgbLightGfx = null;
    
    /// <summary>
    /// Colour picker inside the open popup; null whenever no popup is open, and checked before it
    /// is repainted from incoming node values.
    /// </summary>
    syvelinIGui3dEveRGBProController rgbPopUp = null;
    
    /// <summary>
    /// Popup shell hosting rgbPopUp; cleared when the popup closes or the scene reloads.
    /// </summary>
    syvelinIGui3dEvePopUpProController _popupGfx = null;
	
	/// <summary>
	/// True while no popup is open; the row's brightness handler writes the node only in that
	/// state, so row brightness changes made while the picker shows are ignored.
	/// </summary>
	bool popUpisClose = true;

    /// <summary>
    /// Icon drawn in the popup header; when null the popup keeps its default icon settings.
    /// </summary>
    Icon _iconPopUp = null;

    /// <summary>
    /// Timer screen built in Timer edit mode; destroyed by its back button or by Destroy.
    /// </summary>
    syvelinIGui3dEveTimerProController _timerGfx = null;
    /// <summary>
    /// Working copy of the node's week timers, rebuilt from GetTimers when the timer screen opens
    /// and when an Eve timer change arrives; timer callbacks edit it and send the edited week with
    /// SetTimer.
    /// </summary>
    syvelin.Eden.SceneWeekTimerCollection timers = null;
	/// <summary>
	/// Optional; used only to refresh the current node after a removal in EditUI mode.
	/// </summary>
	msSceneController _msSceneController = null;
    //
    // constructors
    //

    public rgbLightMVController(
        syvelin.Eden.SceneGraph.RGBLight rgbLightNode,
        syvelin.Unity.IEveClientController eve,
        syvelinIGui3dEveRowRGBProController rgbLightGfx,
        syvelin.Unity.ResourcesManager m_resources,
        syvelin.Eden.SceneGraph.Icon iconPopUp,
        Boolean isListViewCmp = false,
		msSceneController msSceneController = null
        )
    {
        // These assignments must come before the onChangeEditMode call below, which reads
        // _rgbLightGfx to set the row's timer mode.
        _rgbLightNode = rgbLightNode;
        _eve = eve;
        _rgbLightGfx = rgbLightGfx;
        _iconPopUp = iconPopUp;
		_msSceneController = msSceneController;
		
		// Applies the current edit mode once, then follows later changes; Destroy removes this
		// subscription.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += onChangeEditMode;
		
		// On scene reload the popup's game object is destroyed and the reference dropped, so
		// UpdatePresentation stops updating it.
		global::msSceneController.onReloadScene += delegate() 
		{
			if (_popupGfx != null)
			{
				GameObject.Destroy(_popupGfx.item.gameObject);
			}
			_popupGfx = null;
		};
		
        // Without node, row or resource manager the row is left unwired; only the edit-mode and
        // reload subscriptions above are active.
        if ((_rgbLightNode != null)
            && (_rgbLightGfx != null)
            && (m_resources != null)
            )
        {
            //
            // row initialization
            //

            _rgbLightGfx.text.text = _rgbLightNode.name;

            // The node stores its colour as a packed 32-bit value; ColorFromUint32 and
            // ColorUint32FromColor convert between that and Color32 throughout this class.
            UnityEngine.Color32 _color = syvelinMathUtility.ColorFromUint32(_rgbLightNode.value);
            _rgbLightGfx.setColor(_color);
            // Lights with a virtualPower switch take their on/off state from that switch; the row
            // switch mirrors its value, with any non-zero value shown as on.
            if (_rgbLightNode.virtualPower != null)
            {                
                _rgbLightNode.virtualPower.onValueChangeCallback += this.onSwitchColorChange;
                if (_rgbLightNode.virtualPower.value == 0)
                {
                    _rgbLightGfx.SetSwitchState(false);
                }
                else
                {
                    _rgbLightGfx.SetSwitchState(true);
                }
            }

            // Without virtualPower the colour value itself carries the state and is replaced by
            // black with alpha 1 for on or alpha 0 for off; with virtualPower only the switch is
            // set to 1 or 0 and the colour is left untouched.
            _rgbLightGfx.onSwitchChangeValue += delegate(syvelinIGui3dEveRowRGBProController sender) {

                if (_rgbLightNode.virtualPower == null)
                {
                    Debug.Log("SW VALUE " + sender.SwitchValue);
                    if (sender.SwitchValue)
                    {
                        _rgbLightNode.SetValue(syvelinMathUtility.ColorUint32FromColor(new Color32((byte)0, (byte)0, (byte)0, (byte)1)));
                    }
                    else
                    {
                        _rgbLightNode.SetValue(syvelinMathUtility.ColorUint32FromColor(new Color32((byte)0, (byte)0, (byte)0, (byte)0)));
                    }
                    
                }
                else 
                {
                    if (sender.SwitchValue)
                    {
                        _rgbLightNode.virtualPower.SetValue(1);
                    }
                    else
                    {
                        _rgbLightNode.virtualPower.SetValue(0);
                    }
                }
            };
            // show color picker
            _rgbLightGfx.onColorPopUpClick += delegate(syvelinIGui3dEveRowRGBProController sender) {

                // Marks the popup as open so row brightness changes stop writing the node until
                // onClosePopUp resets the flag.
                popUpisClose = false;

                _popupGfx = msFactory.CreatePopUp();

                if (_iconPopUp != null)
                {
                    // The icon's texture transform supplies offset and size as two-element arrays,
                    // index 0 for x and index 1 for y.
                    _popupGfx.iconTexture = m_resources.GetTexture2D(_iconPopUp.srcId);
                    if (_iconPopUp.enableColors)
                    {
                        _popupGfx.iconColor = new Color32(_iconPopUp.color.r, _iconPopUp.color.g, _iconPopUp.color.b, _iconPopUp.color.a);
                    }
                    else
                    {
                        _popupGfx.iconColor = UnityEngine.Color.white;
                    }
                    _popupGfx.iconTextureOffset = new UnityEngine.Vector2(_iconPopUp.textureTransform.offset[0], _iconPopUp.textureTransform.offset[1]);
                    _popupGfx.iconTextureSize = new UnityEngine.Vector2(_iconPopUp.textureTransform.size[0], _iconPopUp.textureTransform.size[1]);
                }

                _popupGfx.title = _rgbLightNode.name;

                // A z of -1 places the popup in front of the row content.
                _popupGfx.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y, -1);
                //popup
                rgbPopUp = msFactory.CreateColor(_popupGfx.title);
                // The picker fills the popup minus one row height and sits one row below its top,
                // 0.001 nearer in z so it draws over the popup background.
                rgbPopUp.item.size = new Vector3(_popupGfx.item.size.x, _popupGfx.item.size.y - msUtility.CalculateHeightRow(0));
                rgbPopUp.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0), _popupGfx.item.transform.localPosition.z - 0.001f);
                _popupGfx.list.AddItem(rgbPopUp);
                // The brightness control appears only in map-style scenes, seeded from the row's
                // current brightness.
                if (_rgbLightNode.scene.isGuiMapStyle)
                {
                    rgbPopUp.SetBrightness(_rgbLightGfx.Brightness());
                    rgbPopUp.withBrightness = true;
                }
                else
                {
                    rgbPopUp.withBrightness = false;
                }
                rgbPopUp.SetColor(syvelinMathUtility.ColorFromUint32(_rgbLightNode.value));

                // Shared list of scene presets; preset button ids index straight into it.
                List<ColorPreset> presets = _rgbLightNode.scene.colorPresets;


                // On close the layer popup is hidden unless the row lives in a list view, and
                // every preset's value callback is cleared outright, which removes the handlers
                // added below together with any other subscriber on those presets.
                _popupGfx.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController s) {
					
					if (!isListViewCmp)
					{
						Gui.System.HideLayerPopUp();
					}
					
                    foreach (ColorPreset colorP in presets) {
                        colorP.onValueChangeCallback = null;
                    }
                    rgbPopUp = null;
                    popUpisClose = true;
                    _popupGfx = null;

                };

                // Preset buttons are filled in list order, so button id n shows presets[n].
                int Id = 0;
                foreach (ColorPreset color in presets)
                {
                    rgbPopUp.SetPresetColor(Id, syvelinMathUtility.ColorFromUint32(color.value));
                    Id++;
                }

                // Saving a preset keeps the picked hue and saturation but takes brightness from
                // the button's shadeAlpha; a picked red with shadeAlpha 0.5 is stored as
                // half-bright red.
                rgbPopUp.onColorPresetChangeCallback += delegate(syvelinIGui3dEveRGBProController senderss, int id, UnityEngine.Color color) {

                    HSBColor colorAux = new HSBColor(color);
                    colorAux.b = senderss.GetPresetButton(id).shadeAlpha;
                    presets[id].SetValue(syvelinMathUtility.ColorUint32FromColor(colorAux.ToColor()));

                };

                // The node is written only when the mouse is released, not on every drag step, and
                // also when a preset button is clicked.
                rgbPopUp.onMouseUpCallback += delegate(syvelinIGui3dEveRGBProController sendersss, UnityEngine.Color color) {
                    _rgbLightNode.SetValue(syvelinMathUtility.ColorUint32FromColor(color));
                };

                rgbPopUp.onColorPresetClickCallback += delegate(syvelinIGui3dEveRGBProController senderss, int id, UnityEngine.Color color) {
                    _rgbLightNode.SetValue(syvelinMathUtility.ColorUint32FromColor(color));
                };

                // Exactly twelve preset handlers are attached, so colorPresets must hold at least
                // twelve entries or presets[i] throws. Each handler forwards Model-tagged changes
                // to the eve client and, for Eve-tagged ones, repaints the button chosen by the
                // preset's reference string.
                for (Int32 i = 0; i < 12; i++)
                {
                    presets[i].onValueChangeCallback += delegate(Base senders, EChanger eChanger) {
                        switch (eChanger) {
                            case EChanger.Model:
                                _eve.DispatchNodeValue(senders);
                                break;
                            case EChanger.Eve:
                                switch (senders.reference) {
                                    // Reference "10001" maps to button 0, counting up to "10012"
                                    // for button 11; any other reference changes nothing.
                                    case "10001":
                                        rgbPopUp.SetPresetColor(0, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    case "10002":
                                        rgbPopUp.SetPresetColor(1, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    case "10003":
                                        rgbPopUp.SetPresetColor(2, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    case "10004":
                                        rgbPopUp.SetPresetColor(3, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    case "10005":
                                        rgbPopUp.SetPresetColor(4, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    case "10006":
                                        rgbPopUp.SetPresetColor(5, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    case "10007":
                                        rgbPopUp.SetPresetColor(6, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    case "10008":
                                        rgbPopUp.SetPresetColor(7, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    case "10009":
                                        rgbPopUp.SetPresetColor(8, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    case "10010":
                                        rgbPopUp.SetPresetColor(9, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    case "10011":
                                        rgbPopUp.SetPresetColor(10, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    case "10012":
                                        rgbPopUp.SetPresetColor(11, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value));
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            default:
                                break;
                        }
                    };
                }
                // The picker is refreshed before the popup layer is shown.
                rgbPopUp.Update();
                syvelin.Unity.Gui.System.ShowLayerPopUp(_popupGfx);

            };
            // The row's brightness result becomes the node's new colour value directly, but only
            // while no popup is open.
            _rgbLightGfx.onBrightnessValueChange += delegate(syvelinIGui3dEveRowRGBProController senderBr) {
                if (popUpisClose)
                {
                    UnityEngine.Color32 newColor;
                    newColor = senderBr.getBrightness();
                    _rgbLightNode.SetValue(syvelinMathUtility.ColorUint32FromColor(newColor));
                }
            };

            // A row click opens the mode-dependent options built by onBuildOptions.
            _rgbLightGfx.onClickComponentCallback += new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions);

            //
            // add event listeners
            //
            _rgbLightGfx.baseItemRow.isTimed = _rgbLightNode.isTimed;
            // Destroy removes each of these with a freshly built delegate, which matches because
            // delegates with the same target and method compare equal.
            _rgbLightNode.onTimerChangeCallback += new Base.PtrOnTimerChangeCallback(onTimerChange);
            _rgbLightNode.onGuiBehaviourChangeCallback += new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
            _rgbLightNode.onValueChangeCallback += new Base.PtrOnValueChangeCallback(onValueChangeCallback);
            // Applies the node's hide and disable flags once, since the callback fires only on
            // later changes.
            onGuiBehaviourChangeCallback(_rgbLightNode);
        }
    }

    //
    // IBaseMVController implementation
    //
    public RGBLight RGBLightNode
    {
        get
        {
            return _rgbLightNode;
        }
    }

    public syvelin.Unity.IEveClientController Eve
    {
        get
        {
            return _eve;
        }
    }

    public syvelinIGui3dEveRowRGBProController RGBLightGfx
    {
        get
        {
            return _rgbLightGfx;
        }
    }

    /// <summary>
    /// The same row, exposed as its base controller type for the interface.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get
        {
            return _rgbLightGfx;
        }
    }

    /// <summary>
    /// Returns "-1" after Destroy or when built without a node.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (_rgbLightNode != null)
            {
                return _rgbLightNode.reference;
            }
            return "-1";
        }
    }

    /// <summary>
    /// Detaches the edit-mode and node subscriptions and the timer screen, then nulls the core
    /// references so isValid returns false.
    /// </summary>
    public void Destroy()
    {
		msUtility.onChangeEditMode -= onChangeEditMode;
		
		if (_rgbLightNode != null)
		{
			_rgbLightNode.onValueChangeCallback -= new Base.PtrOnValueChangeCallback(onValueChangeCallback);
			_rgbLightNode.onGuiBehaviourChangeCallback -= new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
			_rgbLightNode.onTimerChangeCallback -= new Base.PtrOnTimerChangeCallback(onTimerChange);
			if (_rgbLightNode.virtualPower != null)
			{
				_rgbLightNode.virtualPower.onValueChangeCallback -= this.onSwitchColorChange;
			}
		}

        if (_timerGfx != null)
        {
            GameObject.Destroy(_timerGfx.item.gameObject);
            _timerGfx = null;
        }

        _eve = null;
        _rgbLightNode = null;
        _rgbLightGfx = null;
    }

    /// <summary>
    /// Called by the owner to refresh whichever GUI pieces currently exist; each one is optional.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_rgbLightGfx != null)
            _rgbLightGfx.Update();

        if (rgbPopUp != null)
            rgbPopUp.Update();

        if (_popupGfx != null)
            _popupGfx.Update();

    }

    //
    // private interface
    //
    void onGuiBehaviourChangeCallback(Base sender)
    {
        //
        // set other properties
        //
        _rgbLightGfx.IsHide = sender.isHide;
        _rgbLightGfx.IsDisable = sender.isDisable;
    }

    /// <summary>
    /// Model changes are sent to the eve client and the feedback bar is shown; Eve changes repaint
    /// the row and any open picker, keeping the bar visible only while the node still waits for a
    /// response.
    /// </summary>
    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        // Returns early once Destroy has run.
        if (isValid() == false)
            return;

        // The Eve branch dereferences this cast, so sender is expected to be an RGBLight.
        RGBLight _nodeRGBLight = sender as RGBLight;

        switch (eChanger)
        {
            case EChanger.Model:

                _eve.DispatchNodeValue(sender);
                _rgbLightGfx.isFeedbackBarVisible = true;
                break;

            case EChanger.Eve:

                _rgbLightGfx.isFeedbackBarVisible = _nodeRGBLight.isWaitingResponse;

                _rgbLightGfx.setColor(syvelinMathUtility.ColorFromUint32(_nodeRGBLight.value));
                if (rgbPopUp != null)
                {
                    rgbPopUp.SetColor(syvelinMathUtility.ColorFromUint32(_nodeRGBLight.value));
                }
                break;
        }
    }
    
    /// <summary>
    /// Builds the options for a row click according to the current edit mode; modes other than
    /// Timer and EditUI do nothing.
    /// </summary>
    void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.Timer:

                // The timer screen works on a copy built from the node's timers; edits go back
                // through SetTimer.
                timers = new syvelin.Eden.SceneWeekTimerCollection(_rgbLightNode.GetTimers());

                // Full-width screen aligned top-left at z -1, resized and realigned whenever the
                // screen size changes.
                _timerGfx = msFactory.CreateTimer("_timer_" + _rgbLightGfx.baseItemRow.label);
                _timerGfx.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);

                _timerGfx.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(delegate(System.Single w, System.Single h) {
                    _timerGfx.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
                });

                // Layer and transparency follow whatever the item reports; the initial layer is
                // the row's, set below.
                _timerGfx.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(delegate(GameObject Obj, int previousLayer) {
                    _timerGfx.item.layer = Obj.layer;
                });

                _timerGfx.item.onTransparencyCallback += new syvelinOnTransparencyCallback(delegate(System.Single transparency) {
                    _timerGfx.item.transparency = transparency;
                });

                _timerGfx.item.layer = _rgbLightGfx.item.layer;

                _timerGfx.label = _rgbLightGfx.baseItemRow.label;
                // One tab per name in msUtility.timers; currentTimer 0 selects the first, and this
                // index is what GetTimerWeekByIndex receives.
                foreach (String tm in msUtility.timers)
                {
                    _timerGfx.AddTimer(tm);
                }
                _timerGfx.currentTimer = 0;

                // Shared by day selection and rebuild: lists the selected timer's events for the
                // selected day mask, each with a summary-row colour swatch and the scene preset
                // colours for picking a new value.
                syvelinGui3dEveTimerProControllerEvent eventdaychange = new syvelinGui3dEveTimerProControllerEvent(delegate(syvelinIGui3dEveTimerProController sender) {

                    // -1 means no timer is selected; every timer callback below does nothing in
                    // that case.
                    if (sender.currentTimer > -1)
                    {
                        syvelin.Eden.SceneWeekTimer sceneWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                        List<syvelin.Eden.SceneWeekTimer.Event> events = sceneWeek.GetEventsByDaysMask((byte)sender.currentDayMask);

                        for (Int32 i = 0; i < events.Count; i++)
                        {
                            syvelin.Eden.SceneWeekTimer.Event ev = events[i];
                            // The last argument is false when bit 128 of daysMask is set and true
                            // otherwise, the inverse of the bit the handlers below set for
                            // summaries that are not disabled. The summary keeps the Event object
                            // as user data so later edits and removals can find it.
                            syvelinIGui3dEveEventSummaryProController eventCmp = sender.AddEvent(
                                ev.daysMask,                                
                                ev.hour,
                                ev.minutes, (ev.daysMask & 128) == 128 ? false : true);
                            sender.SetEventUserData(eventCmp, ev);

                            syvelinIGui3dEveRowRGBProController colorRGB = CloneComponent();
                            // Event values are decimal strings of packed colours; UInt32.Parse
                            // throws on anything else.
                            colorRGB.setColor(syvelinMathUtility.ColorFromUint32((UInt32.Parse(ev.value))));
                            List<UnityEngine.Color32> colors = new List<UnityEngine.Color32>();
                            foreach (ColorPreset colorP in _rgbLightNode.scene.colorPresets)
                            {
                                colors.Add(syvelinMathUtility.ColorFromUint32(colorP.value));
                            }
                            eventCmp.AddComponent(colorRGB, colors, _rgbLightNode.name);
                            eventCmp.Update();

                        }

                    }

                });

                _timerGfx.onDayCallback += eventdaychange;
                _timerGfx.onDayRebuildCallback += eventdaychange;

                // A new summary becomes an event with the summary's days, bit 128 added when not
                // disabled, and value "0"; maskDays 3 enabled gives mask 131. The whole week is
                // then sent with SetTimer.
                _timerGfx.onCreateEventSummary += new syvelinGui3dEveTimerProControllerEventChange(delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {

                    if (sender.currentTimer > -1)
                    {
                        byte mask = (byte)summary.maskDays;
                        mask = (byte)(mask | (summary.disable ? 0 : 128));

                        syvelin.Eden.SceneWeekTimer sceneWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                        syvelin.Eden.SceneWeekTimer.Event newEvent = sceneWeek.AddEvent(summary.hours, summary.minutes, 0, mask, "0");

                        sender.SetEventUserData(summary, newEvent);

                        _rgbLightNode.SetTimer(sceneWeek);
                    }
                    
                });

                // Removes the linked event; summaries without user data are ignored.
                _timerGfx.onEventRemoveCallback += new syvelinGui3dEveTimerProControllerEventChange(delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {

                    if (sender.currentTimer > -1)
                    {
                        syvelin.Eden.SceneWeekTimer sceneWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                        syvelin.Eden.SceneWeekTimer.Event e = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
                        if (e != null)
                        {
                            sceneWeek.RemoveEvent(e);
                            _rgbLightNode.SetTimer(sceneWeek);
                        }
                    }

                });

                // Editing time or days replaces the event: the old one is removed and a new one is
                // added with the same value, and the summary is relinked because the old object is
                // no longer in the week. With edit.maskDays 5, enabled gives 133 and disabled
                // gives 5.
                _timerGfx.onEventEditCallback += new syvelinGui3dEveTimerProControllerEventEdit(delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary) {

                    if (sender.currentTimer > -1)
                    {
                        int mask = edit.maskDays;
                        if (summary.disable)
                        {
                            mask = mask & (255 - 128);
                        }
                        else
                        {
                            mask |= 128;
                        }

                        syvelin.Eden.SceneWeekTimer sceneWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                        syvelin.Eden.SceneWeekTimer.Event e = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
                        if (e != null)
                        {

                            string value = e.value;
                            sceneWeek.RemoveEvent(e);

                            syvelin.Eden.SceneWeekTimer.Event newEvent = sceneWeek.AddEvent(edit.hours, edit.minutes, 0, (byte)mask, value);
                            sender.SetEventUserData(summary, newEvent);
                            _rgbLightNode.SetTimer(sceneWeek);
                        }
                    }

                });

                // Value edits keep the stored time and day mask, including its bit 128, and take
                // the new value from the summary.
                _timerGfx.onEventEditValueCallback += new syvelinGui3dEveTimerProControllerEventChange(delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {

                    if (sender.currentTimer > -1)
                    {
                        syvelin.Eden.SceneWeekTimer sceneWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                        syvelin.Eden.SceneWeekTimer.Event e = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
                        if (e != null)
                        {
                            byte hours = e.hour;
                            byte minutes = e.minutes;
                            byte daysmask = e.daysMask;

                            sceneWeek.RemoveEvent(e);

                            string value = summary.GetValue();
                            syvelin.Eden.SceneWeekTimer.Event newEvent = sceneWeek.AddEvent(hours, minutes, 0, daysmask, value);

                            sender.SetEventUserData(summary, newEvent);
                            if (_rgbLightNode != null)
                            {
                                _rgbLightNode.SetTimer(sceneWeek);
                            }
                        }
                    }

                });

                // Enable toggles rebuild the mask from the summary's days and disable flag,
                // keeping the old value and using the summary's time.
                _timerGfx.onEventStateCallback += new syvelinGui3dEveTimerProControllerEventChange(delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {

                    if (sender.currentTimer > -1)
                    {
                        Int32 mask = summary.maskDays;
                        if (summary.disable)
                        {
                            mask = mask & (255 - 128);
                        }
                        else
                        {
                            mask |= 128;
                        }

                        syvelin.Eden.SceneWeekTimer sceneWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                        syvelin.Eden.SceneWeekTimer.Event e = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
                        if (e != null)
                        {

                            string value = e.value;
                            sceneWeek.RemoveEvent(e);

                            syvelin.Eden.SceneWeekTimer.Event newEvent = sceneWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)mask, value);
                            sender.SetEventUserData(summary, newEvent);

                            _rgbLightNode.SetTimer(sceneWeek);
                        }
                    }

                });

                // Back destroys the timer screen; onTimerChange then stops refreshing it.
                _timerGfx.onBackCallback = new syvelinGui3dEveTimerProControllerEvent(delegate(syvelinIGui3dEveTimerProController sender) {
                    GameObject.Destroy(_timerGfx.item.gameObject);
                    _timerGfx = null;
                });

                // Event editor dialog: full view size, centred, 0.1 nearer in z than the timer
                // screen, starting inactive and hiding itself on back or delete.
                syvelinIGui3dEventProController oEventGfx = Gui.System.CreateEvent();

                oEventGfx.onBackCallback += new syvelinGui3dEventProControllerEvent(senders => {

                    oEventGfx.item.Show(false, true);
                    
                });

                oEventGfx.onDeleteCallback += new syvelinGui3dEventProControllerEvent(senders => {
                    
                    oEventGfx.item.Show(false, true);

                });

                oEventGfx.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
                oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                oEventGfx.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate(float w, float h) {
                    oEventGfx.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
                    oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                
                });
				
				oEventGfx.item.isActive = false;

                // The editor is handed to the timer screen before the first display.
                _timerGfx.SetEventController(oEventGfx);

                oEventGfx.Update();

                
                
                // Selecting today, then clearing and redispatching events, fills the day view for
                // the first display.
                _timerGfx.SelectToday();
                _timerGfx.RemoveAllEvents();
                _timerGfx.DispatchEvents();
                _timerGfx.Update();
                break;

            // The edit controller's remove action detaches the node from its parent and, when a
            // scene controller was given, asks it to refresh.
            case EEditMode.EditUI:

                editUIMVController eud = new editUIMVController(_rgbLightNode, _rgbLightGfx, true);
                eud.onRemoveClicked = delegate(editUIMVController sender) {
                    _rgbLightNode.parent.RemoveChild(_rgbLightNode);
                    if (_msSceneController != null)
					{
						_msSceneController.RefreshCurrentNode();
					}
                };
                break;
        }

    }

    /// <summary>
    /// Keeps the row's timed marker current and ties the timer screen's feedback bar to whether
    /// this timer awaits a reply. Model changes are dispatched; Eve changes replace the working
    /// copy and redraw an open screen.
    /// </summary>
    void onTimerChange(Base sender, syvelin.Eden.SceneWeekTimer oTimer, EChanger eChanger)
    {
        _rgbLightGfx.baseItemRow.isTimed = _rgbLightNode.isTimed;

        if (_timerGfx != null)
        {
            _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
        }

        switch (eChanger)
        {
            case EChanger.Model:

                _eve.DispatchTimer(oTimer);

                break;

            case EChanger.Eve:

                timers = new syvelin.Eden.SceneWeekTimerCollection(sender.GetTimers());
                
                if (_timerGfx != null)
                {
                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();
                    _timerGfx.Update();
                }
                break;
        }
    }
    /// <summary>
    /// Builds a summary-style RGB row without background, copying this row's label, icon and
    /// colour; it serves as the colour swatch in each timer event summary.
    /// </summary>
    syvelinIGui3dEveRowRGBProController CloneComponent() {

        syvelinIGui3dEveRowRGBProController RGBBase = msFactory.CreateRGBRow(_rgbLightGfx.baseItemRow.label);
        RGBBase.SetIcon(_rgbLightGfx.GetIcon());
        RGBBase.setColor((UnityEngine.Color32)_rgbLightGfx.GetColor);
        RGBBase.baseItemRow.withoutBackground = true;
        RGBBase.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        return RGBBase;
    }

    /// <summary>
    /// Handler for the virtualPower switch: Model changes are dispatched, and Eve changes move the
    /// row switch to match, on for any non-zero value.
    /// </summary>
    void onSwitchColorChange(Base sender, EChanger eChanger)
    {
        Switch _nodeSwitch = sender as Switch;

        switch (eChanger)
        {

            case EChanger.Model:

                _eve.DispatchNodeValue(sender);
                _rgbLightGfx.isFeedbackBarVisible = true;
                break;

            case EChanger.Eve:

                _rgbLightGfx.isFeedbackBarVisible = _nodeSwitch.isWaitingResponse;

                if (_rgbLightNode.virtualPower != null)
                {
                    if (_rgbLightNode.virtualPower.value == 0)
                    {
                        _rgbLightGfx.SetSwitchState(false);
                    }
                    else
                    {
                        _rgbLightGfx.SetSwitchState(true);
                    }
                }
                
                break;
            
        }

    }
		
	/// <summary>
	/// Timer and EditUI put the row into timer mode; Info, Normal and Recording take it out; any
	/// other mode leaves it as it is.
	/// </summary>
	void onChangeEditMode(EEditMode mode)
	{
		switch (mode)
		{
			case EEditMode.Info:
				
				if (_rgbLightGfx != null)
				{
					_rgbLightGfx.isTimerMode = false;
				}
				
				break;
			
			case EEditMode.Normal:
				
				if (_rgbLightGfx != null)
				{
					_rgbLightGfx.isTimerMode = false;
				}
					
				break;
			
			case EEditMode.Recording:
				
				if (_rgbLightGfx != null)
				{
					_rgbLightGfx.isTimerMode = false;
				}
				
				break;
			
			case EEditMode.Timer:
			case EEditMode.EditUI:
				
				if (_rgbLightGfx != null)
				{
					_rgbLightGfx.isTimerMode = true;
				}
				
				break;
		}
	}

    /// <summary>
    /// True only while row, eve client and node are all set; Destroy clears all three.
    /// </summary>
    Boolean isValid()
    {
        if ((_rgbLightGfx != null)
            && (_eve != null)
            && (_rgbLightNode != null)
            )
            return true;

        return false;
    }

}
