/*
 * Drives an editable text field laid over a row. A base row controller owns the item, and onAwake
 * creates two children under it: an input-text field and a button used as an icon. Their layer,
 * transparency and layout follow the row through its callbacks. In map-style rows, a click on the
 * icon widens the row threefold, moves it to the overlay layer and passes the click to the field.
 * Keyboard Done shrinks it back and reports a changed value through onValueChange.
 * update_presentation lays the children out for the row's visual style. onAwake must run before
 * any other member, since the children are created there.
 */
using System.Collections.Generic;
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
///	Class:		syvelinGui3dEveInputTextProController
///////////////////////////////////////////////////////////////////////////////
public class syvelinGui3dEveInputTextProController : syvelinIGui3dEveInputTextProController
{
    /// <summary>
    /// Owns the row item, label and bars; the input text and icon are parented under its item
    /// transform in onAwake.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private IconModel _inputIcon;
    
    private syvelinIGui3dTextProController _inputText = null;
    private syvelinIGui3dButtonProController _icon = null;
    /// <summary>
    /// Last committed value, returned by GetValue instead of the live text. It changes through
    /// SetValue, and on keyboard Done only when onValueChange has a listener and the text differs.
    /// </summary>
    private string _actualValue = string.Empty;

    /// <summary>
    /// True while the widened field sits on the overlay layer; the summary branch of
    /// update_presentation uses it to collapse back to icon style, and the overlay close callback
    /// clears it.
    /// </summary>
    private bool _editMode = false;
    private OverlayLayerEvent _onCloseEditMode;

    /// <summary>
    /// Set once in onAwake to -0.001, the depth reported by zHeight.
    /// </summary>
    private float _zHeight = 0;
    private bool _isHide = false;
    private bool _isDisable = false;
    private bool _isTimerMode = false;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;  
    private syvelinIGui3dEveInputTextProEvent _onValueChange = null;

    #region syvelinIGui3dEveInputTextProController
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

