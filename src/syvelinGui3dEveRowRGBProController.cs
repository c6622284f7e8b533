/*
 * Builds one colour row of a 3D GUI: a base row item with a colour preset button, an on/off switch
 * button, a 0 to 100 brightness slider and a text showing the slider value, all parented under the
 * base item. onAwake must run before anything else, because it creates those children and wires
 * their callbacks, and most other members use the children directly. The switch state, colour and
 * brightness are kept here and pushed to the children's meshes. update_presentation lays the
 * children out for the row, icon or summary visual style and then applies the hide and disable
 * flags. Clicks toggle the switch, raise the colour pop-up event or, in timer mode, only raise the
 * generic component callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dEveRowRGBProController : syvelinIGui3dEveRowRGBProController, syvelinIGui3dBaseController
{

	syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	syvelinIGui3dEveButtonPresetProController _color;
	syvelinIGui3dButtonProController _switch;

	/// <summary>
	/// On/off state of the switch; every path that changes it also swaps the switch mesh between
	/// the Icon and IconSelected look of _iconSwitch.
	/// </summary>
	bool _switchState = false;

	syvelinGui3dMeshText _intensityValue = new syvelinGui3dMeshText(0);
	syvelinIGui3dSliderProController oSlider;

	syvelinGui3dEveRGBRowProEvent _onSwitchChangeValue;
	syvelinGui3dEveRGBRowProEvent _onColorPopUpClick;
	syvelinGui3dEveRGBRowProEvent _onBrightnessValueChange;

	bool _isTimerMode = false;

	syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;

	/// <summary>
	/// Colour last applied by setColor, stored at full HSB brightness, so brightness has to be read
	/// separately.
	/// </summary>
	UnityEngine.Color32 _colorValue = UnityEngine.Color.white;

	/// <summary>
	/// Stays 0 until onAwake stores the shared child z offset of -0.001 here.
	/// </summary>
	float _zHeight = 0.0f;

	/// <summary>
	/// Exposed through presets; the capacity of 12 only sizes the first allocation and does not
	/// limit the count.
	/// </summary>
	List<UnityEngine.Color32> _presetsColor = new List<UnityEngine.Color32>(12);


	IconModel _iconSwitch = new IconModel();

	static syvelinGui3dButtonPresetProGfxEvent   aer;
	static syvelinGui3dButtonProGfxEvent   aes;


	public UnityEngine.Color32 GetColor {
		get { return this._colorValue; }
	}
	public List<UnityEngine.Color32> presets {
		get { return this._presetsColor; }
	}

	public syvelinGui3dEveRGBRowProEvent onSwitchChangeValue {
		get { return this._onSwitchChangeValue; }
		set { this._onSwitchChangeValue = value; }
	}

	public syvelinGui3dEveRGBRowProEvent onBrightnessValueChange {
		get { return this._onBrightnessValueChange; }
		set { this._onBrightnessValueChange = value; }
	}

	public bool SwitchValue {
		get { return this._switchState; }
	}

	/// <summary>
	/// Timer mode locks the slider and sends preset and switch clicks to onClickComponentCallback
	/// instead of toggling. The setter needs onAwake to have created the slider.
	/// </summary>
	public bool isTimerMode {
		set {
			this._isTimerMode = value; 
			oSlider.handler.item.isInteractive = !value;


		}

		get { return this._isTimerMode; }
	}

	public syvelinGui3dEveRGBRowProEvent onColorPopUpClick {
		get { return this._onColorPopUpClick; }
		set { this._onColorPopUpClick = value; }
	}

	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback {
		get { return this._onClickComponentCallback; }
		set { this._onClickComponentCallback = value; }
	}
	
	public syvelinGui3dEveRowProController baseItemRow { 
		get { return this._baseItem; }
	}
	
	public syvelinIGui3dItem item {
		get { return this._baseItem.item; }
	}
	
	public syvelinIGui3dMeshText text {
		get { return this._baseItem.text; }
	}
	
	public float zHeight {
		get { return this._zHeight; }
	}
	
	public bool isFeedbackBarVisible {
		set { this._baseItem.isFeedbackBarVisible = value; }
		get { return this._baseItem.isFeedbackBarVisible; }
	}

	public bool isArrowSubMenuVisible {
		set { this._baseItem.isArrowSubMenuVisible = value; }
		get { return this._baseItem.isArrowSubMenuVisible; }
	}

	/// <summary>
	/// Lays the row out again on each call, which also reapplies the hide and disable styling.
	/// </summary>
	public void Update() {
		this.update_presentation();
	}

	bool _isHide = false;
	
	/// <summary>
	/// A change is forwarded to the base row and redrawn; setting the current value again does
	/// nothing.
	/// </summary>
	public bool IsHide {
		set {
			if (this._isHide != value) {
				this._isHide = value;
				this._baseItem.IsHide = value;
				this.update_presentation();
			}
		}
		get { return this._isHide; }
	}
	
	bool _isDisable = false;
	
	/// <summary>
	/// Like IsHide, only a real change reaches the base row; the dimming itself is applied in
	/// update_presentation.
	/// </summary>
	public bool IsDisable {
		set {
			if (this._isDisable != value) {
				this._isDisable = value;
				this._baseItem.IsDisable = value;
				this.update_presentation();
			}
		}
		get { return this._isDisable; }
	}

	/// <summary>
	/// Has to run once before any other member, since it creates the preset, switch, slider and
	/// value text and hooks this row into the base item's screen, layer, size and transparency
	/// callbacks.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour) {
		// Base Row 
		this._baseItem.onAwake(behaviour);
		this._baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(this.onScreenChanged);
		this._baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(this.onLayerChanged);
		this._baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(this.onSizeChanged);
		this._baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback(this.onTransparencyChanged);
		this._baseItem.item.mesh.textureSize = new Vector2(1.0f, 2.0f);
		this._baseItem.ignoreTextOffset = true;

		// First preset
		Vector3 zValue = new Vector3(0f, 0f, -0.001f);

		this._color = msFactory.CreateButtonPreset();
		this._color.onGfxStateCallback += delegate(syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState) {
		};
		this._color.item.name = "_color";
		// longDown is turned on for the long-press handler wired below.
		this._color.longDown = true;
		this._color.item.gameObject.transform.parent = this._baseItem.item.transform;
		this._color.item.gameObject.transform.localPosition = new Vector3(this._color.item.gameObject.transform.localPosition.x, this._color.item.gameObject.transform.localPosition.y, zValue.z);
		this._color.text.text = string.Empty;
		this._color.item.mesh.texture = syvelin.Unity.Gui.System.skin.evePresetTexture;
		this._color.Update();

		// Outside timer mode, a preset click in row style toggles the switch exactly as a switch
		// click does; in icon or summary style it raises onColorPopUpClick instead. In timer mode
		// it only raises onClickComponentCallback.
		this._color.onClickedCallback += delegate(syvelinIGui3dEveButtonPresetProController sender) {
			if (!this._isTimerMode) {
				if (this._baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle) {
			    	this._switchState = !this._switchState;
					if (this._switchState) {
						this._switch.item.mesh.texture = this._iconSwitch.IconSelected;
						this._switch.item.mesh.textureSize = this._iconSwitch.IconSelectedTextureSize;
						this._switch.item.mesh.textureOffset = this._iconSwitch.IconSelectedTextureOffset;
						this._switch.item.mesh.color = this._iconSwitch.IconSelectedTextureColor;
						this._switch.item.mesh.Update();
					} else {
						this._switch.item.mesh.texture = this._iconSwitch.Icon;
						this._switch.item.mesh.textureSize = this._iconSwitch.IconTextureSize;
						this._switch.item.mesh.textureOffset = this._iconSwitch.IconTextureOffset;
						this._switch.item.mesh.color = this._iconSwitch.IconTextureColor;
						this._switch.item.mesh.Update();
					}
					
					if (this._onSwitchChangeValue != null) {
						this._onSwitchChangeValue(this);
					}
				} else {
					if (this._onColorPopUpClick != null) {
						this._onColorPopUpClick(this);
					}
				}
			} else {
				if (this._onClickComponentCallback != null) {
					this._onClickComponentCallback();
				}
			}
		};

		// A long press opens the colour pop-up only in row style and outside timer mode; in every
		// other case it is ignored.
		this._color.onLongDownCallback += delegate(syvelinIGui3dEveButtonPresetProController sender) {
			if(!this._isTimerMode){
				if (this._baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle) {
					if (this._onColorPopUpClick != null) {
						this._onColorPopUpClick(this);
					}
				}
				
			}
		};

		// Switch
		this._switch = syvelin.Unity.Gui.System.CreateButton();
		this._switch.item.name = "_switch";
		this._switch.item.gameObject.transform.parent = this._baseItem.item.transform;
		this._switch.item.gameObject.transform.localPosition = new Vector3(this._switch.item.gameObject.transform.localPosition.x, this._switch.item.gameObject.transform.localPosition.y, zValue.z);
		this._switch.text.text = string.Empty;
		// The switch is a toggle button, but its look is driven by _switchState and _iconSwitch,
		// set below and in the click handler.
		this._switch.toggle = true;
		this._switch.item.mesh.texture = this._iconSwitch.Icon;
		this._switch.item.mesh.textureSize = this._iconSwitch.IconTextureSize;
		this._switch.item.mesh.textureOffset = this._iconSwitch.IconTextureOffset;
		this._switch.item.mesh.color = this._iconSwitch.IconTextureColor;
		this._switch.item.mesh.Update();

		this._switch.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
		};

		// Keeps _switchState and the icon in step with the preset's row-style toggle, so both
		// controls report the same state through onSwitchChangeValue.
		this._switch.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			if (!this._isTimerMode) {
		    	this._switchState = !this._switchState;
				if (this._switchState) {
					this._switch.item.mesh.texture = this._iconSwitch.IconSelected;
					this._switch.item.mesh.textureSize = this._iconSwitch.IconSelectedTextureSize;
					this._switch.item.mesh.textureOffset = this._iconSwitch.IconSelectedTextureOffset;
					this._switch.item.mesh.color = this._iconSwitch.IconSelectedTextureColor;
					this._switch.item.mesh.Update();
				} else {
					this._switch.item.mesh.texture = this._iconSwitch.Icon;
					this._switch.item.mesh.textureSize = this._iconSwitch.IconTextureSize;
					this._switch.item.mesh.textureOffset = this._iconSwitch.IconTextureOffset;
					this._switch.item.mesh.color = this._iconSwitch.IconTextureColor;
					this._switch.item.mesh.Update();
				}

				if (this._onSwitchChangeValue != null) {
					this._onSwitchChangeValue(this);
				}
			} else {
				if (this._onClickComponentCallback != null) {
					this._onClickComponentCallback();
				}
			}		
		};

		// Slider
		this.oSlider = syvelin.Unity.Gui.System.CreateSlider ();
		oSlider.item.name = "oSlider";
		oSlider.item.transform.parent = this._baseItem.item.transform;
		// The slider track gets no texture and a fully transparent colour, so only its handle is
		// drawn.
		oSlider.item.mesh.texture = null;
		oSlider.item.mesh.color = new Color(0f,0f,0f,0f);
		oSlider.min = 0f;
		oSlider.max = 100f;
		// The value text is rounded to the nearest integer while dragging, so a value of 42.6
		// shows 43.
		oSlider.onChangeCallback += delegate(syvelinIGui3dSliderProController sender) {
			this._intensityValue.text = System.Convert.ToInt32 (oSlider.value).ToString();

			this._intensityValue.Update();
		};

		// Brightness listeners are told only when the handle is released, not on every drag step.
		oSlider.handler.onUpCallback += delegate(syvelinIGui3dButtonProController sender) {
			if (this._onBrightnessValueChange != null) {
				this._onBrightnessValueChange(this);
			}
		};

		// Intensity Value
		
		this._intensityValue = new syvelinGui3dMeshText(0);
		this._intensityValue.Init();
		this._intensityValue.gameObject.name = "_intensityValue";
		this._intensityValue.color = syvelinGui3dSystem.skin.textColor;
		this._intensityValue.transform.parent = this._baseItem.item.transform;
		this._intensityValue.transform.localPosition = zValue;
		this._intensityValue.anchor = TextAnchor.UpperRight;
		this._intensityValue.overflow = false;
		// Font size is 30% of the height that msUtility.CalculateHeightRow gives for a row.
		this._intensityValue.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
		// Shows the slider's starting value, cut down to an integer.
		this._intensityValue.text = ((int)oSlider.value).ToString();
		this._intensityValue.Update();
		this._zHeight = zValue.z;
	}
	
	/// <summary>
	/// The value text is terminated before the base row is destroyed.
	/// </summary>
	public void onDestroy() {
		// Intensity Value
		this._intensityValue.Term();
		
		// Base Item Row
		this._baseItem.onDestroy();
	}	
	
	void onScreenChanged(float w, float h){
		this.update_presentation();
	}

	/// <summary>
	/// Copies the base item's new layer to each of the four children so the whole row renders on
	/// the same layer.
	/// </summary>
	void onLayerChanged(GameObject oObj, int previousLayer) {
		this._color.item.layer = oObj.layer;
		this._intensityValue.gameObject.layer = oObj.layer;
		this._switch.item.layer = oObj.layer;
		this.oSlider.item.layer = oObj.layer;
	}	
	
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		this.update_presentation();
	}

	/// <summary>
	/// Passes the base item's transparency down to each child; update_presentation later overwrites
	/// the children's transparency from _isDisable.
	/// </summary>
	void onTransparencyChanged(float transparency){
		this._color.item.transparency = transparency;
		this._switch.item.transparency = transparency;
		this._intensityValue.transparency = transparency;
		this.oSlider.item.transparency = transparency;
	}


	void update_presentation() {
		// Each style uses the base item's size; row style shows every child, while the icon and
		// summary styles keep only the centred colour preset.
		switch (this.item.eVisualStyle) {
		case syvelinGui3dItem.EVisualStyle.RowStyle : {
			Vector3 zSize = this._baseItem.item.size;
			
			if (!this._switch.item.isActive) {
				this._switch.item.isActive = true;
			}
			// The switch is a square half the row height, placed at the right edge. For a base
			// size of (4, 1) it is 0.5 wide, sits at x = 3.5, and y = -(0.5 - 0.5) / 2 = 0.
			this._switch.item.size = new Vector3(zSize.y / 2f, zSize.y / 2f);
			this._switch.item.gameObject.transform.localPosition = new Vector3(zSize.x - this._switch.item.size.x, -(this._baseItem.item.size.y / 2f - this._switch.item.size.y) / 2f, this._switch.item.transform.localPosition.z);
			this._switch.item.mesh.scale = msUtility.CalculateScale(this._switch.item.size, 0.75f);
			
			
			this._color.item.size = this._switch.item.size;
			// The preset sits directly left of the switch at the same height; with a base width of
			// 4 and a switch width of 0.5 it is at x = 3.
			this._color.item.gameObject.transform.localPosition = new Vector3(zSize.x - this._switch.item.size.x * 2, this._switch.item.transform.localPosition.y, this._color.item.transform.localPosition.z);
			this._color.item.mesh.scale = msUtility.CalculateScale(this._switch.item.size, 0.6f);
			this._color.secondImage.scale = msUtility.CalculateScale(this._switch.item.size, 0.6f);
			this._color.secondImage.Update();


			if (!this.oSlider.item.isActive) {
				this.oSlider.item.isActive = true;
			}
			// The slider spans the full row width at 90% of a row height and sits half the base
			// height below the row origin, so for a base height of 1 it is at y = -0.5.
			this.oSlider.item.size = new Vector3(this._baseItem.item.size.x, msUtility.CalculateHeightRow(0) * 0.9f, this._baseItem.item.size.z);
			this.oSlider.item.transform.localPosition = new Vector3(0f, -(this._baseItem.item.size.y / 2), this.oSlider.item.transform.localPosition.z);




			// The label is indented by 40% of a row height and raised by half the preset height so
			// it lines up with the switch and preset.
			this._baseItem.text.offset = new Vector3(msUtility.CalculateHeightRow(0) * 0.4f, this._color.item.size.y / 2f);
			this._baseItem.text.Update();
		
			if (!this._intensityValue.gameObject.activeSelf) {
				this._intensityValue.gameObject.SetActive(true); 
			}
			this._intensityValue.containerSize = new Vector3 (this._baseItem.item.size.x, this._baseItem.item.size.y / 2);
			// The value text is right-anchored and moved left by two switch widths, so it ends
			// just before the preset; its height offset uses its own text bounds.
			this._intensityValue.offset = new Vector3 (-(this._switch.item.size.x * 2), -(this._color.item.size.y/2) + (this._intensityValue.textBounds.size.y / 2));
			this._intensityValue.Update();
			break;
		}
		case syvelinGui3dItem.EVisualStyle.IconStyle : {
			// The preset becomes a square of the row height, centred in the base item; a base size
			// of (4, 1) gives a 1 by 1 square at (1.5, 0).
			this._color.item.size = new Vector3(this._baseItem.item.size.y, this._baseItem.item.size.y);
			this._color.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._color.item.size.x) / 2f, (this._baseItem.item.size.y - this._color.item.size.y) / 2f, -0.001f);
			this._color.item.mesh.scale = msUtility.CalculateScale(this._switch.item.size, 0.6f);
			this._color.secondImage.scale = msUtility.CalculateScale(this._switch.item.size, 0.6f);

			if (this._switch.item.isActive) {
				this._switch.item.isActive = false;
			}
			if (this.oSlider.item.isActive) {
				this.oSlider.item.isActive = false;
			}
			if(this._intensityValue.gameObject.activeSelf){
				this._intensityValue.gameObject.SetActive(false);
			}


			break;
		}
		
		case syvelinGui3dItem.EVisualStyle.SummaryStyle : {
			this._color.item.size = new Vector3(this._baseItem.item.size.y, this._baseItem.item.size.y);
			this._color.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._color.item.size.x) / 2f, (this._baseItem.item.size.y - this._color.item.size.y) / 2f, -0.001f);
			this._color.item.mesh.scale = msUtility.CalculateScale(this._switch.item.size, 0.6f);
			this._color.secondImage.scale = msUtility.CalculateScale(this._switch.item.size, 0.6f);

			if (this._switch.item.isActive) {
				this._switch.item.isActive = false;
			}
			if (this.oSlider.item.isActive) {
				this.oSlider.item.isActive = false;
			}
			if(this._intensityValue.gameObject.activeSelf){
				this._intensityValue.gameObject.SetActive(false);
			}

			break;
		}
		}
		
		// Update Style Row
		if (this._isHide) {
			this._color.item.mesh.isTrasparent = true;
			this._color.secondImage.isTrasparent = true;
			this._switch.item.mesh.isTrasparent = true;

			this.oSlider.item.mesh.isTrasparent = true;


		} else {
			this._color.item.mesh.isTrasparent = false;
			this._color.secondImage.isTrasparent = false;
			this._switch.item.mesh.isTrasparent = false;

			this.oSlider.item.mesh.isTrasparent = false;

		}
		
		// Disabled children are set to transparency 0.5 and cannot be interacted with. Because
		// this runs on every Update, it replaces whatever onTransparencyChanged set.
		if (this._isDisable) {
			this._color.item.transparency = 0.5f;
			this._color.item.isInteractive = false;
			this._switch.item.transparency = 0.5f;
			this._switch.item.isInteractive = false;

			this.oSlider.item.transparency = 0.5f;
			this.oSlider.item.isInteractive = false;


		} else {
			this._color.item.transparency = 0f;
			this._color.item.isInteractive = true;
			this._switch.item.transparency = 0f;
			this._switch.item.isInteractive = true;

			this.oSlider.item.transparency = 0f;
			this.oSlider.item.isInteractive = true;


		}
		
		// Update Mother
		this._baseItem.item.eVisualStyle = this.item.eVisualStyle;
		this._baseItem.Update();
	}


	/// <summary>
	/// Sets the switch, slider, preset shade and preset colour from one colour: its brightness goes
	/// to the slider and the preset shade, and its hue and saturation go to the preset mesh at full
	/// brightness.
	/// </summary>
	public void setColor(UnityEngine.Color32 color)
	{
		// A copy of the colour with alpha forced to 255, used below for the preset mesh.
		Color32 ColorLocal = new Color32 (color.r, color.g, color.b, 255);


		// Only a colour with all four channels at zero turns the switch off; every other colour,
		// opaque black included, turns it on. The onSwitchChangeValue event is not raised here.
		if(color.r == 0 && color.g == 0 && color.b == 0 && color.a == 0){
			this._switchState = false;
			this._switch.item.mesh.texture = this._iconSwitch.Icon;
			this._switch.item.mesh.textureSize = this._iconSwitch.IconTextureSize;
			this._switch.item.mesh.textureOffset = this._iconSwitch.IconTextureOffset;
			this._switch.item.mesh.color = this._iconSwitch.IconTextureColor;
			this._switch.item.mesh.Update();
		}else{
			this._switchState = true;
			this._switch.item.mesh.texture = this._iconSwitch.IconSelected;
			this._switch.item.mesh.textureSize = this._iconSwitch.IconSelectedTextureSize;
			this._switch.item.mesh.textureOffset = this._iconSwitch.IconSelectedTextureOffset;
			this._switch.item.mesh.color = this._iconSwitch.IconSelectedTextureColor;
			this._switch.item.mesh.Update();
		}

		HSBColor hsbColor = new HSBColor (color);
		// HSB brightness runs from 0 to 1 and is scaled to the slider's 0 to 100 range, so a
		// brightness of 0.5 puts the slider at 50.
		oSlider.SetValue (hsbColor.b * 100);
		this._color.shadeAlpha = hsbColor.b;


		// Setting brightness to 1 leaves only hue and saturation in the preset colour, so the mesh
		// shows the pure hue while the slider carries the brightness.
		HSBColor hsbColorLocal = new HSBColor (ColorLocal);
		hsbColorLocal.b = 1;
		this._color.item.mesh.color = hsbColorLocal.ToColor();

		this._color.item.mesh.Update();
		// The stored colour is read back from the mesh, so GetColor returns this full-brightness
		// colour and not the argument.
		this._colorValue = this._color.item.mesh.color;
	}

	/// <summary>
	/// Builds a colour from the preset mesh's hue and saturation and uses the slider's position as
	/// the brightness.
	/// </summary>
	public Color32 getBrightness()
	{
		HSBColor hsbColor = new HSBColor (_color.item.mesh.color);
		hsbColor.b = oSlider.position;

		return hsbColor.ToColor ();
	}


	/// <summary>
	/// A null icon is ignored. Otherwise the new icon is applied at once in the look that matches
	/// the current switch state.
	/// </summary>
	public void SetIcon(IconModel icon)
	{
		if (icon !=null) {
			this._iconSwitch = icon;

			if (this._switchState) {
						this._switch.item.mesh.texture = this._iconSwitch.IconSelected;
						this._switch.item.mesh.textureSize = this._iconSwitch.IconSelectedTextureSize;
						this._switch.item.mesh.textureOffset = this._iconSwitch.IconSelectedTextureOffset;
						this._switch.item.mesh.color = this._iconSwitch.IconSelectedTextureColor;
						this._switch.item.mesh.Update();
					} else {
						this._switch.item.mesh.texture = this._iconSwitch.Icon;
						this._switch.item.mesh.textureSize = this._iconSwitch.IconTextureSize;
						this._switch.item.mesh.textureOffset = this._iconSwitch.IconTextureOffset;
						this._switch.item.mesh.color = this._iconSwitch.IconTextureColor;
						this._switch.item.mesh.Update();
					}
		}
		
	}

	/// <summary>
	/// Passing true blocks the row and all three interactive children, and passing false frees
	/// them. Transparency is left as it is, unlike with IsDisable.
	/// </summary>
	public void DisableAllInteraction(bool value)
	{
		this.item.isInteractive = !value;
		this._switch.item.isInteractive = !value;
		this._color.item.isInteractive = !value;
		this.oSlider.item.isInteractive  =!value;
	}
	
	/// <summary>
	/// Returns the brightness stored by setColor on the preset (0 to 1), not the live slider value.
	/// </summary>
	public float  Brightness()
	{
		return this._color.shadeAlpha;
	}

	public IconModel GetIcon()
	{
		return _iconSwitch;
	}

	/// <summary>
	/// Sets the state and its icon without raising onSwitchChangeValue, unlike a click on the
	/// switch or preset.
	/// </summary>
	public void SetSwitchState(bool value)
	{
		if (value) {
			this._switchState = true;
			this._switch.item.mesh.texture = this._iconSwitch.IconSelected;
			this._switch.item.mesh.textureSize = this._iconSwitch.IconSelectedTextureSize;
			this._switch.item.mesh.textureOffset = this._iconSwitch.IconSelectedTextureOffset;
			this._switch.item.mesh.color = this._iconSwitch.IconSelectedTextureColor;
			this._switch.item.mesh.Update();
		} else {
			this._switchState = false;
			this._switch.item.mesh.texture = this._iconSwitch.Icon;
			this._switch.item.mesh.textureSize = this._iconSwitch.IconTextureSize;
			this._switch.item.mesh.textureOffset = this._iconSwitch.IconTextureOffset;
			this._switch.item.mesh.color = this._iconSwitch.IconTextureColor;
			this._switch.item.mesh.Update();
		}
	}

}
