/*
 * Builds and runs an event editor panel. On awake it creates a background item, a title bar with
 * back and delete buttons, a weekday selector, a "TIME" label, a large time readout and a numeric
 * pad, all parented under the behaviour's object. Digits typed on the pad fill the time one
 * position at a time: hour tens, hour ones, minute tens, then minute ones. The position being
 * edited is tinted in the skin's alert colour. The hours and minutes setters, the item's
 * activation and awake all restart editing at the first digit. Layout is recomputed from the base
 * item's size on Update and on screen or size changes, and layer and transparency changes are
 * copied to each child.
 */
using UnityEngine;

using syvelin;
using syvelin.Unity.Gui;
using syvelin.Unity;

//--------------------------------------------------------------------------------------------------
public class syvelinGui3dEventProController : syvelinIGui3dEventProController, syvelinIGui3dBaseController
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

    // syvelinIGui3dEventProController
    public syvelinIGui3dTitleBarProController titleBar 
    {
        get { return _titleBar; }
    }
    public syvelinIGui3dDaysProController days 
    {
        get { return _days; }
    }
    public syvelinIGui3dNumericPadProController numericPad 
    {
        get { return _numericPad; } 
    }

    public int maskDays
    {
        // The day mask lives on the days selector, not in this controller, so it can only be read
        // or written after onAwake has created _days.
        get { return _days.maskDays;  }
        set { _days.maskDays = value; }
    }

    public byte hours
    {
        get { return _hours; }
        set
        {
            // Because of the change check, assigning the current value neither redraws nor moves
            // the editing cursor. Values above 23 are clamped after storing, so setting 30 leaves
            // 23.
            if ( _hours != value )
            {
                _hours = value;
                
                if ( _hours > 23 )
                    _hours = 23;

                // update_time writes the plain "HH : MM" text, then update_gfx_time(1) overwrites
                // it with the hour tens digit highlighted. A changing set from outside therefore
                // puts editing back on the first digit.
                update_time();
                _currentIndexNumber = 1;
                update_gfx_time( _currentIndexNumber );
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

                // Same pattern as hours: values above 59 are clamped to 59, then editing restarts
                // at the hour tens digit.
                if ( _minutes > 59 )
                    _minutes = 59;

                update_time();
                _currentIndexNumber = 1;
                update_gfx_time( _currentIndexNumber );    
            }
        }
    }

    public void SetNowDateTime()
    {
        System.DateTime oNow = System.DateTime.Now;
        // DayOfWeek counts Sunday as 0. Adding 6 and taking the remainder by 7 makes Monday bit 0
        // and Sunday bit 6. For example, Wednesday (3) gives (3 + 6) % 7 = 2, so the mask becomes
        // 4 with only that day selected.
        int current_day_index = (int)oNow.DayOfWeek + 6; 
        _days.maskDays = 1 << ( ( current_day_index ) % 7 );
        // Assigned through the properties so the readout is redrawn. A value equal to the stored
        // one leaves its setter idle.
        hours = (byte)oNow.Hour;
        minutes = (byte)oNow.Minute;
    }

    //**********************************************************************************************
    // syvelinIGui3dBaseController
    public void Update()
    {
        // Recomputes the position and size of every child from the base item's current size each
        // time it is called.
        update_presentation();
    }

    //**********************************************************************************************
    // Attributes
    public syvelinGui3dEventProControllerEvent onBackCallback
    {
        get { return _onBackCallback; }
        set { _onBackCallback = value; }
    }
    public syvelinGui3dEventProControllerEvent onDeleteCallback 
    {
        get { return _onDeleteCallback; }
        set { _onDeleteCallback = value; }
    }
    public float titleBarSizeY
    {
        get { return _titleBarSizeY; }
        set { _titleBarSizeY = value; }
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
        // Init receives this controller, and the callbacks registered next send screen, layer,
        // size, transparency and activation changes to the handlers below.
        _baseItem.Init( root, root.GetComponent<BoxCollider>(), this, 0 );
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onActiveCallback += onActive;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        // Every child starts at the origin with a -0.001 z offset from the base.
        // update_presentation keeps that z and only moves x and y.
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
        
        //---------------
        // titleBar
        _titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
        _titleBar.label = "EVENT";
        _titleBar.item.gameObject.name = "_titleBar";
        _titleBar.item.gameObject.transform.parent = root.transform;
        _titleBar.item.gameObject.transform.localPosition = vLocalPos;
        _titleBar.item.mesh.color = Color.black;
        _titleBar.item.mesh.texture = null;

        // back
        syvelinIGui3dButtonProController oBtnBack = _titleBar.buttonLeft;
        oBtnBack.item.isActive = true;
        oBtnBack.toggle = false;
        // The icon's atlas rectangle comes as a Vector4: x and y are used as the texture size, and
        // z and w as the texture offset.
        Vector4 vIcon = syvelin.Unity.Gui.System.skin.icons.Get( "arrow_left" );
        oBtnBack.item.mesh.textureSize = new Vector3( vIcon.x, vIcon.y );
        oBtnBack.item.mesh.textureOffset = new Vector3( vIcon.z, vIcon.w );
        oBtnBack.item.mesh.scale = new Vector3( 0.5f, 0.5f, 0 );
        // Swaps colour and icon texture for each button state. Selected uses the selected icon
        // atlas, NotSelected and Disable use the normal atlas, and LongDown dims the background
        // and label to half.
        oBtnBack.onGfxStateCallback += ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) =>
        {
            switch ( eState )
            {
                case syvelinGui3dButtonProController.EGfxState.Selected:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
                    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                    break;
                
                case syvelinGui3dButtonProController.EGfxState.LongDown:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
                    sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
                    sender.text.Update();
                    break;

                case syvelinGui3dButtonProController.EGfxState.NotSelected:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
                    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                    break; 

                case syvelinGui3dButtonProController.EGfxState.Disable:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
                    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                    break;
            }
        };
        oBtnBack.onClickedCallback += ( syvelinIGui3dButtonProController sender ) =>
        {
            // The callback field is read when the click happens, so onBackCallback can be set or
            // replaced after onAwake. With none set, the click does nothing.
            if ( _onBackCallback != null )
                _onBackCallback( this );
        };
        
        // delete
        syvelinIGui3dButtonProController oBtnDelete = _titleBar.buttonRight;
        oBtnDelete.item.isActive = true;
        oBtnDelete.toggle = false;
        vIcon = syvelin.Unity.Gui.System.skin.icons.Get( "delete" );
        oBtnDelete.item.mesh.textureSize = new Vector3( vIcon.x, vIcon.y );
        oBtnDelete.item.mesh.textureOffset = new Vector3( vIcon.z, vIcon.w );
        oBtnDelete.item.mesh.scale = new Vector3( 0.5f, 0.5f, 0 );
        oBtnDelete.onGfxStateCallback += ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) =>
        {
            switch ( eState )
            {
                case syvelinGui3dButtonProController.EGfxState.Selected:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.alertColor;
                    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                    break;

                case syvelinGui3dButtonProController.EGfxState.LongDown:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
                    sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
                    sender.text.Update();
                    break;

                case syvelinGui3dButtonProController.EGfxState.NotSelected:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
                    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                    break;

                case syvelinGui3dButtonProController.EGfxState.Disable:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
                    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                    break;
            }
        };
        oBtnDelete.onClickedCallback += ( syvelinIGui3dButtonProController sender ) =>
        {
            if ( _onDeleteCallback != null )
                _onDeleteCallback( this );
        };

        //---------------
        // days
        _days = syvelin.Unity.Gui.System.CreateDays();
        _days.toggle = true;
        _days.alwaysOneSelected = true;
        _days.text.text = "DAYS";
        _days.text.color = Color.gray;
        _days.item.gameObject.name = "_days";
        _days.item.gameObject.transform.parent = root.transform;
        _days.item.gameObject.transform.localPosition = vLocalPos;
        _days.item.mesh.isTrasparent = true;

        //---------------
        // time
        // time label
        _timeLabel = new syvelinGui3dMeshText( 0 );
        _timeLabel.Init();
        _timeLabel.gameObject.name = "_timeLabel";
        _timeLabel.text = "TIME";
        _timeLabel.anchor = TextAnchor.UpperCenter;
        _timeLabel.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _timeLabel.gameObject.transform.parent = root.transform;
        _timeLabel.gameObject.transform.localPosition = vLocalPos;

        // time
        _time = new syvelinGui3dMeshText( 0 );
        _time.Init();
        _time.gameObject.name = "_time";
        _time.text = "00 : 00";
        // Rich text is needed because update_gfx_time wraps the digit being edited in a <color>
        // tag. The readout uses three times the default font size.
        _time.richText = true;
        _time.fontSize *= 3.0f;
        _time.anchor = TextAnchor.UpperCenter;
        _time.color = syvelin.Unity.Gui.System.skin.textColor;
        _time.gameObject.transform.parent = root.transform;
        _time.gameObject.transform.localPosition = vLocalPos;

        _numericPad = syvelin.Unity.Gui.System.CreateNumbericPad();
        // onNumber is the only path from pad key presses into _hours and _minutes.
        _numericPad.onNumberCallback += onNumber;
        _numericPad.item.gameObject.name = "_numericPad";
        _numericPad.item.gameObject.transform.parent = root.transform;
        _numericPad.item.gameObject.transform.localPosition = vLocalPos;
        _numericPad.item.mesh.isTrasparent = true;

        // The alert colour becomes a "#"-prefixed hex string for the <color> tag around the edited
        // digit. It is set before the first update_gfx_time so the highlight uses the skin colour
        // rather than the white default.
        _editRichTextColor = "#" + syvelinMathUtility.ColorToHex( syvelin.Unity.Gui.System.skin.alertColor );
        _currentIndexNumber = 1;
        // Drawn here because the setters skip equal values: at 00:00, SetNowDateTime would change
        // neither field and the unhighlighted placeholder would stay. SetNowDateTime comes last
        // because it writes to _days.
        update_gfx_time( _currentIndexNumber );
        SetNowDateTime();
    }

    public void onDestroy()
    {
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
        // Children take the base object's new layer so they render on the same layer as the base.
        int layer = oObj.layer;
        _textItem.gameObject.layer = layer;
        _numericPad.item.layer = layer;
        _timeLabel.gameObject.layer = layer;
        _time.gameObject.layer = layer;
        _days.item.layer = layer;
        _titleBar.item.layer = layer;
    }
    private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
    {
        update_presentation();
    }
    private void onTransparencyChanged( float transparency )
    {
        _textItem.transparency = transparency;
        _numericPad.item.transparency = transparency;
        _timeLabel.transparency = transparency;
        _time.transparency = transparency;
        _days.item.transparency = transparency;
        _titleBar.item.transparency = transparency;
    }
    private void onActive( syvelinIGui3dItem oObj )
    {
        // Each activation restarts editing at the hour tens digit.
        _currentIndexNumber = 1;
        update_gfx_time( _currentIndexNumber );
    }
    private void onNumber( syvelinIGui3dNumericPadProController sender )
    {
        // _currentIndexNumber is the digit being edited, from 1 to 4. Each case writes the pressed
        // digit into its slot and highlights the next one. A rejected key decrements the index, so
        // the increment at the end leaves the cursor where it was with the display unchanged.
        switch ( _currentIndexNumber )
        {
            case 1:
            {
                // Hour tens accepts only 0 to 2 and keeps the old ones digit. For example, hours 9
                // ("09") and key 2 give "29", which is clamped to 23, and then hour ones is
                // highlighted.
                if ( ( sender.lastNumber >= 0 ) && ( sender.lastNumber < 3 ) )
                {
                    string tempHour = sender.lastNumber.ToString();
                    tempHour += _hours.ToString( "D2" ).Substring( 1, 1 );
                    _hours = byte.Parse( tempHour );
                    if ( _hours > 23 )
                        _hours = 23;
                    update_gfx_time( _currentIndexNumber + 1 );
                }
                else
                {
                    _currentIndexNumber--;
                }
            }
            break;

            case 2:
            {
                // The allowed ones digit depends on the tens digit. After a 2, only 0 to 3 are
                // taken, so 24 to 29 cannot be typed; after 0 or 1, the key is written as given.
                byte topHour = byte.Parse( _hours.ToString( "D2" ).Substring( 0, 1 ) );
                if ( topHour == 2 )
                {
                    if ( ( sender.lastNumber >= 0 ) && ( sender.lastNumber < 4 ) )
                    {
                        string tempHour = _hours.ToString( "D2" ).Substring( 0, 1 );
                        tempHour += sender.lastNumber.ToString();
                        _hours = byte.Parse( tempHour );
                        if ( _hours > 23 )
                            _hours = 23;
                        update_gfx_time( _currentIndexNumber + 1 );
                    }
                    else
                    {
                        _currentIndexNumber--;
                    }
                }
                else
                {
                    string tempHour = _hours.ToString( "D2" ).Substring( 0, 1 );
                    tempHour += sender.lastNumber.ToString();
                    _hours = byte.Parse( tempHour );
                    if ( _hours > 23 )
                        _hours = 23;
                    update_gfx_time( _currentIndexNumber + 1 );
                }
            }
            break;
                
            case 3:
            {
                // Minute tens accepts only 0 to 5 and keeps the old ones digit. For example,
                // minutes 7 ("07") and key 4 give "47".
                if ( ( sender.lastNumber >= 0 ) && ( sender.lastNumber < 6 ) )
                {
                    string tempMinute = sender.lastNumber.ToString();
                    tempMinute += _minutes.ToString( "D2" ).Substring( 1, 1 );
                    _minutes = byte.Parse( tempMinute );
                    if ( _minutes > 59 )
                        _hours = 59;
                    update_gfx_time( _currentIndexNumber + 1 );
                }
                else
                {
                    _currentIndexNumber--;
                }
            }
            break;

            case 4:
            {
                // Minute ones writes the key after the tens digit. The highlight then returns to
                // hour tens (4 - 3 = 1), while the index goes from 4 to 5 and wraps to 1 below.
                string tempMinute = _minutes.ToString( "D2" ).Substring( 0, 1 );
                tempMinute += sender.lastNumber.ToString();
                _minutes = byte.Parse( tempMinute );
                if ( _minutes > 59 )
                    _hours = 59;
                update_gfx_time( _currentIndexNumber - 3 );
            }
            break;
        }
        
        // Moves to the next digit; after the fourth, the cycle restarts at 1.
        _currentIndexNumber++;
        if ( _currentIndexNumber == 5 )
            _currentIndexNumber = 1;
    }

    //**********************************************************************************************
    // privates
    void update_gfx_time( int index )
    {
        // index chooses which of the four digits is wrapped in the highlight colour, and 5 draws
        // plain "HH : MM". For example, hours 9, minutes 5 and index 2 give "0", then a coloured
        // "9", then " : 05".
        switch ( index )
        {
            case 1:
                _time.text = "<color=" + _editRichTextColor + ">"
                    + _hours.ToString( "D2" ).Substring( 0, 1 ) + "</color>"
                    + _hours.ToString( "D2" ).Substring( 1, 1 )
                    + " : "
                    + _minutes.ToString( "D2" );
                break;
        
            case 2:
                _time.text = _hours.ToString( "D2" ).Substring( 0, 1 )
                    + "<color=" + _editRichTextColor + ">"
                    + _hours.ToString( "D2" ).Substring( 1, 1 ) + "</color>"
                    + " : "
                    + _minutes.ToString( "D2" );
                break;
                
            case 3:
                _time.text = _hours.ToString( "D2" )
                    + " : <color=" + _editRichTextColor + ">"
                    + _minutes.ToString( "D2" ).Substring( 0, 1 ) + "</color>"
                    + _minutes.ToString( "D2" ).Substring( 1, 1 );
                break;

            case 4:
                _time.text = _hours.ToString( "D2" )
                    + " : "
                    + _minutes.ToString( "D2" ).Substring( 0, 1 )
                    + "<color=" + _editRichTextColor + ">"
                    + _minutes.ToString( "D2" ).Substring( 1, 1 ) + "</color>";
                break;

            case 5:
                _time.text = _hours.ToString( "D2" ) + " : " + _minutes.ToString( "D2" );
                break;
        }

        _time.Update();
    }

    void update_time()
    {
        _time.text = _hours.ToString( "D2" ) + " : " + _minutes.ToString( "D2" );
        _time.Update();
    }

    void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        Vector3 vSize = _baseItem.size;
        // Taking the local position from _textItem keeps its z offset; x and y are rebuilt for
        // each child below.
        Vector3 vLocalPos = _textItem.transform.localPosition;
        vLocalPos.x = 0;
        vLocalPos.y = 0;

        // The title bar spans the full width at the top with height _titleBarSizeY. The days row
        // is placed at y = -2 × titleBarSizeY with a fixed height of 0.2.
        vSize.y = _titleBarSizeY;
        _titleBar.item.size = vSize;
        _titleBar.item.transform.localPosition = vLocalPos;

        vLocalPos.y = -( vSize.y * 2.0f );
        vSize.y = 0.2f;

        _days.text.offset = new Vector3( 0, 0.2f, 0 );
        _days.item.size = vSize;
        _days.item.transform.localPosition = vLocalPos;
        
        // The numeric pad takes 40% of the base height and is offset so that its offset plus its
        // height equals the base height, putting it at the bottom.
        vSize.y = _baseItem.size.y * 0.4f;
        vLocalPos.x = 0;
        vLocalPos.y = -( _baseItem.size.y - vSize.y );
        _numericPad.item.size = vSize;
        _numericPad.item.transform.localPosition = vLocalPos;

        // timeSpacer is the gap between the bottom of the days row and the top of the pad. With
        // base height 1 and title bar 0.1: the days row is at -0.2 with height 0.2, so its bottom
        // is at 0.4. The pad is at -0.6, so the spacer is 0.2. The label offset is then -0.44 and
        // the time offset -0.48.
        float timeSpacer = -vLocalPos.y - ( -_days.item.transform.localPosition.y + _days.item.size.y );
        _timeLabel.containerSize = _baseItem.size;
        _timeLabel.offset = new Vector3( 0, vLocalPos.y + timeSpacer * 0.8f, 0 );
        _timeLabel.Update();

        _time.containerSize = _baseItem.size;
        _time.offset = new Vector3( 0, vLocalPos.y + timeSpacer * 0.6f, 0 );
        _time.Update();
    }

    //**********************************************************************************************
    // Private attributes
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dTitleBarProController _titleBar;
    private syvelinIGui3dDaysProController _days;
    private syvelinIGui3dNumericPadProController _numericPad;
    private syvelinGui3dMeshText _timeLabel;
    private syvelinGui3dMeshText _time;
    private byte _hours;
    private byte _minutes;
    private syvelinGui3dEventProControllerEvent _onBackCallback;
    private syvelinGui3dEventProControllerEvent _onDeleteCallback;
    /// <summary>
    /// Replaced in onAwake by the skin's alert colour.
    /// </summary>
    private string _editRichTextColor = "#FFFFFFFF";
    /// <summary>
    /// Read from the skin when the controller is constructed. Changes through titleBarSizeY take
    /// effect at the next layout.
    /// </summary>
    private float _titleBarSizeY = syvelin.Unity.Gui.System.skin.titelBarHeight;
    /// <summary>
    /// Which digit, from 1 to 4, the next pad key writes.
    /// </summary>
    private int _currentIndexNumber = 1;
}
