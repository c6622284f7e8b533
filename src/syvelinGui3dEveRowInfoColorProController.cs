/*
 * Adds a colored icon button to the right side of an EVE row, building on a
 * syvelinGui3dEveRowProController that owns the row's item and label. onAwake must run first: it
 * wakes the base row, subscribes to its screen, layer, size and transparency callbacks, and
 * creates the icon parented under the row. Those callbacks, the IsHide and IsDisable setters and
 * Update all lead into update_presentation. That method lays out the icon for the current visual
 * style, applies hide and disable state, and then refreshes the base row. SetIcon and SetValue
 * switch the icon between a normal and a selected look.
 */
#region namespaces
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mono.Data.Sqlite;
#endregion

public class syvelinGui3dEveRowInfoColorProController : syvelinIGui3dEveRowInfoColorProController , syvelinIGui3dBaseController
{
    #region variables
    /// <summary>
    /// The wrapped row; item, text and the feedback-bar and arrow flags all read and write through
    /// it.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    /// <summary>
    /// Created in onAwake, so any member that touches it must not run before onAwake.
    /// </summary>
    private syvelinIGui3dButtonProController _infoColor;
    private float _zHeight;
    private syvelinGui3dEveRowInfoColorProEvent _onValueChangeCallback;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    private bool _isHide;
    private bool _isDisable;
    private bool _isTimerMode;
    /// <summary>
    /// Holds the normal and selected looks that SetValue switches between; SetIcon replaces it, and
    /// if it becomes null SetValue does nothing.
    /// </summary>
    private IconModel _iconInfoColor = new IconModel();
    #endregion

