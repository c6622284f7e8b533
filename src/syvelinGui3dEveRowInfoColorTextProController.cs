/*
 * Shows a secondary text value, plus an optional edit icon, inside an EVE row built on a
 * syvelinGui3dEveRowProController. onAwake must run before anything else: it wakes the base row,
 * hooks its screen, layer, size and transparency callbacks, and creates both children parented
 * under the row. Screen and size changes, the IsHide, IsDisable and isTimerMode setters, Update
 * and SetText all lead into update_presentation. That method places the edit icon and the text for
 * the current visual style and then applies disable and hide transparency. The edit icon is shown
 * only in timer mode while msUtility.editMode is EditUI, and its click reaches
 * onClickComponentCallback only in timer mode.
 */
#region namespaces
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mono.Data.Sqlite;
#endregion

public class syvelinGui3dEveRowInfoColorTextProController : syvelinIGui3dEveRowInfoColorTextProController , syvelinIGui3dBaseController
{
    #region variables
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    /// <summary>
    /// The value text drawn on the row; created in onAwake.
    /// </summary>
    private syvelinIGui3dTextProController _infoColorText;
    /// <summary>
    /// Starts inactive and is switched on only by the isTimerMode setter.
    /// </summary>
    private syvelinIGui3dButtonProController _editIcon;
    private float _zHeight;
    /// <summary>
    /// Set by SetText when it is given an explicit font size; after that, update_presentation no
    /// longer computes font sizes, and nothing here clears it.
    /// </summary>
    private bool _customSize;
    private syvelinGui3dEveRowInfoColorTextProEvent _onValueChangeCallback;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    private bool _isHide;
    private bool _isDisable;
    private bool _isTimerMode;
    /// <summary>
    /// A negative value (the default -1) means the info text offset is computed from the row height
    /// and the edit icon. A value of zero or more instead moves the base row's label to that x
    /// offset.
    /// </summary>
    private float _textXOffest = -1;
    #endregion

