/*
 * Keeps a calendar row and a child button in step, sizing and placing the button by the row's
 * visual style and sending its clicks to one of two callbacks. onAwake must run first: it sets up
 * the wrapped base row, subscribes to its screen, layer, size and transparency callbacks, and
 * creates the button under the row. Screen and size changes and the IsHide/IsDisable setters all
 * lead to update_presentation, which recomputes the button's size, position and mesh scale and, in
 * row and summary styles, the text overflow scale. A click goes to the pop-up event unless timer
 * mode is on, in which case it goes to the component callback.
 */
using System.Collections.Generic;
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;



public class syvelinGui3dEveRowWeekTimerCalendarProController :
        syvelinIGui3dEveRowWeekTimerCalendarProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Wrapped base row whose item and text are exposed below and whose callbacks drive this
    /// controller's layout.
    /// </summary>
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController ();
    /// <summary>
    /// Created only in onAwake, so Update, SetIcon and update_presentation must not run before
    /// onAwake or they dereference null.
    /// </summary>
    syvelinIGui3dButtonProController _weekButton;

    /// <summary>
    /// Holds the icon from the last SetIcon call; passing null clears this field but leaves the
    /// button's current texture in place.
    /// </summary>
    IconModel _weekTimerCalendarIcon = null;

    syvelinGui3dEveRowWeekTimerCalendarProEvent _onYearTimerCalendarPopUpClick;
    syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;

    /// <summary>
    /// Stays 0 until onAwake sets it to the button's -0.001 z offset.
    /// </summary>
    float _zHeight = 0f;

    bool _isHide = false;
    bool _isDisable = false;
    /// <summary>
    /// Read at click time to pick which callback a button click reaches.
    /// </summary>
    bool _isTimerMode = false;

    #region syvelinIEveRowWeekTimerCalendarProController implementation
    public syvelinGui3dEveRowWeekTimerCalendarProEvent onYearTimerCalendarPopUpClick
    {
        get{return _onYearTimerCalendarPopUpClick;}
        set{_onYearTimerCalendarPopUpClick = value;}
    }

    public  syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get {return _onClickComponentCallback;}
        set {_onClickComponentCallback = value;}
    }
    #endregion

    #region syvelinIEveRowProController implementation
    public syvelinGui3dEveRowProController baseItemRow {
        get{return _baseItem;}
    }
    #endregion

    #region syvelinIEveRowGraph implementation
    public syvelinIGui3dItem item {
        get {return _baseItem.item;}
    }

    public syvelinIGui3dMeshText text {
        get{return _baseItem.text;}
    }
    #endregion

    #region syvelinIGui3dEveRowWeekDayPro implementation
    public float zHeight {
        get {
            return _zHeight;
        }
    }
    #endregion

    /// <summary>
    /// Redoes the full layout on every call, whether or not anything changed.
    /// </summary>
    public void Update ()
        {
        update_presentation ();
        }

    #region Eve engine
    public bool IsHide
        {
        get
            {
            return _isHide;
            }
        set
            {
            // Only a real change passes the new value to the base row and redoes the layout, so
            // assigning the same value again does nothing.
            if (_isHide != value)
                {
                _isHide = value;
                _baseItem.IsHide = value;
                update_presentation ();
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
                update_presentation ();
                }
            }
        }

    public bool isTimerMode
        {
        get
            {
            return _isTimerMode;
            }
        set
            {
            // Changes no layout; only the next button click sees the new value.
            _isTimerMode = value;
            }
        }
    #endregion

    #region syvelinIEveRowWeekTimerCalendarProController implementation

    public void
        onAwake (MonoBehaviour behaviour)
        {
        _baseItem.onAwake (behaviour);

        // Screen and size changes trigger a relayout, while layer and transparency changes are
        // copied onto the button.
        _baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback (onScreenChanged);
        _baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback (onLayerChanged);
        _baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback (onSizeChanged);
        _baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback (onTransparencyChanged);

        //--------------------------------------------------------------------------------------
        // text
        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        _baseItem.item.mesh.textureSize = new Vector2 (1,2);

        //--------------------------------------------------------------------------------------
        // week select mode
        Vector3 _offset = new Vector3 (0.0f, 0.0f, -0.001f);

        // Parenting the button to the row makes it move with the row and makes the localPosition
        // set in update_presentation relative to the row.
        _weekButton = syvelin.Unity.Gui.System.CreateButton ();

        _weekButton.item.gameObject.transform.parent = _baseItem.item.transform;
        // The button shows only its icon, with no label.
        _weekButton.text.text = string.Empty;

        // Assigned with = rather than +=, so this empty handler replaces any earlier graphic-state
        // handler.
        _weekButton.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
            {
            };

        // With timer mode off, a click raises onYearTimerCalendarPopUpClick with this controller;
        // with it on, the click calls onClickComponentCallback. A callback that is unset is
        // skipped.
        _weekButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
            {
            if (_isTimerMode == false)
                {
                if (_onYearTimerCalendarPopUpClick != null)
                    {
                    _onYearTimerCalendarPopUpClick (this);
                    }
                }
            else
                {
                if (_onClickComponentCallback != null)
                    {
                    _onClickComponentCallback ();
                    }
                }
            };

        // This is the same z offset update_presentation gives the button, and zHeight reports it.
        _zHeight = _offset.z;
        }

    public void
        onDestroy ()
        {
        _baseItem.onDestroy ();
        }

    void
        onScreenChanged (float w,
                         float h)
        {
        update_presentation ();
        }

    void
        onLayerChanged (GameObject oObj,
                        int previousLayer)
        {
        // Takes the layer from the object that raised the event and applies it to both the row
        // item and the button.
        syvelinIGui3dItem _oTempBtn = _weekButton.item;
        int _iCurLayer = oObj.layer;
        _baseItem.item.layer = _iCurLayer;
        _oTempBtn.layer = _iCurLayer;
        }

    void
    onSizeChanged (syvelinIGui3dItem oObj,
                    Vector3 newSize,
                    Vector3 previousSize)
        {
        update_presentation ();
        }

    void
        onTransparencyChanged (float transparency)
        {
        // Chained assignment gives the button and the row the same transparency.
        _weekButton.item.transparency = _baseItem.item.transparency = transparency;
        }

    void
        update_presentation ()
        {
        Vector3 _offset = new Vector3 (0.0f, 0.0f, -0.001f);

        Vector3 size = _baseItem.item.size;

        switch (_baseItem.item.eVisualStyle)
            {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                // Example: a row of size (4,2) with a computed button size of (0.5,0.5) places the
                // button at (3.5, -1 + 0.25 = -0.75, -0.001), against the row's right edge.
                _weekButton.item.size = (Vector3)msUtility.CalculateComponentSize (_baseItem.item.size.x, 1);
                _weekButton.item.gameObject.transform.localPosition = new Vector3 (size.x - _weekButton.item.size.x, -size.y / 2 + _weekButton.item.size.y / 2, _offset.z);
                _weekButton.item.mesh.scale = msUtility.CalculateScale (_weekButton.item.size, 0.75f);
                _weekButton.item.mesh.Update ();

                // These widths sit beside the text, namely its x offset and the button width;
                // together with the row width they set how far the row text is scaled to fit.
                List <float> _listDaysHeader = new List <float> ();

                _listDaysHeader.Add (_baseItem.text.offset.x);
                _listDaysHeader.Add (_weekButton.item.size.x);

                _baseItem.overflowScale = msUtility.TextOverFlowScale (_listDaysHeader, _baseItem.item.size.x);

                // The text is rebuilt only after overflowScale is set, so the new scale applies.
                _baseItem.text.Update();

                break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                // The button takes the row's size, so the position below works out to (0, 0,
                // -0.001) and the button covers the row; the text overflow is not recomputed in
                // this style.
                _weekButton.item.size = size;
                _weekButton.item.gameObject.transform.localPosition = new Vector3 ((_baseItem.item.size.x - _weekButton.item.size.x) / 2f, -(_baseItem.item.size.y - _weekButton.item.size.y) / 2f, _offset.z);
                _weekButton.item.mesh.scale = msUtility.CalculateScale (_weekButton.item.size, 0.75f);
                _weekButton.item.mesh.Update ();
                break;
            // Uses the same placement and text overflow steps as RowStyle.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                _weekButton.item.size = (Vector3)msUtility.CalculateComponentSize (_baseItem.item.size.x, 1);
                _weekButton.item.gameObject.transform.localPosition = new Vector3 (size.x - _weekButton.item.size.x, -size.y / 2 + _weekButton.item.size.y / 2, _offset.z);
                _weekButton.item.mesh.scale = msUtility.CalculateScale (_weekButton.item.size, 0.75f);
                _weekButton.item.mesh.Update ();

                List <float> _listDaysHeaderSummary = new List <float> ();

                _listDaysHeaderSummary.Add (_baseItem.text.offset.x);
                _listDaysHeaderSummary.Add (_weekButton.item.size.x);

                _baseItem.overflowScale = msUtility.TextOverFlowScale (_listDaysHeaderSummary, _baseItem.item.size.x);

                _baseItem.text.Update ();
                break;
            }

        // Hiding only flags the button mesh as transparent; the transparency value set below is
        // left as it is.
        if (_isHide)
            {
            _weekButton.item.mesh.isTrasparent = true;
            }
        else
            {
            _weekButton.item.mesh.isTrasparent = false;
            }

        // Disabling sets transparency 0.5 and blocks input; enabling resets it to 0.0, which
        // overwrites any value copied earlier by onTransparencyChanged.
        if (_isDisable)
            {
            _weekButton.item.transparency = 0.5f;
            _weekButton.item.isInteractive = false;
            }
        else
            {
            _weekButton.item.transparency = 0.0f;
            _weekButton.item.isInteractive = true;
            }
        }
    #endregion

    /// <summary>
    /// Copies the icon's texture, texture size, offset and color onto the button mesh and rebuilds
    /// it; needs onAwake to have created the button.
    /// </summary>
    public void SetIcon (IconModel icon)
        {
        _weekTimerCalendarIcon = icon;
        if (icon != null)
            {
            this._weekButton.item.mesh.texture = this._weekTimerCalendarIcon.Icon;
            this._weekButton.item.mesh.textureSize = this._weekTimerCalendarIcon.IconTextureSize;
            this._weekButton.item.mesh.textureOffset = this._weekTimerCalendarIcon.IconTextureOffset;
            this._weekButton.item.mesh.color = this._weekTimerCalendarIcon.IconTextureColor;
            this._weekButton.item.mesh.Update ();
            }
        }
    }