    #region get/set
    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
    public float zHeight { get { return _zHeight; } }
    public bool isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
    public bool isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }
    public syvelinGui3dEveRowInfoColorProEvent onValueChangeCallback { get { return _onValueChangeCallback; } set { _onValueChangeCallback = value; } }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get { return _onClickComponentCallback; } set { _onClickComponentCallback = value; } }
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
            // Relayout and propagation happen only on a real change, so setting the same value
            // twice costs nothing.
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
    /// Only stores the flag; nothing else in this controller reads it.
    /// </summary>
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set
        {
            _isTimerMode = value;
        }
    }

    /// <summary>
    /// The base row must be awake before its item exists, so onAwake has to come before the
    /// callback subscriptions and before the icon is parented to that item.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour) {
		_baseItem.onAwake (behaviour);
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;

		Vector3 relativeOffset = new Vector3 (0, 0, -0.001f);
        _infoColor = syvelin.Unity.Gui.System.CreateButton();
        _infoColor.item.name = "_infoColor";
        _infoColor.item.transform.parent = _baseItem.item.transform;
        _infoColor.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        _infoColor.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b)
        {
        };
        // The skin lookup returns a Vector4 whose x and y are used as the texture size and whose z
        // and w are used as the texture offset.
        Vector4 texturePosition = syvelin.Unity.Gui.System.skin.eveIcons.Get("square");
        _infoColor.item.mesh.textureSize = new Vector2(texturePosition.x, texturePosition.y);
        _infoColor.item.mesh.textureOffset = new Vector2(texturePosition.z, texturePosition.w);
        _infoColor.item.mesh.color = Color.white;
        _infoColor.text.text = string.Empty;
        _infoColor.text.Update();
        _infoColor.Update();
        // A click is forwarded only when a listener is set, so an unset onClickComponentCallback
        // is simply ignored.
        _infoColor.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
        {
            if (_onClickComponentCallback != null)
                _onClickComponentCallback();
        };
        // Records the icon's depth offset of -0.001 in front of the row.
        _zHeight = relativeOffset.z;
    }
    public void onDestroy() {
		_baseItem.onDestroy ();
	}

    private void onScreenChanged(float w, float h) {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer) {
		// Keeps the icon on the same render layer as the row it belongs to.
		_infoColor.item.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation ();
	}

	private void onTransparencyChanged(float transparency) {
        _infoColor.item.transparency = transparency;
    }

	/// <summary>
	/// Lays out the icon according to the row's visual style, applies hide and disable state, and
	/// refreshes the base row last so the label sees the new overflow scale.
	/// </summary>
	private void update_presentation() {
        switch (item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                Vector3 vSize = _baseItem.item.size;
                Vector3 vPos = _infoColor.item.transform.localPosition;

                _infoColor.item.size = (Vector3)msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                // The icon is placed flush with the row's right edge. For a 4x1 row and a 0.5x0.5
                // icon: x = 4 - 0.5 = 3.5, y = -0.5 + 0.25 = -0.25, z = -0.001.
                _infoColor.item.transform.localPosition = new Vector3(vSize.x - _infoColor.item.size.x, -vSize.y / 2 + _infoColor.item.size.y / 2, -0.001f);
                _infoColor.item.mesh.scale = msUtility.CalculateScale(_infoColor.item.size, 0.75f);
                _infoColor.item.mesh.Update();
                _infoColor.Update();
                // The label's offset and the icon width are passed with the row width so the label
                // is scaled down and does not run under the icon.
                List<float> widths = new List<float>();
                widths.Add(_baseItem.text.offset.x);
                widths.Add(_infoColor.item.size.x);
                _baseItem.overflowScale = msUtility.TextOverFlowScale(widths, _baseItem.item.size.x);
                _baseItem.text.Update();
                break;
            // In icon style the row drops its background and the icon fills the whole row.
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                _baseItem.withoutBackground = true;
                vSize = _baseItem.item.size;
                vPos = _infoColor.item.transform.localPosition;

                _infoColor.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
                _infoColor.item.transform.localPosition = new Vector3(0, -vSize.y / 2 + _infoColor.item.size.y / 2, -0.001f);
                _infoColor.Update();
                break;
            // Summary style and any other style leave the icon's size and position as they are.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                break;
            default:
                break;
        }
        // Hiding deactivates the icon, while disabling keeps it visible at 0.5 transparency (0
        // when enabled).
        _infoColor.item.isActive = !_isHide;
        if (_isDisable)
        {
            _infoColor.item.transparency = .5f;
        }
        else
        {
            _infoColor.item.transparency = 0;
        }

        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update();
    }
    
    /// <summary>
    /// Only tints the icon mesh and runs no layout or Update.
    /// </summary>
    public void SetColor(Color newColor)
    {
        _infoColor.item.mesh.color = newColor;
    }
    /// <summary>
    /// A null icon is stored but leaves the current texture in place, and it makes later SetValue
    /// calls do nothing.
    /// </summary>
    public void SetIcon(IconModel icon)
    {
        _iconInfoColor = icon;
        if(icon != null)
        {
            _infoColor.item.mesh.texture = _iconInfoColor.Icon;
            _infoColor.item.mesh.textureSize = _iconInfoColor.IconTextureSize;
            _infoColor.item.mesh.textureOffset = _iconInfoColor.IconTextureOffset;
            _infoColor.item.mesh.color = _iconInfoColor.IconTextureColor;
            _infoColor.Update();
        }
    }
    /// <summary>
    /// Value 0 shows the normal look and value 1 shows the selected look; any other value leaves
    /// the icon unchanged.
    /// </summary>
    public void SetValue(int value)
    {
        if (_iconInfoColor != null)
        {
            switch (value)
            {
                case 0:
                    _infoColor.item.mesh.texture = _iconInfoColor.Icon;
                    _infoColor.item.mesh.textureSize = _iconInfoColor.IconTextureSize;
                    _infoColor.item.mesh.textureOffset = _iconInfoColor.IconTextureOffset;
                    _infoColor.item.mesh.color = _iconInfoColor.IconTextureColor;
                    _infoColor.Update();
                    break;
                case 1:
                    _infoColor.item.mesh.texture = _iconInfoColor.IconSelected;
                    _infoColor.item.mesh.textureSize = _iconInfoColor.IconSelectedTextureSize;
                    _infoColor.item.mesh.textureOffset = _iconInfoColor.IconSelectedTextureOffset;
                    _infoColor.item.mesh.color = _iconInfoColor.IconSelectedTextureColor;
                    _infoColor.Update();
                    break;
            }
        }
    }    
}
