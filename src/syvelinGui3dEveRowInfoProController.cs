using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRowInfoProController : syvelinIGui3dEveRowInfoProController, syvelinIGui3dBaseController
{
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	private syvelinIGui3dTextProController _infoText;
	private syvelinIGui3dButtonProController _editIcon;
	private float _zHeight;
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
	private bool _isHide;
	private bool _isDisable;
	private bool _isTimerMode;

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

	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
	{
		get { return _onClickComponentCallback; }
		set { _onClickComponentCallback = value; }
	}

	public Color32 textColor
	{
		get { return _infoText.text.color; }
		set
		{
			_infoText.text.color = value;
			_infoText.text.Update();
		}
	}

	public bool IsHide
	{
		get { return _isHide; }
		set
		{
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
		set
		{
			_isTimerMode = value;
			_editIcon.item.isActive = value && msUtility.editMode == EEditMode.EditUI;
			update_presentation();
		}
	}

	public void Update()
	{
		update_presentation();
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		_baseItem.onAwake(behaviour);
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;

		Vector3 relativeOffset = new Vector3(0, 0, -0.001f);

		_infoText = syvelin.Unity.Gui.System.CreateText();
		_infoText.item.name = "_infoText";
		_infoText.text.text = string.Empty;
		_infoText.item.mesh.color = Color.clear;
		_infoText.text.color = syvelin.Unity.Gui.System.skin.textColor;
		_infoText.text.anchor = TextAnchor.MiddleRight;
		_infoText.item.transform.parent = _baseItem.item.transform;
		_infoText.Update();

		_editIcon = syvelin.Unity.Gui.System.CreateButton();
		_editIcon.item.name = "_editIcon";
		_editIcon.text.text = string.Empty;
		_editIcon.item.mesh.color = Color.white;
		_editIcon.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
		};
		_editIcon.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
		Vector4 texturePosition = syvelin.Unity.Gui.System.skin.icons.Get("edit");
		_editIcon.item.mesh.textureSize = new Vector2(texturePosition.x, texturePosition.y);
		_editIcon.item.mesh.textureOffset = new Vector2(texturePosition.z, texturePosition.w);
		_editIcon.item.transform.parent = _baseItem.item.transform;
		_editIcon.text.Update();
		_editIcon.item.isActive = false;
		_editIcon.item.selectionCallbacks.onClickedCallback += onEditClicked;

		_zHeight = relativeOffset.z;
	}

	public void onDestroy()
	{
		_baseItem.onDestroy();
	}

	public string GetValue()
	{
		return _infoText.text.text;
	}

	public void SetValue(string newValue)
	{
		_infoText.text.text = newValue;
		_infoText.text.Update();
		update_presentation();
	}

	private void onEditClicked(syvelinSelectionManager.SelectionData oData)
	{
		if (_isTimerMode)
		{
			if (_onClickComponentCallback != null)
			{
				_onClickComponentCallback();
			}
		}
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_infoText.item.layer = _editIcon.item.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		_infoText.item.transparency = _editIcon.item.transparency = transparency;
	}

	private void update_presentation()
	{
		Vector3 vSize = _baseItem.item.size;

		_editIcon.item.size = (Vector3)msUtility.CalculateComponentSize(vSize.x, 1);
		_editIcon.item.transform.localPosition = new Vector3(vSize.x - _editIcon.item.size.x, -(vSize.y - _editIcon.item.size.y) / 2, -0.01f);
		_editIcon.item.mesh.scale = msUtility.CalculateScale(_editIcon.item.size, 0.6f);
		_editIcon.item.mesh.Update();
		_editIcon.Update();

		float editWidth = _editIcon.item.isActive ? _editIcon.item.size.x : 0;

		switch (item.eVisualStyle)
		{
			case syvelinGui3dItem.EVisualStyle.RowStyle:
				_infoText.text.fontSize = msUtility.CalculateHeightRow(0) * .3f;
				_infoText.item.size = new Vector3(vSize.x / 2, vSize.y);
				_infoText.item.transform.localPosition = new Vector3(vSize.x - _infoText.item.size.x, -(vSize.y - _infoText.item.size.y) / 2, -0.001f);
				_infoText.text.offset = new Vector3(-msUtility.CalculateHeightRow(0) / 3 - editWidth, 0, 0);
				_infoText.text.anchor = TextAnchor.MiddleRight;
				_infoText.text.overflow = false;
				_infoText.text.Update();
				List<float> widths = new List<float>();
				widths.Add(_baseItem.text.offset.x);
				widths.Add(_infoText.item.size.x);
				_baseItem.overflowScale = msUtility.TextOverFlowScale(widths, vSize.x);
				_baseItem.text.Update();
				break;
			case syvelinGui3dItem.EVisualStyle.IconStyle:
			case syvelinGui3dItem.EVisualStyle.SummaryStyle:
				_baseItem.withoutBackground = true;
				float fontSize = vSize.x * 0.2f;
				if (msUtility.CalculateHeightRow(0) * 0.3f < fontSize)
					fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
				_infoText.text.fontSize = fontSize;
				_infoText.item.size = vSize;
				_infoText.item.transform.localPosition = new Vector3(0, 0, -0.001f);
				_infoText.text.offset = new Vector3(-editWidth, 0, 0);
				_infoText.text.anchor = TextAnchor.MiddleCenter;
				_infoText.text.overflow = false;
				_infoText.text.Update();
				break;
		}

		_infoText.item.isActive = !_isHide;
		_infoText.item.transparency = _isDisable ? .5f : 0;

		_baseItem.item.eVisualStyle = item.eVisualStyle;
		_baseItem.Update();
	}
}
