using syvelin.Unity.Gui;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class syvelinGui3dEveRowTunerProController : syvelinIGui3dEveRowTunerProController, syvelinIGui3dBaseController
{
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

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
		set
		{
			bool flag = this._isHide != value;
			if (flag)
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
			bool flag = this._isDisable != value;
			if (flag)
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

	public void onAwake(MonoBehaviour behaviour)
	{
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
		Vector3 vector = new Vector3(0f, 0f, -0.001f);
		this._buttonLeft = syvelin.Unity.Gui.System.CreateButton();
		this._buttonLeft.item.name = "_buttonLeft";
		this._buttonLeft.item.gameObject.transform.parent = this._baseItem.item.transform;
		this._buttonLeft.item.gameObject.transform.localPosition = new Vector3(this._buttonLeft.item.gameObject.transform.localPosition.x, this._buttonLeft.item.gameObject.transform.localPosition.y, vector.z);
		this._buttonLeft.text.text = string.Empty;
		this._buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		Vector4 vector2 = syvelin.Unity.Gui.System.skin.eveIcons.Get("less");
		this._buttonLeft.item.mesh.textureSize = new Vector2(vector2.x, vector2.y);
		this._buttonLeft.item.mesh.textureOffset = new Vector2(vector2.z, vector2.w);
		this._buttonLeft.item.mesh.scale = new Vector3(0.7f, 0.7f, 0f);
		this._buttonLeft.onGfxStateCallback = delegate(syvelinIGui3dButtonProController _, syvelinGui3dButtonProController.EGfxState eState)
		{
			bool flag = !this._isTimerMode;
			if (flag)
			{
				bool flag2 = this._leftIcon == null;
				if (flag2)
				{
					bool flag3 = eState == syvelinGui3dButtonProController.EGfxState.Selected;
					if (flag3)
					{
						this._buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
						Vector4 vector5 = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("less");
						this._buttonLeft.item.mesh.textureSize = new Vector2(vector5.x, vector5.y);
						this._buttonLeft.item.mesh.textureOffset = new Vector2(vector5.z, vector5.w);
						this._buttonLeft.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
					}
					else
					{
						bool flag4 = eState == syvelinGui3dButtonProController.EGfxState.NotSelected;
						if (flag4)
						{
							this._buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
							Vector4 vector6 = syvelin.Unity.Gui.System.skin.eveIcons.Get("less");
							this._buttonLeft.item.mesh.textureSize = new Vector2(vector6.x, vector6.y);
							this._buttonLeft.item.mesh.textureOffset = new Vector2(vector6.z, vector6.w);
							this._buttonLeft.item.mesh.color = Color.white;
						}
					}
				}
				else
				{
					bool flag5 = eState == syvelinGui3dButtonProController.EGfxState.Selected;
					if (flag5)
					{
						this._buttonLeft.item.mesh.color = this._leftIcon.IconSelectedTextureColor;
					}
					else
					{
						bool flag6 = eState == syvelinGui3dButtonProController.EGfxState.NotSelected;
						if (flag6)
						{
							this._buttonLeft.item.mesh.color = this._leftIcon.IconTextureColor;
						}
					}
				}
			}
		};
		this._buttonLeft.onDownCallback = delegate(syvelinIGui3dButtonProController _)
		{
			bool flag = !this._isTimerMode;
			if (flag)
			{
				this._actualValue -= (double)this.increment;
				this.SetValue(syvelinMathUtility.RoundWithStep(this._actualValue, this._increment, 6));
				this.co_Manager(ECommandTuner.MouseDownMinus);
			}
		};
		this._buttonLeft.onUpCallback = delegate(syvelinIGui3dButtonProController _)
		{
			bool flag = !this._isTimerMode;
			if (flag)
			{
				this.co_Manager(ECommandTuner.MouseUpMinus);
				bool flag2 = this._onValueChangeCallback != null;
				if (flag2)
				{
					this._onValueChangeCallback(this);
				}
			}
		};
		this._buttonRight = syvelin.Unity.Gui.System.CreateButton();
		this._buttonRight.item.name = "_buttonRight";
		this._buttonRight.item.gameObject.transform.parent = this._baseItem.item.transform;
		this._buttonRight.item.gameObject.transform.localPosition = new Vector3(this._buttonRight.item.gameObject.transform.localPosition.x, this._buttonRight.item.gameObject.transform.localPosition.y, vector.z);
		this._buttonRight.text.text = string.Empty;
		this._buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		vector2 = syvelin.Unity.Gui.System.skin.eveIcons.Get("plus");
		this._buttonRight.item.mesh.textureSize = new Vector2(vector2.x, vector2.y);
		this._buttonRight.item.mesh.textureOffset = new Vector2(vector2.z, vector2.w);
		this._buttonRight.onGfxStateCallback = delegate(syvelinIGui3dButtonProController _, syvelinGui3dButtonProController.EGfxState eState)
		{
			bool flag = !this._isTimerMode;
			if (flag)
			{
				bool flag2 = this._rightIcon == null;
				if (flag2)
				{
					bool flag3 = eState == syvelinGui3dButtonProController.EGfxState.Selected;
					if (flag3)
					{
						this._buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
						Vector4 vector5 = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("plus");
						this._buttonRight.item.mesh.textureSize = new Vector2(vector5.x, vector5.y);
						this._buttonRight.item.mesh.textureOffset = new Vector2(vector5.z, vector5.w);
						this._buttonRight.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
					}
					else
					{
						bool flag4 = eState == syvelinGui3dButtonProController.EGfxState.NotSelected;
						if (flag4)
						{
							this._buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
							Vector4 vector6 = syvelin.Unity.Gui.System.skin.eveIcons.Get("plus");
							this._buttonRight.item.mesh.textureSize = new Vector2(vector6.x, vector6.y);
							this._buttonRight.item.mesh.textureOffset = new Vector2(vector6.z, vector6.w);
							this._buttonRight.item.mesh.color = Color.white;
						}
					}
				}
				else
				{
					bool flag5 = eState == syvelinGui3dButtonProController.EGfxState.Selected;
					if (flag5)
					{
						this._buttonRight.item.mesh.color = this._rightIcon.IconSelectedTextureColor;
					}
					else
					{
						bool flag6 = eState == syvelinGui3dButtonProController.EGfxState.NotSelected;
						if (flag6)
						{
							this._buttonRight.item.mesh.color = this._rightIcon.IconTextureColor;
						}
					}
				}
			}
		};
		this._buttonRight.item.mesh.scale = new Vector3(0.7f, 0.7f, 0f);
		this._buttonRight.onDownCallback = delegate(syvelinIGui3dButtonProController _)
		{
			bool flag = !this._isTimerMode;
			if (flag)
			{
				this._actualValue += (double)this.increment;
				this.SetValue(syvelinMathUtility.RoundWithStep(this._actualValue, this._increment, 6));
				this.co_Manager(ECommandTuner.MouseDownPlus);
			}
		};
		this._buttonRight.onUpCallback = delegate(syvelinIGui3dButtonProController _)
		{
			bool flag = !this._isTimerMode;
			if (flag)
			{
				this.co_Manager(ECommandTuner.MouseUpPlus);
				bool flag2 = this._onValueChangeCallback != null;
				if (flag2)
				{
					this._onValueChangeCallback(this);
				}
			}
		};
		this._textValue = syvelin.Unity.Gui.System.CreateText();
		this._textValue.item.name = "_textValue";
		this._textValue.item.gameObject.transform.parent = this._baseItem.item.transform;
		this._textValue.item.gameObject.transform.localPosition = new Vector3(this._buttonLeft.item.gameObject.transform.localPosition.x, this._buttonLeft.item.gameObject.transform.localPosition.y, -0.002f);
		this._textValue.text.text = string.Empty;
		this._textValue.item.mesh.texture = null;
		this._textValue.item.mesh.color = new Color32(0, 0, 0, 0);
		this._textValue.text.richText = true;
		this._textValue.text.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
		this._textValue.text.anchor = TextAnchor.MiddleLeft;
		this._textValue.item.mesh.texture = null;
		this._textValue.item.mesh.color = new Color32(0, 0, 0, 0);
		this._textValue.item.isInteractive = true;
		this._textValue.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData)
		{
			bool flag = !this._isTimerMode;
			if (flag)
			{
				bool flag2 = this._numericPad == null;
				if (flag2)
				{
					this._numericPad = msFactory.CreateEveNumericPad("_numPad");
					this._numericPad.unit = this._measurementUnit;
					this._numericPad.SetText(this.GetValue());
					this._numericPad.item.layer = this._baseItem.item.layer;
					this.update_presentation();
					this._numericPad.onCloseNumericPad = delegate(syvelinIGui3dEveNumericPadProController sender)
					{
						UnityEngine.Object.Destroy(sender.item.gameObject);
						this._numericPad = null;
					};
					this._numericPad.onSaveNumericPad = delegate(syvelinIGui3dEveNumericPadProController sender)
					{
						bool flag3;
						double num = sender.GetValue(out flag3);
						bool flag4 = flag3;
						if (flag4)
						{
							this.SetValue(num);
							bool flag5 = this._onValueChangeCallback != null;
							if (flag5)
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
				bool flag6 = this._onClickComponentCallback != null;
				if (flag6)
				{
					this._onClickComponentCallback();
				}
			}
		};
		this._zHeight = vector.z;
	}

	public void onDestroy()
	{
		this._baseItem.onDestroy();
	}

	private void onScreenChanged(float w, float h)
	{
		this.update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		bool flag = this._numericPad != null;
		if (flag)
		{
			this._numericPad.item.layer = oObj.layer;
		}
		this._textValue.item.layer = (this._buttonLeft.item.layer = (this._buttonRight.item.layer = oObj.layer));
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		this.update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		this._textValue.item.transparency = (this._buttonLeft.item.transparency = (this._buttonRight.item.transparency = transparency));
	}

	private void update_presentation()
	{
		switch (this.item.eVisualStyle)
		{
		case syvelinGui3dItem.EVisualStyle.RowStyle:
		{
			Vector3 size = this._baseItem.item.size;
			this._buttonRight.item.size = msUtility.CalculateComponentSize(this._baseItem.item.size.x, 1);
			this._buttonRight.item.gameObject.transform.localPosition = new Vector3(this._baseItem.item.size.x - this._buttonRight.item.size.x, -size.y / 2f + this._buttonRight.item.size.y / 2f, this._buttonRight.item.gameObject.transform.localPosition.z);
			this._buttonRight.item.mesh.scale = msUtility.CalculateScale(this._buttonRight.item.size, 0.75f);
			this._buttonRight.item.mesh.Update();
			bool flag = !this._forceTextValueFontSize;
			if (flag)
			{
				this._textValue.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
			}
			this._textValue.text.anchor = TextAnchor.MiddleCenter;
			bool flag2 = this._buttonRight.item.size.x > this._buttonRight.item.size.y;
			if (flag2)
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
			List<float> list = new List<float>();
			list.Add(this._baseItem.text.offset.x);
			list.Add(this._buttonRight.item.size.x);
			list.Add(this._textValue.item.size.x);
			list.Add(this._buttonLeft.item.size.x);
			this._baseItem.overflowScale = msUtility.TextOverFlowScale(list, this._baseItem.item.size.x);
			this._baseItem.text.Update();
			bool flag3 = this._numericPad != null;
			if (flag3)
			{
				this._numericPad.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
				this._numericPad.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				this._numericPad.item.transform.localPosition = new Vector3(this._numericPad.item.transform.localPosition.x, this._numericPad.item.transform.localPosition.y, this._zHeigthNumericPad);
			}
			break;
		}
		case syvelinGui3dItem.EVisualStyle.IconStyle:
		{
			Vector3 size2 = this._baseItem.item.size;
			bool isActive = this._buttonRight.item.isActive;
			if (isActive)
			{
				this._buttonRight.item.isActive = false;
			}
			bool flag4 = !this._forceTextValueFontSize;
			if (flag4)
			{
				float num = this._baseItem.item.size.x * 0.2f;
				bool flag5 = msUtility.CalculateHeightRow(0f) * 0.3f < num;
				if (flag5)
				{
					num = msUtility.CalculateHeightRow(0f) * 0.3f;
				}
				this._textValue.text.fontSize = num;
			}
			this._textValue.text.anchor = TextAnchor.MiddleCenter;
			this._textValue.item.size = new Vector3(this._baseItem.item.size.x, this._baseItem.item.size.y);
			this._textValue.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._textValue.item.size.x) / 2f, -size2.y / 2f + this._textValue.item.size.y / 2f, this._buttonRight.item.gameObject.transform.localPosition.z);
			this._textValue.text.Update();
			bool isActive2 = this._buttonLeft.item.isActive;
			if (isActive2)
			{
				this._buttonLeft.item.isActive = false;
			}
			bool flag6 = this._numericPad != null;
			if (flag6)
			{
				this._numericPad.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
				this._numericPad.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				this._numericPad.item.transform.localPosition = new Vector3(this._numericPad.item.transform.localPosition.x, this._numericPad.item.transform.localPosition.y, this._zHeigthNumericPad);
			}
			break;
		}
		case syvelinGui3dItem.EVisualStyle.SummaryStyle:
		{
			Vector3 size3 = this._baseItem.item.size;
			bool isActive3 = this._buttonRight.item.isActive;
			if (isActive3)
			{
				this._buttonRight.item.isActive = false;
			}
			bool flag7 = !this._forceTextValueFontSize;
			if (flag7)
			{
				this._textValue.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;
			}
			this._textValue.text.anchor = TextAnchor.MiddleCenter;
			this._textValue.item.size = new Vector3(this._baseItem.item.size.x, this._baseItem.item.size.y);
			this._textValue.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._textValue.item.size.x) / 2f, -size3.y / 2f + this._textValue.item.size.y / 2f, this._buttonRight.item.gameObject.transform.localPosition.z);
			this._textValue.text.Update();
			bool isActive4 = this._buttonLeft.item.isActive;
			if (isActive4)
			{
				this._buttonLeft.item.isActive = false;
			}
			bool flag8 = this._numericPad != null;
			if (flag8)
			{
				this._numericPad.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
				this._numericPad.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				this._numericPad.item.transform.localPosition = new Vector3(this._numericPad.item.transform.localPosition.x, this._numericPad.item.transform.localPosition.y, this._zHeigthNumericPad);
			}
			break;
		}
		}
		bool isHide = this._isHide;
		if (isHide)
		{
			this._textValue.item.transparency = 1f;
		}
		else
		{
			this._textValue.item.transparency = 0f;
		}
		bool isDisable = this._isDisable;
		if (isDisable)
		{
			this._textValue.item.transparency = 0.5f;
			this._textValue.item.isInteractive = false;
		}
		else
		{
			bool flag9 = !this._isHide;
			if (flag9)
			{
				this._textValue.item.transparency = 0f;
			}
			this._textValue.item.isInteractive = true;
		}
		this._baseItem.item.eVisualStyle = this.item.eVisualStyle;
		this._baseItem.Update();
	}

	public void SetValue(double newValue)
	{
		this._actualValue = syvelinMathUtility.RoundWithStep(newValue, this._increment, this._numberOfDigit);
		bool flag = this._actualValue < (double)this.minValue;
		if (flag)
		{
			this._actualValue = (double)this.minValue;
		}
		else
		{
			bool flag2 = this._actualValue > (double)this.maxValue;
			if (flag2)
			{
				this._actualValue = (double)this.maxValue;
			}
		}
		string text = this._actualValue.ToString(this._cultureInfo).Replace(".", this._cultureInfo.NumberFormat.NumberDecimalSeparator);
		bool flag3 = !this._baseItem.isMapStyle;
		if (flag3)
		{
			bool flag4 = this.measurementUnit != string.Empty;
			if (flag4)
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

	private void co_Manager(ECommandTuner eCommand)
	{
		bool flag = this._behaviour != null;
		if (flag)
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

	public void DisableAllInteraction(bool value)
	{
		this.item.isInteractive = !value;
		this._buttonLeft.item.isInteractive = !value;
		this._buttonRight.item.isInteractive = !value;
		this._textValue.item.isInteractive = !value;
	}

	public void setIcons(IconModel componentIcon, IconModel rightIcon, IconModel leftIcon)
	{
		this._componentIcon = componentIcon;
		this._leftIcon = leftIcon;
		this._rightIcon = rightIcon;
		bool flag = this._leftIcon != null;
		if (flag)
		{
			this._buttonLeft.item.mesh.texture = this._leftIcon.Icon;
			this._buttonLeft.item.mesh.color = this._leftIcon.IconTextureColor;
			this._buttonLeft.item.mesh.textureOffset = this._leftIcon.IconTextureOffset;
			this._buttonLeft.item.mesh.textureSize = this._leftIcon.IconTextureSize;
		}
		bool flag2 = this._rightIcon != null;
		if (flag2)
		{
			this._buttonRight.item.mesh.texture = this._rightIcon.Icon;
			this._buttonRight.item.mesh.color = this._rightIcon.IconTextureColor;
			this._buttonRight.item.mesh.textureOffset = this._rightIcon.IconTextureOffset;
			this._buttonRight.item.mesh.textureSize = this._rightIcon.IconTextureSize;
		}
		bool flag3 = this._componentIcon != null && this._baseItem.isMapStyle;
		if (flag3)
		{
			this._textValue.item.mesh.texture = this._componentIcon.Icon;
			this._textValue.item.mesh.textureOffset = this._componentIcon.IconTextureOffset;
			this._textValue.item.mesh.textureSize = this._componentIcon.IconTextureSize;
			this._textValue.item.mesh.color = this._componentIcon.IconTextureColor;
			this._textValue.text.text = string.Empty;
			this._textValue.text.Update();
		}
	}

	public void DispatchEvents()
	{
		bool flag = this._onValueChangeCallback != null;
		if (flag)
		{
			this._onValueChangeCallback(this);
		}
	}
}
