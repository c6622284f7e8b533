/*
 * Shows a one-row summary of a scheduled event. A value button sits on the left, the time in a
 * line border, one initial per weekday with selected days in the text colour, and on the right a
 * toggle that enables or disables the event. Clicking the background raises onEditTimeCallback and
 * clicking the value button raises onEditValueCallback. Switching the toggle sets disable, which
 * greys the time, disables the value button and raises onStateCallback. Setters redraw only the
 * part that changed, while Update redraws everything and recomputes the layout from the base
 * item's size.
 */
using UnityEngine;
using System.Globalization;

using syvelin;
using syvelin.Unity.Gui;
using syvelin.Unity;

//--------------------------------------------------------------------------------------------------
public class syvelinGui3dEventSummaryProController : syvelinIGui3dEventSummaryProController, syvelinIGui3dBaseController
{
    //**********************************************************************************************
    // Public Methods

    // syvelinIGui3dProController
    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }
    public float zHeight
    {
        get { return 0; }
    }

    // syvelinIGui3dEventSummaryProController
    public syvelinIGui3dButtonProController valueController 
    {
        get { return _itemValue; }
    }

    /// <summary>
    /// Bit i marks day i of _daysNames, Monday first, which is the same bit order that
    /// SetNowDateTime in the event editor produces.
    /// </summary>
    public int maskDays
    {
        get { return _maskDays;  }
        set 
        {
            if ( _maskDays != value )
            {
                _maskDays = value;
                update_gfx_days();
            }
        }
    }

    public byte hours
    {
        get { return _hours; }
        set
        {
            // Change-checked and clamped like the editor: 30 becomes 23, and only a real change
            // redraws the time.
            if ( _hours != value )
            {
                _hours = value;
                
                if ( _hours > 23 )
                    _hours = 23;

                update_gfx_time();
            }
        }
    }

    public byte minutes
    {
        get { return _minutes; }
        set
        {
            if ( _minutes != value )
            {
                _minutes = value;

                if ( _minutes > 59 )
                    _minutes = 59;

                update_gfx_time();  
            }
        }
    }

    public bool disable
    {
        get { return _disable; }
        set
        {
            // Only a real change redraws and fires onStateCallback, so assigning the current value
            // is silent.
            if ( _disable != value )
            {
                _disable = value;
                
                update_gfx_state();

                if ( _onStateCallback != null )
                    _onStateCallback( this );
            }
        }
    }

    //**********************************************************************************************
    // syvelinIGui3dBaseController
    public void Update()
    {
        // Full redraw of time, days and state, followed by layout.
        update_gfx_time();
        update_gfx_days();
        update_gfx_state();
        update_presentation();
    }

    //**********************************************************************************************
    // Attributes
    public syvelinGui3dEventSummaryProControllerEvent onEditTimeCallback
    {
        get { return _onEditTimeCallback; }
        set { _onEditTimeCallback = value; }
    }
    public syvelinGui3dEventSummaryProControllerEvent onEditValueCallback 
    {
        get { return _onEditValueCallback; }
        set { _onEditValueCallback = value; }
    }
    public syvelinGui3dEventSummaryProControllerEvent onStateCallback 
    {
        get { return _onStateCallback; }
        set { _onStateCallback = value; }
    }

    //**********************************************************************************************
    // Gui Events
    public void onAwake( MonoBehaviour behaviour )
    {
        _behaviour = behaviour; 
        GameObject root = _behaviour.gameObject;

        //---------------
        // base
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init( root, root.GetComponent<BoxCollider>(), this, 0 );
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        // A click on the background itself is reported as a request to edit the time.
        _baseItem.selectionCallbacks.onClickedCallback += onEditTime;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        Vector3 vLocalPos = new Vector3( 0.0f, 0.0f, -0.001f );

        // label
        _textItem = new syvelinGui3dMeshText( 0 );
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = root.transform;
        _textItem.gameObject.transform.localPosition = vLocalPos;

        _itemValue = syvelin.Unity.Gui.System.CreateButton();
        _itemValue.item.gameObject.name = "_itemValue";
        _itemValue.item.gameObject.transform.parent = root.transform;
        _itemValue.item.gameObject.transform.localPosition = vLocalPos;
        _itemValue.onClickedCallback += onEditValue;
        _itemValue.label = string.Empty;
        _itemValue.toggle = true;
        _itemValue.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;

        _lineBorder = syvelin.Unity.Gui.System.CreateLineBorder();
        _lineBorder.item.gameObject.name = "_lineBorder";
        _lineBorder.item.gameObject.transform.parent = root.transform;
        _lineBorder.item.gameObject.transform.localPosition = vLocalPos;
        _lineBorder.text.fontSize *= 1.5f;
        _lineBorder.text.lineSpacing = 0.8f;
        _lineBorder.text.text = string.Empty;
        _lineBorder.text.Update();

        DateTimeFormatInfo info = CultureInfo.CurrentCulture.DateTimeFormat;
        string[] dayNames = info.DayNames;
        // DayNames starts at Sunday, so entries 1 to 6 are appended first and entry 0 last, giving
        // Monday-first initials such as "MTWTFSS" in English. The culture is read once here.
        for ( int dayIndex = 1; dayIndex < dayNames.Length; ++dayIndex )
            _daysNames += dayNames[ dayIndex ].Substring( 0, 1 );
        _daysNames += dayNames[ 0 ].Substring( 0, 1 );

        _textDays = new syvelinGui3dMeshText( 0 );
        _textDays.Init();
        _textDays.gameObject.name = "_textDays";
        _textDays.richText = true;
        _textDays.text = _daysNames;
        _textDays.anchor = TextAnchor.MiddleLeft;
        _textDays.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _textDays.lineSpacing = 0.8f;
        _textDays.gameObject.transform.parent = root.transform;
        _textDays.gameObject.transform.localPosition = vLocalPos;

        _itemDisable = syvelin.Unity.Gui.System.CreateButton();
        _itemDisable.item.gameObject.name = "_itemDisable";
        _itemDisable.item.gameObject.transform.parent = root.transform;
        _itemDisable.item.gameObject.transform.localPosition = vLocalPos;
        _itemDisable.label = string.Empty;
        _itemDisable.toggle = true;
        _itemDisable.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        // The toggle's selection drives disable through onDisableSelection.
        _itemDisable.onSelectCallback += onDisableSelection;

        // Selected days are drawn in the normal text colour, while _textDays defaults to
        // textDisabledColor, so unselected days look greyed.
        _editRichTextColor = "#" + syvelinMathUtility.ColorToHex( syvelin.Unity.Gui.System.skin.textColor );

        // The first draw shows "00 : 00" and, with a mask of 0, every day unselected.
        update_gfx_time();
        update_gfx_days();
        update_gfx_state();
    }
    
    public void onDestroy()
    {
        _textDays.Term();
        _textItem.Term();
        _baseItem.Term();
    }

    //----------------------------------------------------------------------------------------------
    private void onScreenChanged( float w, float h )
    {
        update_presentation();
    }
    private void onLayerChanged( GameObject oObj, int previousLayer )
    {
        int layer = oObj.layer;
        _textItem.gameObject.layer = layer;
        _textDays.gameObject.layer = layer;
        _lineBorder.item.layer = layer;
        _itemDisable.item.layer = layer;
        _itemValue.item.layer = layer;
    }
    private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
    {
        update_presentation();
    }
    private void onTransparencyChanged( float transparency )
    {
        _textItem.transparency = transparency;
        _textDays.transparency = transparency;
        _lineBorder.item.transparency = transparency;
        _itemDisable.item.transparency = transparency;
        _itemValue.item.transparency = transparency;
    }
    private void onEditTime( syvelinSelectionManager.SelectionData oData )
    {
        if ( _onEditTimeCallback != null )
            _onEditTimeCallback( this );
    }
    private void onEditValue( syvelinIGui3dButtonProController sender )
    {
        if ( _onEditValueCallback != null ) 
            _onEditValueCallback( this );
    }
    private void onDisableSelection( syvelinIGui3dButtonProController sender )
    {
        // A selected toggle means the event is enabled, so disable is the inverse.
        disable = !sender.selected;
    }
    
    //**********************************************************************************************
    // privates
    void update_gfx_state()
    {
        if ( _disable )
            _lineBorder.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
        else
            _lineBorder.text.color = syvelin.Unity.Gui.System.skin.textColor;
        _lineBorder.text.Update();

        // Keeps the value button and the toggle consistent with the flag when disable is set from
        // code.
        _itemValue.disable = _disable;
        _itemDisable.selected = !_disable;
    }

    void update_gfx_time()
    {
        _lineBorder.text.text = _hours.ToString( "D2" ) + " : " + _minutes.ToString( "D2" );
        _lineBorder.text.Update();
    }

    void update_gfx_days()
    {
        _textDays.text = string.Empty;
        // Each of the 7 bits picks a letter; set bits wrap it in a colour tag, and every letter is
        // followed by a space. Mask 5 (bits 0 and 2) colours the Monday and Wednesday initials.
        for ( int dayIndex = 0; dayIndex < 7; ++dayIndex )
        {
            int day = 1 << dayIndex;
            if ( ( _maskDays & day ) == day )
                _textDays.text += "<color=" + _editRichTextColor +">" + _daysNames[ dayIndex ] + "</color> ";
            else
                _textDays.text += _daysNames[ dayIndex ] + " ";
        }
        _textDays.Update();
    }

    void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        Vector3 vScale = Vector3.one;

        Vector3 vSize = _baseItem.size;
        Vector3 vLocalPos = _textItem.transform.localPosition;
        
        float fSizeLeft = 0.2f;
        float fSizeRight = 0.3f;
        // fAspect is the width-to-height ratio of the left slot. For example, width 2 and height
        // 0.5 give a 0.4-wide slot and an aspect of 0.8, so y is scaled to 0.8 and the ×0.7 below
        // yields (0.7, 0.56, 0.7). An aspect of 2 would halve x instead.
        float fAspect = ( vSize.x * fSizeLeft ) / vSize.y;
        
        if ( fAspect >= 1 )
            vScale.x /= fAspect;
        else
            vScale.y *= fAspect;

        _itemValue.item.mesh.scale = vScale * 0.7f;
        _itemValue.item.size = new Vector3( vSize.x * fSizeLeft, vSize.y );
        
        vLocalPos = _itemValue.item.transform.localPosition;
        vLocalPos.x = 0;
        vLocalPos.y = 0;
        _itemValue.item.transform.localPosition = vLocalPos;

        // The line border takes 30% of the width and 70% of the height. It sits right after the
        // value button and is shifted down 15% of the height, leaving equal margins above and
        // below.
        _lineBorder.item.size = new Vector3( vSize.x * fSizeRight, vSize.y * 0.7f );
        vLocalPos = _lineBorder.item.transform.localPosition;
        vLocalPos.x = _itemValue.item.size.x;
        vLocalPos.y = vSize.y * -0.15f;
        _lineBorder.item.transform.localPosition = vLocalPos;

        float fSpacerLeft = 0.525f;
        _textDays.containerSize = vSize;
        // Day letters start at 52.5% of the width, past the 20% value slot and the 30% border.
        _textDays.offset = new Vector3( vSize.x * fSpacerLeft, 0.0f, 0.0f );
        _textDays.Update();

        _itemDisable.item.mesh.scale = vScale * 0.2f;
        _itemDisable.item.size = _itemValue.item.size;
        vLocalPos = _itemDisable.item.transform.localPosition;
        // The toggle has the same size as the value button but a smaller icon scale. It is
        // right-aligned with x = width minus its own width.
        vLocalPos.x = vSize.x - _itemDisable.item.size.x;
        vLocalPos.y = 0;
        _itemDisable.item.transform.localPosition = vLocalPos;
    }

    //**********************************************************************************************
    // Private attributes
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinGui3dMeshText _textDays;
    private syvelinIGui3dButtonProController _itemValue;
    private syvelinIGui3dButtonProController _itemDisable;
    private syvelinIGui3dLineBorderProController _lineBorder;
    private int _maskDays;
    private byte _hours;
    private byte _minutes;
    private bool _disable;
    private syvelinGui3dEventSummaryProControllerEvent _onEditTimeCallback;
    private syvelinGui3dEventSummaryProControllerEvent _onEditValueCallback;
    private syvelinGui3dEventSummaryProControllerEvent _onStateCallback;
    /// <summary>
    /// Replaced in onAwake by the skin's text colour.
    /// </summary>
    private string _editRichTextColor = "#FFFFFFFF";
    /// <summary>
    /// Filled once in onAwake with seven initials and indexed by bit number in update_gfx_days.
    /// </summary>
    private string _daysNames = string.Empty;
}
