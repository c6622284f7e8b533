/*
 * Runs a 3D GUI row for tuning a number: minus and plus buttons sit beside a value label, and a
 * numeric pad allows direct entry. It wraps a syvelinGui3dEveRowProController that owns the row
 * item and its caption text. onAwake must run before anything else: it builds the child buttons
 * and value label, parents them to the row item, and subscribes to the row's screen, layer, size
 * and transparency events. Button presses and pad saves all go through SetValue, which rounds,
 * clamps and formats the stored double. update_presentation lays out the children for the row's
 * visual style and applies hide and disable states.
 */
using syvelin.Unity.Gui;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class syvelinGui3dEveRowTunerProController : syvelinIGui3dEveRowTunerProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Owns the row item, caption text, feedback bar and submenu arrow. Several properties here
	/// forward straight to it, and update_presentation ends by updating it.
	/// </summary>
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

	/// <summary>
	/// Local z given to the numeric pad after it is centred on screen. Setting it through the
	/// property re-runs the layout, so an open pad moves at once.
	/// </summary>
	private float _zHeigthNumericPad = -0.05f;

	private MonoBehaviour _behaviour;

	private syvelinIGui3dButtonProController _buttonLeft;

	private syvelinIGui3dButtonProController _buttonRight;

	private syvelinIGui3dTextProController _textValue;

	private syvelinIGui3dEveNumericPadProController _numericPad;

	private CultureInfo _cultureInfo;

	private IconModel _componentIcon;

	private IconModel _rightIcon;

	private IconModel _leftIcon;

	/// <summary>
	/// The current value. Only SetValue and the button handlers write it, and the button handlers
	/// pass the result back through SetValue straight away.
	/// </summary>
	private double _actualValue;

	private float _maxValue = 5f;

	private float _minValue = 30f;

	private float _increment = 0.1f;

	private int _numberOfDigit = 1;

	private string _measurementUnit = string.Empty;

	private bool _forceTextValueFontSize;

	private float _zHeight;

	private bool _isVertical;

	private bool _valueChangeOnUp = true;

	private syvelinGui3dEveRowTunerProEvent _onValueChangeCallback;

	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;

	private syvelinGui3dEveRowProEvent _onClickedCallback;

	private bool _isHide;

	private bool _isDisable;

	private bool _isTimerMode;

	public float zHeigthNumericPad
	{
		get
		{
			return this._zHeigthNumericPad;
		}
		set
		{
			this._zHeigthNumericPad = value;
			this.update_presentation();
		}
	}

	public syvelinIGui3dMeshText textValue
	{
		get
		{
			return this._textValue.text;
		}
	}

	/// <summary>
	/// Number of digits that SetValue passes to the step rounding. None of the setters below this
	/// one refresh the label; new limits, unit or digits take effect on the next SetValue.
	/// </summary>
	public int numberOfDigit
	{
		get
		{
			return this._numberOfDigit;
		}
		set
		{
			this._numberOfDigit = value;
		}
	}

	public float maxValue
	{
		get
		{
			return this._maxValue;
		}
		set
		{
			this._maxValue = value;
		}
	}

	public float minValue
	{
		get
		{
			return this._minValue;
		}
		set
		{
			this._minValue = value;
		}
	}

	public float increment
	{
		get
		{
			return this._increment;
		}
		set
		{
			this._increment = value;
		}
	}

	public string measurementUnit
	{
		get
		{
			return this._measurementUnit;
		}
		set
		{
			this._measurementUnit = value;
		}
	}

	public bool forceTextValueFontSize
	{
		get
		{
			return this._forceTextValueFontSize;
		}
		set
		{
			this._forceTextValueFontSize = value;
		}
	}

	public syvelinGui3dEveRowProController baseItemRow
	{
		get
		{
			return this._baseItem;
		}
	}

	public syvelinIGui3dItem item
	{
		get
		{
			return this._baseItem.item;
		}
	}

	public syvelinIGui3dMeshText text
	{
		get
		{
			return this._baseItem.text;
		}
	}

	public float zHeight
	{
		get
		{
			return this._zHeight;
		}
	}

	public bool isFeedbackBarVisible
	{
		get
		{
			return this._baseItem.isFeedbackBarVisible;
		}
		set
		{
			this._baseItem.isFeedbackBarVisible = value;
		}
	}

	public bool isArrowSubMenuVisible
	{
		get
		{
			return this._baseItem.isArrowSubMenuVisible;
		}
		set
		{
			this._baseItem.isArrowSubMenuVisible = value;
		}
	}

	public bool isVertical
	{
		get
		{
			return this._isVertical;
		}
		set
		{
			this._isVertical = value;
		}
	}

	public syvelinGui3dEveRowTunerProEvent onValueChangeCallback
	{
		get
		{
			return this._onValueChangeCallback;
		}
		set
		{
			this._onValueChangeCallback = value;
		}
	}

	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
	{
		get
		{
			return this._onClickComponentCallback;
		}
		set
		{
			this._onClickComponentCallback = value;
		}
	}

	public syvelinGui3dEveRowProEvent onClickedCallback
	{
		get
		{
			return this._onClickedCallback;
		}
		set
		{
			this._onClickedCallback = value;
		}
	}

	/// <summary>
	/// Re-runs the full layout. The owner calls this after changing size, style or other settings
	/// that have no setter of their own.
	/// </summary>
	public void Update()
	{
		this.update_presentation();
	}

	public bool IsHide
	{
		get
		{
			return this._isHide;
		}
		// Acts only on a real change: it forwards the flag to the base row, then re-lays out so
		// the value label's transparency follows.
		set
		{
			if (this._isHide != value)
			{
				this._isHide = value;
				this._baseItem.IsHide = value;
				this.update_presentation();
			}
		}
	}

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
				this.update_presentation();
			}
		}
	}

	public bool isTimerMode
	{
		get
		{
			return this._isTimerMode;
		}
		set
		{
			this._isTimerMode = value;
		}
	}

	public bool valueChangeOnUp
	{
		get
		{
			return this._valueChangeOnUp;
		}
		set
		{
			this._valueChangeOnUp = value;
		}
	}

	/// <summary>
	/// Must be called once from the host MonoBehaviour's Awake before any other member is used.
	/// Until then the buttons, label and culture are null, and co_Manager does nothing because
	/// _behaviour is null.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour)
	{
		// The label's number format follows the locale of syvelinGui3dMeshText. If that culture
		// lookup throws, en-US is used instead, so SetValue always has a culture to format with.
		try
		{
			this._cultureInfo = CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale);
		}
		catch (Exception)
		{
			this._cultureInfo = CultureInfo.GetCultureInfo("en-US");
		}
		this._behaviour = behaviour;
		this._baseItem.onAwake(behaviour);
		this._baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(this.onScreenChanged);
		this._baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(this.onLayerChanged);
		this._baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(this.onSizeChanged);
		this._baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback(this.onTransparencyChanged);
		// Both buttons sit at z -0.001 relative to the row and the value label at -0.002. That
		// gives the three children slightly different depths from the row surface. This same z is
		// stored in _zHeight at the end.
		Vector3 relativePositionZ = new Vector3(0f, 0f, -0.001f);
		this._buttonLeft = syvelin.Unity.Gui.System.CreateButton();
		this._buttonLeft.item.name = "_buttonLeft";
		this._buttonLeft.item.gameObject.transform.parent = this._baseItem.item.transform;
		this._buttonLeft.item.gameObject.transform.localPosition = new Vector3(this._buttonLeft.item.gameObject.transform.localPosition.x, this._buttonLeft.item.gameObject.transform.localPosition.y, relativePositionZ.z);
		this._buttonLeft.text.text = string.Empty;
		this._buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		// The four components of the atlas rectangle are used as texture size (x, y) and texture
		// offset (z, w).
		Vector4 iconRect = syvelin.Unity.Gui.System.skin.eveIcons.Get("less");
		this._buttonLeft.item.mesh.textureSize = new Vector2(iconRect.x, iconRect.y);
		this._buttonLeft.item.mesh.textureOffset = new Vector2(iconRect.z, iconRect.w);
		this._buttonLeft.item.mesh.scale = new Vector3(0.7f, 0.7f, 0f);
		// With no custom left icon, selection swaps between the skin's normal and selected atlases
		// for the same "less" glyph and changes the tint. Once setIcons has supplied a left icon,
		// only the tint changes, between its normal and selected colours. In timer mode the
		// visuals are left alone.
		this._buttonLeft.onGfxStateCallback = delegate(syvelinIGui3dButtonProController _, syvelinGui3dButtonProController.EGfxState eState)
		{
			if (!this._isTimerMode)
			{
				if (this._leftIcon == null)
				{
					if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
					{
						this._buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
						Vector4 selectedIconRect = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("less");
						this._buttonLeft.item.mesh.textureSize = new Vector2(selectedIconRect.x, selectedIconRect.y);
						this._buttonLeft.item.mesh.textureOffset = new Vector2(selectedIconRect.z, selectedIconRect.w);
						this._buttonLeft.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
					}
					else
					{
						if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
						{
							this._buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
							Vector4 normalIconRect = syvelin.Unity.Gui.System.skin.eveIcons.Get("less");
							this._buttonLeft.item.mesh.textureSize = new Vector2(normalIconRect.x, normalIconRect.y);
							this._buttonLeft.item.mesh.textureOffset = new Vector2(normalIconRect.z, normalIconRect.w);
							this._buttonLeft.item.mesh.color = Color.white;
						}
					}
				}
				else
				{
					if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
					{
						this._buttonLeft.item.mesh.color = this._leftIcon.IconSelectedTextureColor;
					}
					else
					{
						if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
						{
							this._buttonLeft.item.mesh.color = this._leftIcon.IconTextureColor;
						}
					}
				}
			}
		};
		// The value steps once as soon as the button goes down, before any repeat coroutine
		// starts. For example, with value 2.0 and increment 0.1, 1.9 is rounded and passed to
		// SetValue, which rounds and clamps again with the configured digits.
		this._buttonLeft.onDownCallback = delegate(syvelinIGui3dButtonProController _)
		{
			if (!this._isTimerMode)
			{
				this._actualValue -= this.increment;
				this.SetValue(syvelinMathUtility.RoundWithStep(this._actualValue, this._increment, 6));
				this.co_Manager(ECommandTuner.MouseDownMinus);
			}
		};
		// Releasing the button stops the repeat. The value-change callback fires here, once per
		// press-and-release, not on every step.
		this._buttonLeft.onUpCallback = delegate(syvelinIGui3dButtonProController _)
		{
			if (!this._isTimerMode)
			{
				this.co_Manager(ECommandTuner.MouseUpMinus);
				if (this._onValueChangeCallback != null)
				{
					this._onValueChangeCallback(this);
				}
			}
		};
		this._buttonRight = syvelin.Unity.Gui.System.CreateButton();
		this._buttonRight.item.name = "_buttonRight";
		this._buttonRight.item.gameObject.transform.parent = this._baseItem.item.transform;
		this._buttonRight.item.gameObject.transform.localPosition = new Vector3(this._buttonRight.item.gameObject.transform.localPosition.x, this._buttonRight.item.gameObject.transform.localPosition.y, relativePositionZ.z);
		this._buttonRight.text.text = string.Empty;
		this._buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		iconRect = syvelin.Unity.Gui.System.skin.eveIcons.Get("plus");
		this._buttonRight.item.mesh.textureSize = new Vector2(iconRect.x, iconRect.y);
		this._buttonRight.item.mesh.textureOffset = new Vector2(iconRect.z, iconRect.w);
		this._buttonRight.onGfxStateCallback = delegate(syvelinIGui3dButtonProController _, syvelinGui3dButtonProController.EGfxState eState)
		{
			if (!this._isTimerMode)
			{
				if (this._rightIcon == null)
				{
					if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
					{
						this._buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
						Vector4 selectedIconRect = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("plus");
						this._buttonRight.item.mesh.textureSize = new Vector2(selectedIconRect.x, selectedIconRect.y);
						this._buttonRight.item.mesh.textureOffset = new Vector2(selectedIconRect.z, selectedIconRect.w);
						this._buttonRight.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
					}
					else
					{
						if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
						{
							this._buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
							Vector4 normalIconRect = syvelin.Unity.Gui.System.skin.eveIcons.Get("plus");
							this._buttonRight.item.mesh.textureSize = new Vector2(normalIconRect.x, normalIconRect.y);
							this._buttonRight.item.mesh.textureOffset = new Vector2(normalIconRect.z, normalIconRect.w);
							this._buttonRight.item.mesh.color = Color.white;
						}
					}
				}
				else
				{
					if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
					{
						this._buttonRight.item.mesh.color = this._rightIcon.IconSelectedTextureColor;
					}
					else
					{
						if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
						{
							this._buttonRight.item.mesh.color = this._rightIcon.IconTextureColor;
						}
					}
				}
			}
		};
		this._buttonRight.item.mesh.scale = new Vector3(0.7f, 0.7f, 0f);
		// Mirror of the minus button: it adds one increment on press and starts the increment
		// coroutine.
		this._buttonRight.onDownCallback = delegate(syvelinIGui3dButtonProController _)
		{
			if (!this._isTimerMode)
			{
				this._actualValue += this.increment;
				this.SetValue(syvelinMathUtility.RoundWithStep(this._actualValue, this._increment, 6));
				this.co_Manager(ECommandTuner.MouseDownPlus);
			}
		};
		this._buttonRight.onUpCallback = delegate(syvelinIGui3dButtonProController _)
		{
			if (!this._isTimerMode)
			{
				this.co_Manager(ECommandTuner.MouseUpPlus);
				if (this._onValueChangeCallback != null)
				{
					this._onValueChangeCallback(this);
				}
			}
		};
		this._textValue = syvelin.Unity.Gui.System.CreateText();
		this._textValue.item.name = "_textValue";
		this._textValue.item.gameObject.transform.parent = this._baseItem.item.transform;
		// The label starts at the left button's x and y with its own depth. update_presentation
		// later replaces this position for the current style.
		this._textValue.item.gameObject.transform.localPosition = new Vector3(this._buttonLeft.item.gameObject.transform.localPosition.x, this._buttonLeft.item.gameObject.transform.localPosition.y, -0.002f);
		this._textValue.text.text = string.Empty;
		// The label's background mesh has no texture and a fully transparent colour, so only its
		// text shows. setIcons may later give it an icon texture in map style.
		this._textValue.item.mesh.texture = null;
		this._textValue.item.mesh.color = new Color32(0, 0, 0, 0);
		this._textValue.text.richText = true;
		this._textValue.text.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
		this._textValue.text.anchor = TextAnchor.MiddleLeft;
		this._textValue.item.mesh.texture = null;
		this._textValue.item.mesh.color = new Color32(0, 0, 0, 0);
		this._textValue.item.isInteractive = true;
		// Clicking the value opens a numeric pad, unless one is already open or timer mode is on.
		// In timer mode the click is only forwarded to onClickComponentCallback.
		this._textValue.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData)
		{
			if (!this._isTimerMode)
			{
				if (this._numericPad == null)
				{
					this._numericPad = msFactory.CreateEveNumericPad("_numPad");
					this._numericPad.unit = this._measurementUnit;
					// The pad starts with the current value and the measurement unit, and uses the
					// row's layer. The update_presentation call that follows sizes it to the
					// screen and sets its depth.
					this._numericPad.SetText(this.GetValue());
					this._numericPad.item.layer = this._baseItem.item.layer;
					this.update_presentation();
					// Closing without saving destroys the pad's GameObject and clears the field,
					// so the next click builds a new pad.
					this._numericPad.onCloseNumericPad = delegate(syvelinIGui3dEveNumericPadProController sender)
					{
						UnityEngine.Object.Destroy(sender.item.gameObject);
						this._numericPad = null;
					};
					// A save is applied only if the pad reports its input as a valid number. The
					// value then goes through SetValue, so it is rounded and clamped before the
					// callback fires. The pad is destroyed whether or not the input was valid.
					this._numericPad.onSaveNumericPad = delegate(syvelinIGui3dEveNumericPadProController sender)
					{
						bool correctValue;
						double value = sender.GetValue(out correctValue);
						if (correctValue)
						{
							this.SetValue(value);
							if (this._onValueChangeCallback != null)
							{
								this._onValueChangeCallback(this);
							}
						}
						UnityEngine.Object.Destroy(sender.item.gameObject);
						this._numericPad = null;
					};
					this._numericPad.Update();
				}
			}
			else
			{
				if (this._onClickComponentCallback != null)
				{
					this._onClickComponentCallback();
				}
			}
		};
		this._zHeight = relativePositionZ.z;
	}

	public void onDestroy()
	{
		this._baseItem.onDestroy();
	}

	private void onScreenChanged(float w, float h)
	{
		this.update_presentation();
	}

	/// <summary>
	/// Moves the three children, and any open pad, to the row's new layer so they render with it.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		if (this._numericPad != null)
		{
			this._numericPad.item.layer = oObj.layer;
		}
		this._textValue.item.layer = (this._buttonLeft.item.layer = (this._buttonRight.item.layer = oObj.layer));
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		this.update_presentation();
	}

	/// <summary>
	/// Applies the row's transparency to the buttons and value label. An open numeric pad keeps its
	/// own.
	/// </summary>
	private void onTransparencyChanged(float transparency)
	{
		this._textValue.item.transparency = (this._buttonLeft.item.transparency = (this._buttonRight.item.transparency = transparency));
	}

	/// <summary>
	/// Lays out the children for the row's visual style, then sets the value label's transparency
	/// and interactivity from the hide and disable flags, and finally updates the base row. Events
	/// on the row item, the zHeigthNumericPad, IsHide and IsDisable setters, and opening the pad
	/// all call it.
	/// </summary>
	private void update_presentation()
	{
		switch (this.item.eVisualStyle)
		{
		case syvelinGui3dItem.EVisualStyle.RowStyle:
		{
			Vector3 size = this._baseItem.item.size;
			// Row style builds from the right edge leftwards: plus button, then value label, then
			// minus button. Take a row 10 wide and a button 1 wide and 0.8 tall. The button sits
			// at x 9. The label is 10/2 - 2*0.8 = 3.4 wide at x 5.6. The minus button, sized by
			// the same call, sits at x 4.6.
			this._buttonRight.item.size = msUtility.CalculateComponentSize(this._baseItem.item.size.x, 1);
			this._buttonRight.item.gameObject.transform.localPosition = new Vector3(this._baseItem.item.size.x - this._buttonRight.item.size.x, -size.y / 2f + this._buttonRight.item.size.y / 2f, this._buttonRight.item.gameObject.transform.localPosition.z);
			this._buttonRight.item.mesh.scale = msUtility.CalculateScale(this._buttonRight.item.size, 0.75f);
			this._buttonRight.item.mesh.Update();
			if (!this._forceTextValueFontSize)
			{
				this._textValue.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
			}
			this._textValue.text.anchor = TextAnchor.MiddleCenter;
			// The label width subtracts twice the smaller of the plus button's width and height
			// from half the row width.
			if (this._buttonRight.item.size.x > this._buttonRight.item.size.y)
			{
				this._textValue.item.size = new Vector3(this._baseItem.item.size.x / 2f - this._buttonRight.item.size.y * 2f, this._baseItem.item.size.y, 0f);
			}
			else
			{
				this._textValue.item.size = new Vector3(this._baseItem.item.size.x / 2f - this._buttonRight.item.size.x * 2f, this._baseItem.item.size.y, 0f);
			}
			this._textValue.item.gameObject.transform.localPosition = new Vector3(this._baseItem.item.size.x - this._buttonRight.item.size.x - this._textValue.item.size.x, -size.y / 2f + this._textValue.item.size.y / 2f, this._buttonRight.item.gameObject.transform.localPosition.z);
			this._textValue.text.Update();
			this._buttonLeft.item.size = msUtility.CalculateComponentSize(this._baseItem.item.size.x, 1);
			this._buttonLeft.item.gameObject.transform.localPosition = new Vector3(this._baseItem.item.size.x - this._buttonRight.item.size.x - this._textValue.item.size.x - this._buttonLeft.item.size.x, -size.y / 2f + this._buttonLeft.item.size.y / 2f, this._buttonLeft.item.gameObject.transform.localPosition.z);
			this._buttonLeft.item.mesh.scale = msUtility.CalculateScale(this._buttonLeft.item.size, 0.75f);
			this._buttonLeft.item.mesh.Update();
			// The caption offset and the widths of the three children are passed to
			// TextOverFlowScale against the row width. The resulting scale is applied to the base
			// row before its caption text updates.
			List<float> list = new List<float>();
			list.Add(this._baseItem.text.offset.x);
			list.Add(this._buttonRight.item.size.x);
			list.Add(this._textValue.item.size.x);
			list.Add(this._buttonLeft.item.size.x);
			this._baseItem.overflowScale = msUtility.TextOverFlowScale(list, this._baseItem.item.size.x);
			this._baseItem.text.Update();
			if (this._numericPad != null)
			{
				// An open pad is sized to the camera's world view width and the app height,
				// centred on screen, and then placed at the numeric pad z. The same block repeats
				// for every style.
				this._numericPad.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
				this._numericPad.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				this._numericPad.item.transform.localPosition = new Vector3(this._numericPad.item.transform.localPosition.x, this._numericPad.item.transform.localPosition.y, this._zHeigthNumericPad);
			}
			break;
		}
		// Icon style hides both buttons and lets the value label fill the whole row, so its x
		// offset works out to zero. Its font size is 20% of the row width, capped at 30% of the
		// row height. For example, a row 1 wide with a 0.3 height cap gives 0.2.
		case syvelinGui3dItem.EVisualStyle.IconStyle:
		{
			Vector3 size = this._baseItem.item.size;
			// Buttons are only switched off here and in summary style. Nothing in this method
			// switches them back on.
			if (this._buttonRight.item.isActive)
			{
				this._buttonRight.item.isActive = false;
			}
			if (!this._forceTextValueFontSize)
			{
				float fontSize = this._baseItem.item.size.x * 0.2f;
				if (msUtility.CalculateHeightRow(0f) * 0.3f < fontSize)
				{
					fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
				}
				this._textValue.text.fontSize = fontSize;
			}
			this._textValue.text.anchor = TextAnchor.MiddleCenter;
			this._textValue.item.size = new Vector3(this._baseItem.item.size.x, this._baseItem.item.size.y);
			this._textValue.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._textValue.item.size.x) / 2f, -size.y / 2f + this._textValue.item.size.y / 2f, this._buttonRight.item.gameObject.transform.localPosition.z);
			this._textValue.text.Update();
			if (this._buttonLeft.item.isActive)
			{
				this._buttonLeft.item.isActive = false;
			}
			if (this._numericPad != null)
			{
				this._numericPad.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
				this._numericPad.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				this._numericPad.item.transform.localPosition = new Vector3(this._numericPad.item.transform.localPosition.x, this._numericPad.item.transform.localPosition.y, this._zHeigthNumericPad);
			}
			break;
		}
		// Summary style matches icon style except that the font size is always 30% of the row
		// height, whatever the row width.
		case syvelinGui3dItem.EVisualStyle.SummaryStyle:
		{
			Vector3 size = this._baseItem.item.size;
			if (this._buttonRight.item.isActive)
			{
				this._buttonRight.item.isActive = false;
			}
			if (!this._forceTextValueFontSize)
			{
				this._textValue.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
			}
			this._textValue.text.anchor = TextAnchor.MiddleCenter;
			this._textValue.item.size = new Vector3(this._baseItem.item.size.x, this._baseItem.item.size.y);
			this._textValue.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._textValue.item.size.x) / 2f, -size.y / 2f + this._textValue.item.size.y / 2f, this._buttonRight.item.gameObject.transform.localPosition.z);
			this._textValue.text.Update();
			if (this._buttonLeft.item.isActive)
			{
				this._buttonLeft.item.isActive = false;
			}
			if (this._numericPad != null)
			{
				this._numericPad.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
				this._numericPad.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				this._numericPad.item.transform.localPosition = new Vector3(this._numericPad.item.transform.localPosition.x, this._numericPad.item.transform.localPosition.y, this._zHeigthNumericPad);
			}
			break;
		}
		}
		// Hidden gives a transparency of 1 and shown gives 0. Disable then overrides both with 0.5
		// and blocks clicks on the label. This also resets any interactivity set by
		// DisableAllInteraction.
		if (this._isHide)
		{
			this._textValue.item.transparency = 1f;
		}
		else
		{
			this._textValue.item.transparency = 0f;
		}
		if (this._isDisable)
		{
			this._textValue.item.transparency = 0.5f;
			this._textValue.item.isInteractive = false;
		}
		else
		{
			if (!this._isHide)
			{
				this._textValue.item.transparency = 0f;
			}
			this._textValue.item.isInteractive = true;
		}
		this._baseItem.item.eVisualStyle = this.item.eVisualStyle;
		this._baseItem.Update();
	}

	/// <summary>
	/// Rounds to the increment step with _numberOfDigit digits, then clamps: below minValue becomes
	/// minValue, otherwise above maxValue becomes maxValue. For example, with limits 0 to 10, an
	/// input of 12.3 ends at 10.
	/// </summary>
	public void SetValue(double newValue)
	{
		this._actualValue = syvelinMathUtility.RoundWithStep(newValue, this._increment, this._numberOfDigit);
		if (this._actualValue < this.minValue)
		{
			this._actualValue = this.minValue;
		}
		else
		{
			if (this._actualValue > this.maxValue)
			{
				this._actualValue = this.maxValue;
			}
		}
		// The value is formatted with the chosen culture, and any '.' in the result is replaced
		// with that culture's decimal separator. With en-US, 2.5 and unit "V" become "2.5 V". An
		// empty unit gives just the number, and map style leaves the text empty.
		string text = this._actualValue.ToString(this._cultureInfo).Replace(".", this._cultureInfo.NumberFormat.NumberDecimalSeparator);
		if (!this._baseItem.isMapStyle)
		{
			if (this.measurementUnit != string.Empty)
			{
				this._textValue.text.text = text + " " + this.measurementUnit;
			}
			else
			{
				this._textValue.text.text = text;
			}
		}
		else
		{
			this._textValue.text.text = string.Empty;
		}
		this._textValue.text.Update();
	}

	public double GetValue()
	{
		return this._actualValue;
	}

	/// <summary>
	/// Repeat on hold relies on the host MonoBehaviour having coroutines named co_Decrement and
	/// co_Increment, since they are started by name. Either button's release stops every coroutine
	/// on that host, not just these two.
	/// </summary>
	private void co_Manager(ECommandTuner eCommand)
	{
		if (this._behaviour != null)
		{
			switch (eCommand)
			{
			case ECommandTuner.MouseDownMinus:
				this._behaviour.StartCoroutine("co_Decrement");
				break;
			case ECommandTuner.MouseDownPlus:
				this._behaviour.StartCoroutine("co_Increment");
				break;
			case ECommandTuner.MouseUpMinus:
			case ECommandTuner.MouseUpPlus:
				this._behaviour.StopAllCoroutines();
				break;
			}
		}
	}

	/// <summary>
	/// A true argument blocks input on the row, both buttons and the value label. A later
	/// update_presentation resets the label's interactivity from IsDisable.
	/// </summary>
	public void DisableAllInteraction(bool value)
	{
		this.item.isInteractive = !value;
		this._buttonLeft.item.isInteractive = !value;
		this._buttonRight.item.isInteractive = !value;
		this._textValue.item.isInteractive = !value;
	}

	/// <summary>
	/// A null icon leaves that child's current texture unchanged. A non-null left or right icon
	/// also changes how onGfxStateCallback tints that button. The component icon is drawn on the
	/// value label only in map style, and it clears the label's text.
	/// </summary>
	public void setIcons(IconModel componentIcon, IconModel rightIcon, IconModel leftIcon)
	{
		this._componentIcon = componentIcon;
		this._leftIcon = leftIcon;
		this._rightIcon = rightIcon;
		if (this._leftIcon != null)
		{
			this._buttonLeft.item.mesh.texture = this._leftIcon.Icon;
			this._buttonLeft.item.mesh.color = this._leftIcon.IconTextureColor;
			this._buttonLeft.item.mesh.textureOffset = this._leftIcon.IconTextureOffset;
			this._buttonLeft.item.mesh.textureSize = this._leftIcon.IconTextureSize;
		}
		if (this._rightIcon != null)
		{
			this._buttonRight.item.mesh.texture = this._rightIcon.Icon;
			this._buttonRight.item.mesh.color = this._rightIcon.IconTextureColor;
			this._buttonRight.item.mesh.textureOffset = this._rightIcon.IconTextureOffset;
			this._buttonRight.item.mesh.textureSize = this._rightIcon.IconTextureSize;
		}
		if (this._componentIcon != null && this._baseItem.isMapStyle)
		{
			this._textValue.item.mesh.texture = this._componentIcon.Icon;
			this._textValue.item.mesh.textureOffset = this._componentIcon.IconTextureOffset;
			this._textValue.item.mesh.textureSize = this._componentIcon.IconTextureSize;
			this._textValue.item.mesh.color = this._componentIcon.IconTextureColor;
			this._textValue.text.text = string.Empty;
			this._textValue.text.Update();
		}
	}

	/// <summary>
	/// Fires the value-change callback on demand, for example after a SetValue call made by code
	/// rather than by the user.
	/// </summary>
	public void DispatchEvents()
	{
		if (this._onValueChangeCallback != null)
		{
			this._onValueChangeCallback(this);
		}
	}
}