    public void Update()
    {
        update_presentation();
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



    public bool IsHide
    {
        get
        {
            return _isHide;
        }
        set
        {
            // Only a real change is forwarded to the base row and triggers a re-layout; assigning
            // the current value does nothing.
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
        get
        {
            return _isDisable;
        }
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
    /// Needs onAwake first, as it touches both children. In timer mode the field cannot be edited,
    /// and an icon click goes to onClickComponentCallback instead of opening the editor.
    /// </summary>
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set
        {
            _isTimerMode = value;
            _icon.item.isInteractive = !value;
            _inputText.editable = !value;
        }
    }



    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get
        {
            return _onClickComponentCallback;
        }
        set
        {
            _onClickComponentCallback = value;
        }
    }

    public syvelinIGui3dEveInputTextProEvent onValueChange
    {
        get { return _onValueChange; }
        set { _onValueChange = value; }
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        // Only its z is used: it becomes _zHeight at the end of onAwake.
        Vector3 vPosition = new Vector3(0, 0, -0.001f);

        _inputText = syvelin.Unity.Gui.System.CreateText();
        _inputText.item.transform.parent = _baseItem.item.transform;
        _inputText.editable = true;
        _inputText.text.text = string.Empty;
        _inputText.text.anchor = TextAnchor.MiddleLeft;
        // On Done, a widened map-style field is collapsed back to icon style before the value is
        // checked; other keyboard actions are ignored.
        _inputText.onKeyboardCallback += ((sender, eAction, textController) =>
        {
            if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done)
            {
                if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle && _baseItem.isMapStyle)
                {
                    _icon.item.isActive = true;
                    _inputText.item.isActive = false;
                    _baseItem.item.layer = syvelin.Unity.Gui.System.mainLayerID;
                    syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);


                    // The fixed point is position plus half the scaled width and minus half the
                    // scaled height. With width 90 and scale 1 it sits at x+45; once the width
                    // becomes 30 the new x is x+45-15 = x+30, so the row shrinks toward that
                    // point. Height is unchanged, so y returns to its old value, and z gains 0.1,
                    // undoing the shift made when the field opened.
                    Vector3 vCornerLeftOld = _baseItem.item.transform.position;
                    //right center point
                    vCornerLeftOld = new Vector3(vCornerLeftOld.x + ((((_baseItem.item.size.x) / 2) * _baseItem.item.transform.lossyScale.x)), vCornerLeftOld.y - ((((_baseItem.item.size.y) / 2) * _baseItem.item.transform.lossyScale.y)));
                    //change size
                    _baseItem.item.size = new Vector3(_baseItem.item.size.x / 3, _baseItem.item.size.y);
                    //calcola new position
                    _baseItem.item.transform.position = new Vector3(vCornerLeftOld.x - ((((_baseItem.item.size.x) / 2) * _baseItem.item.transform.lossyScale.x)), vCornerLeftOld.y + ((((_baseItem.item.size.y) / 2) * _baseItem.item.transform.lossyScale.y)), _baseItem.item.transform.position.z + 0.1f);


                    _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;

                    update_presentation();


                }

                // With no listener nothing is stored, so typed text stays out of GetValue until
                // SetValue or a later Done with a listener attached.
                if (_onValueChange != null && _actualValue != _inputText.text.text)
                {
                    _actualValue = _inputText.text.text;
                    _onValueChange(this);
                }
            }
        });

        _icon = syvelin.Unity.Gui.System.CreateButton();
        _icon.item.transform.parent = _baseItem.item.transform;
        _icon.onGfxStateCallback += ((a, b) =>
        {
        });
        // The icon starts invisible, with no texture and no label, until SetIcon gives it an
        // image.
        _icon.item.mesh.color = Color.clear;
        _icon.item.mesh.texture = null;
        _icon.text.text = string.Empty;
        _icon.text.Update();

        // In timer mode a click only forwards to onClickComponentCallback; otherwise, for a
        // map-style row in icon style, it opens the editor by reversing the Done collapse.
        _icon.item.selectionCallbacks.onClickedCallback += (oData) =>
        {
            if (_isTimerMode)
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
            else
                if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle && _baseItem.isMapStyle)
                {
                    _icon.item.isActive = false;
                    _inputText.item.isActive = true;

                    // Mirror of the Done path: width 30 at scale 1 gives the fixed point x+15, and
                    // the tripled width 90 puts the new x at x+15-45 = x-30; z drops by 0.1, which
                    // Done adds back.
                    Vector3 vCornerLeftOld = _baseItem.item.transform.position;
                    //right center point
                    vCornerLeftOld = new Vector3(vCornerLeftOld.x + ((((_baseItem.item.size.x) / 2) * _baseItem.item.transform.lossyScale.x)), vCornerLeftOld.y - ((((_baseItem.item.size.y) / 2) * _baseItem.item.transform.lossyScale.y)));
                    //change size
                    _baseItem.item.size = new Vector3(_baseItem.item.size.x * 3, _baseItem.item.size.y);
                    //calcola new position
                    _baseItem.item.transform.position = new Vector3(vCornerLeftOld.x - ((((_baseItem.item.size.x) / 2) * _baseItem.item.transform.lossyScale.x)), vCornerLeftOld.y + ((((_baseItem.item.size.y) / 2) * _baseItem.item.transform.lossyScale.y)), _baseItem.item.transform.position.z - 0.1f);

                    // Layout runs in summary style before _editMode is set; with _editMode already
                    // true, the summary branch of update_presentation would collapse the field
                    // straight back to icon style.
                    _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
                    update_presentation();

                    syvelin.Unity.Gui.System.ShowOverlayCamera(true, true, _onCloseEditMode);
                    _baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
                    _editMode = true; 

                    _inputText.editable = true;
                    // Calls the text field's own click handler with the same click data, so it
                    // runs its click handling as though it had been tapped directly.
                    _inputText.item.selectionCallbacks.onClickedCallback(oData);
                    _inputText.Update();


                }
        };

        // Handed to ShowOverlayCamera when editing opens; it hides the keyboard and leaves edit
        // mode.
        _onCloseEditMode += (() =>
        {
            syvelin.Unity.Gui.System.HideKeyboard();
            _editMode = false;
        });
        _zHeight = vPosition.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }


    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }


    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Whenever the base item reports a layer change, both children are put on the same layer,
        // so moving the row between main and overlay layers carries them along.
        _inputText.item.layer = _icon.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {

        update_presentation();

    }

    private void onTransparencyChanged(float transparency)
    {
        // update_presentation later resets the field's transparency to 0 or 0.5, so this value
        // lasts for the field only until the next layout.
        _inputText.item.transparency = _icon.item.transparency = transparency;
    }

    #endregion


    #region private
    /// <summary>
    /// Chooses the child layout from item.eVisualStyle, which is the base item's style, then
    /// applies hide and disable state and refreshes the base row. A style outside the three handled
    /// skips the child layout but still gets those later steps.
    /// </summary>
    private void update_presentation()
    {
        switch (item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:

                // Row style puts the field in the right half: a 200 by 40 row gives a 100 by 40
                // field at local x 100, y 0, slightly in front of the row at z -0.002.
                _inputText.item.size = new Vector3(_baseItem.item.size.x / 2, _baseItem.item.size.y);
                _inputText.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _inputText.item.size.x, -(_baseItem.item.size.y - _inputText.item.size.y) / 2, -0.002f);
                _inputText.text.fontSize = msUtility.CalculateFontSize(_inputText.item.size, msUtility.EFontSize.large, 1f);
                _inputText.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.4f, 0, 0);
                _inputText.text.Update();


                // The icon copies the field's size and sits 0.002 further forward, but stays
                // hidden in row style.
                _icon.item.size = _inputText.item.size;

                _icon.item.transform.localPosition = new Vector3(_inputText.item.transform.localPosition.x, _inputText.item.transform.localPosition.y, _inputText.item.transform.localPosition.z - 0.002f);
                _icon.item.isActive = false;

                // The label's overflowScale is computed from its offset and the field width
                // measured against the row width.
                List<float> values = new List<float>();
                values.Add(_baseItem.text.offset.x);
                values.Add(_inputText.item.size.x);
                _baseItem.overflowScale = msUtility.TextOverFlowScale(values, _baseItem.item.size.x);

                _baseItem.text.Update();

                break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                // Icon and summary styles stretch the field over the whole row, so local x and y
                // both work out to 0; icon style also makes it read-only until the icon click
                // reopens it.
                _inputText.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
                _inputText.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _inputText.item.size.x, -(_baseItem.item.size.y - _inputText.item.size.y) / 2, -0.002f);
                _inputText.text.fontSize = msUtility.CalculateFontSize(_inputText.item.size, msUtility.EFontSize.large, 1f);
                _inputText.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.4f, 0, 0);
                _inputText.text.Update();
                _inputText.editable = false;

                _icon.item.size = _inputText.item.size;

                _icon.item.transform.localPosition = new Vector3(_inputText.item.transform.localPosition.x, _inputText.item.transform.localPosition.y, _inputText.item.transform.localPosition.z - 0.002f);
                break;
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                _inputText.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
                _inputText.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _inputText.item.size.x, -(_baseItem.item.size.y - _inputText.item.size.y) / 2, -0.002f);
                _inputText.text.fontSize = msUtility.CalculateFontSize(_inputText.item.size, msUtility.EFontSize.large, 1f);
                _inputText.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.4f, 0, 0);
                _inputText.text.Update();
                // Any summary layout while still in edit mode ends editing. The style drops to
                // icon, recursing once to lay that out, the row returns to the main layer, the
                // overlay camera is turned off and the keyboard is hidden. The width tripled on
                // opening is not reduced here.
                if (_editMode)
                {
                    item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                    update_presentation();

                    _editMode = false;
                    item.layer = syvelin.Unity.Gui.System.mainLayerID;
                    syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);
                    syvelin.Unity.Gui.System.HideKeyboardWithoutDone();
                    _icon.item.isActive = true;
                    _inputText.item.isActive = false;
                }
                _icon.item.size = _inputText.item.size;
                _icon.item.transform.localPosition = new Vector3(_inputText.item.transform.localPosition.x, _inputText.item.transform.localPosition.y, _inputText.item.transform.localPosition.z - 0.002f);
                break;
        }
        if (_isHide)
        {
            _inputText.item.mesh.isTrasparent = true;
        }
        else
        {
            _inputText.item.mesh.isTrasparent = false;
        }

        // Disabled fields render at 0.5 transparency and ignore input; enabled ones are reset to 0
        // and made interactive on every layout.
        if (_isDisable)
        {
            _inputText.item.transparency = 0.5f;
            _inputText.item.isInteractive = false;
        }
        else
        {
            _inputText.item.transparency = 0.0f;
            _inputText.item.isInteractive = true;
        }
        _inputText.Update();

        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update();



    }
    #endregion private

    #region public
    public string GetValue()
    {
        return _actualValue;
    }

    /// <summary>
    /// Stores the value as committed, so a later Done with the same text does not raise
    /// onValueChange. Needs onAwake first.
    /// </summary>
    public void SetValue(string value)
    {
        _actualValue = value;
        _inputText.text.text = value;
        _inputText.text.Update();
    }



    /// <summary>
    /// A null icon is stored but leaves the current icon mesh and visibility alone. A non-null one
    /// is drawn with its normal texture settings, and the icon replaces the text field on screen
    /// without changing the visual style.
    /// </summary>
    public void SetIcon(IconModel icon)
    {
        _inputIcon = icon;
        if (icon != null)
        {


            _icon.item.mesh.texture = _inputIcon.Icon;
            _icon.item.mesh.textureSize = _inputIcon.IconTextureSize;
            _icon.item.mesh.textureOffset = _inputIcon.IconTextureOffset;
            _icon.item.mesh.color = _inputIcon.IconTextureColor;
            _icon.item.mesh.Update();
            _icon.item.isActive = true;
            _inputText.item.isActive = false;
        }
    }

    #endregion public

}