    #region get/set
    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
    public syvelinIGui3dTextProController infoText { get { return _infoColorText; } }
    public float zHeight { get { return _zHeight; } }
    public bool isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
    public bool isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }
    public syvelinGui3dEveRowInfoColorTextProEvent onValueChangeCallback { get { return _onValueChangeCallback; } set { _onValueChangeCallback = value; } }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get { return _onClickComponentCallback; } set { _onClickComponentCallback = value; } }
    public float textXOffest { get { return _textXOffest; } set { _textXOffest = value; } }
    #endregion
    
    public void Update()
    {
        update_presentation();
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

    /// <summary>
    /// The edit icon is active only when timer mode is on and msUtility.editMode is EditUI. Layout
    /// is re-run because the text offsets depend on whether the icon is active.
    /// </summary>
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set
        {
            _isTimerMode = value;
            if (msUtility.editMode == EEditMode.EditUI)
            {
                _editIcon.item.isActive = value;
            }
            else
            {
                _editIcon.item.isActive = false;
            }
            update_presentation();
        }        
    }

    public void onAwake(MonoBehaviour behaviour) {
		_baseItem.onAwake (behaviour);
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;

		// Only the z component is used, as the recorded depth offset.
		Vector3 relativeOffset = new Vector3 (0, 0, -0.001f);
        _infoColorText = syvelin.Unity.Gui.System.CreateText();
        _infoColorText.item.name = "_infoColorText";
        _infoColorText.text.text = "textInfoColor";
        // A clear mesh color leaves the text child with no visible background, so only its glyphs
        // show.
        _infoColorText.item.mesh.color = Color.clear;
        _infoColorText.text.color = syvelinGui3dSystem.skin.textColor;
        _infoColorText.item.transform.parent = _baseItem.item.transform;
        _infoColorText.text.anchor = TextAnchor.MiddleRight;
        _infoColorText.Update();
        _editIcon = syvelin.Unity.Gui.System.CreateButton();
        _editIcon.item.name = "_editIcon";
        _editIcon.text.text = string.Empty;
        _editIcon.item.mesh.color = Color.white;
        _editIcon.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b)
        {
        };
        _editIcon.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        // The skin lookup returns a Vector4 whose x and y are used as texture size and whose z and
        // w are used as texture offset.
        Vector4 texturePosition = syvelin.Unity.Gui.System.skin.icons.Get("edit");
        _editIcon.item.mesh.textureSize = new Vector2(texturePosition.x, texturePosition.y);
        _editIcon.item.mesh.textureOffset = new Vector2(texturePosition.z, texturePosition.w);
        _editIcon.item.transform.parent = _baseItem.item.transform;
        _editIcon.text.Update();
        _editIcon.item.isActive = false;
        // The click goes through the item's selection callbacks and is forwarded only in timer
        // mode and only when a listener is set.
        _editIcon.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData oData) =>
        {
            if (_isTimerMode)
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
        };
        _zHeight = relativeOffset.z;        
    }

    public void onDestroy() {
		_baseItem.onDestroy ();
	}

    private void onScreenChanged(float w, float h) {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer) {
        // Moves both children to the row's render layer in a single chained assignment.
        _infoColorText.item.layer = _editIcon.item.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation ();
	}

	private void onTransparencyChanged(float transparency) {
        // The row's transparency is copied to both children.
        _editIcon.item.transparency = _infoColorText.item.transparency = transparency;
    }

    /// <summary>
    /// Places the edit icon and the info text for the current visual style, then applies
    /// transparency for the disabled and hidden states.
    /// </summary>
    private void update_presentation()
    {
        switch (item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                _editIcon.item.size = (Vector3)msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                // The icon sits at the right edge and is centred vertically, at z -0.01 so it is
                // in front of the text at -0.001. For a 4x1 row and a 0.5x0.5 icon: x = 3.5, y =
                // -(1 - 0.5) / 2 = -0.25.
                _editIcon.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _editIcon.item.size.x, -(_baseItem.item.size.y - _editIcon.item.size.y) / 2, -0.01f);
                _editIcon.item.mesh.scale = msUtility.CalculateScale(_editIcon.item.size, 0.6f);
                _editIcon.item.mesh.Update();
                _editIcon.Update();
                Vector3 vSize = _baseItem.item.size;
                _baseItem.overflowScale = Vector3.one * 0.5f;
                // A non-negative custom offset moves the row label and leaves the info text offset
                // unchanged.
                if(_textXOffest >= 0)
                {
                    _baseItem.text.offset = new Vector3(_textXOffest, 0, 0);
                    _baseItem.text.Update();
                }
                else
                {
                    if(_editIcon.item.isActive)
                    {
                        // The text is pulled left by a third of the row height plus the icon
                        // width. With a row height of 0.9 and an icon width of 0.5, x = -0.3 - 0.5
                        // = -0.8.
                        _infoColorText.text.offset = new Vector3(-msUtility.CalculateHeightRow(0) / 3 - _editIcon.item.size.x, 0, 0);
                    }
                    else
                    {
                        _infoColorText.text.offset = new Vector3(-msUtility.CalculateHeightRow(0) / 3, 0, 0);
                    }
                }
                _baseItem.text.Update();
                if (!_customSize)
                {
                    // Unless SetText fixed the size, the font is 0.3 of the standard row height.
                    _infoColorText.text.fontSize = msUtility.CalculateHeightRow(0) * .3f;
                }                
                // The info text takes the right half of the row. For a row width of 4 it is 2 wide
                // and placed at x = 4 - 2 = 2.
                _infoColorText.item.size = new Vector3(_baseItem.item.size.x / 2, _baseItem.item.size.y);
                _infoColorText.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _infoColorText.item.size.x, -(_baseItem.item.size.y - _infoColorText.item.size.y) / 2, -0.001f);
                _infoColorText.text.overflow = false;
                _infoColorText.text.anchor = TextAnchor.MiddleRight;
                _infoColorText.text.Update();
                // The label's offset and the info text width are passed with the row width so the
                // label is scaled to avoid overlapping the value.
                List<float> widths = new List<float>();
                widths.Add(_baseItem.text.offset.x);
                widths.Add(_infoColorText.item.size.x);
                _baseItem.overflowScale = msUtility.TextOverFlowScale(widths, _baseItem.item.size.x);
                _baseItem.text.Update();
                break;

            // In icon style the row drops its background, and the text covers the whole row
            // anchored at the upper left with overflow allowed.
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                _editIcon.item.size = (Vector3)msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                _editIcon.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _editIcon.item.size.x, -(_baseItem.item.size.y - _editIcon.item.size.y) / 2, -0.01f);
                _editIcon.item.mesh.scale = msUtility.CalculateScale(_editIcon.item.size, 0.6f);
                _editIcon.item.mesh.Update();
                _editIcon.Update();
                vSize = _baseItem.item.size;
                _baseItem.withoutBackground = true;
                if (!_customSize)
                {
                    // The font is the smaller of 20% of the row width and 30% of the row height.
                    // For width 2 and row height 1: 0.4 versus 0.3, so 0.3 is used.
                    float fontSize = _baseItem.item.size.x * 0.2f;
                    if (msUtility.CalculateHeightRow(0) * 0.3f < fontSize)
                        fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
                    _infoColorText.text.fontSize = fontSize;
                }
                _infoColorText.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
                // Because the text is as wide as the row, x works out to 0.
                _infoColorText.item.transform.localPosition = new Vector3((_baseItem.item.size.x - _infoColorText.item.size.x)/2, -(_baseItem.item.size.y - _infoColorText.item.size.y) / 2, -0.001f);
                if (_editIcon.item.isActive)
                {
                    // Shifts the text left by the icon width so it does not run under the active
                    // edit icon.
                    _infoColorText.text.offset = new Vector3(-_editIcon.item.size.x, 0);
                }
                else
                {
                    _infoColorText.text.offset = new Vector3(0, 0);
                }
                _infoColorText.text.anchor = TextAnchor.UpperLeft;
                _infoColorText.text.overflow = true;

                _infoColorText.text.Update();
                break;

            // Same as icon style except that the font is always 0.3 of the row height and overflow
            // is off.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                _editIcon.item.size = (Vector3)msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                _editIcon.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _editIcon.item.size.x, -(_baseItem.item.size.y - _editIcon.item.size.y) / 2, -0.01f);
                _editIcon.item.mesh.scale = msUtility.CalculateScale(_editIcon.item.size, 0.6f);
                _editIcon.item.mesh.Update();
                _editIcon.Update();
                vSize = _baseItem.item.size;
                _baseItem.withoutBackground = true;
                if (!_customSize)
                {
                    _infoColorText.text.fontSize = msUtility.CalculateHeightRow(0) * .3f;
                }
                _infoColorText.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
                _infoColorText.item.transform.localPosition = new Vector3((_baseItem.item.size.x - _infoColorText.item.size.x) / 2, -(_baseItem.item.size.y - _infoColorText.item.size.y) / 2, -0.001f);
                if (_editIcon.item.isActive)
                {
                    _infoColorText.text.offset = new Vector3(-_editIcon.item.size.x, 0);
                }
                else
                {
                    _infoColorText.text.offset = new Vector3(0, 0);
                }
                _infoColorText.text.anchor = TextAnchor.UpperLeft;
                _infoColorText.text.overflow = false;

                _infoColorText.text.Update();
                break;
            default:
                break;
        }

        // Disabled gives 0.5 transparency and enabled gives 0.
        if (_isDisable)
        {
            _infoColorText.item.transparency = .5f;
        }
        else
        {
            _infoColorText.item.transparency = 0;
        }
        // Hiding overrides the disabled value with full transparency. The text stays active, while
        // the base row is hidden through its own IsHide.
        if (_isHide)
        {
            _infoColorText.item.transparency = 1f;
        }
    }

    /// <summary>
    /// Changes only the value text color and redraws that text, with no relayout.
    /// </summary>
    public void SetColor(Color newColor)
    {
        _infoColorText.text.color = newColor;
        _infoColorText.text.Update();
    }
    /// <summary>
    /// A fontText of -1 (the default) keeps automatic sizing. Any other value sets that size on
    /// both the value text and the row label, and locks both sizes from then on.
    /// </summary>
    public void SetText(string newText, float fontText = -1f)
    {
        if (fontText != -1)
        {
            _baseItem.customFont = true;
            _customSize = true;
            _infoColorText.text.fontSize = fontText;
            _baseItem.text.fontSize = fontText;
            _infoColorText.text.Update();
            _baseItem.text.Update();
        }
        // The text is replaced before update_presentation runs, so the layout uses the new
        // content.
        _infoColorText.text.text = newText;
        _infoColorText.text.Update();
        update_presentation();
    }
}
