/*
 * Builds a 3D GUI chart panel: a stencil chart with axes, a date label, a date-picker button that
 * opens a year calendar, a view-selector drop-down, previous/next arrows that step the date by a
 * day, week, month or year, and a draggable timeline that reads chart values at its position.
 * onAwake must run first, because it creates every fixed child under the root button item and
 * hooks that item's screen, layer, size and transparency callbacks. Size and screen changes go to
 * update_presentation, which lays out all children. Layer and transparency changes are copied to
 * each child. SetData builds the chart and axis from JSON and creates the timeline the first time
 * data arrives. Dragging the timeline fills a floating info panel through updateChartInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using syvelin.Unity.Gui;
using System.Globalization;

public class syvelinGui3dEveChartProController : syvelinIGui3dEveChartProController, syvelinIGui3dBaseController {
    /// <summary>
    /// Stencil chart that draws the data series; its size and position are derived from the axis in
    /// update_presentation.
    /// </summary>
    private syvelinIGui3dChartProController         _chart                  = null;
    private syvelinIGui3dEveAxisProController       _axis                   = null;
    /// <summary>
    /// Floating value panel shown while the timeline is dragged; created in updateChartInfo and
    /// destroyed on release, so it is null whenever no drag is in progress.
    /// </summary>
    private syvelinIGui3dEveChartInfoProController  _charInfo               = null;
    /// <summary>
    /// Vertical marker line, parented to _timeLineButton so it moves with the drag handle; null
    /// until CreateTimeLine runs.
    /// </summary>
    private syvelinIGui3dButtonProController        _timeLine               = null;
    private syvelinIGui3dButtonProController        _arrowNext              = null;
    private syvelinIGui3dButtonProController        _arrowPrev              = null;
    /// <summary>
    /// Draggable handle of the timeline; null until the first non-empty SetData call.
    /// </summary>
    private syvelinIGui3dImageProController         _timeLineButton         = null;
    /// <summary>
    /// Year calendar that exists only while the picker is open; it is created on click and
    /// destroyed once a day is picked.
    /// </summary>
    private syvelinIGui3dYearCalendarProController  _datePikerCalendar      = null;
    private syvelinIGui3dImageProController         _datePickerButton       = null;
    private syvelinIGui3dDropDownProController      _viewSelector           = null;
    private syvelinIGui3dTextProController          _dateLabel              = null;
    private syvelinIGui3dImageProController         _timeLineLine           = null;

    /// <summary>
    /// Root item that owns every child control; its item, text and size are what callers see
    /// through the public properties.
    /// </summary>
    private syvelinGui3dButtonProController         _baseItem               = new syvelinGui3dButtonProController();
    /// <summary>
    /// Day abbreviations reordered to start on Monday, filled in onAwake and indexed by the weekly
    /// timeline readout.
    /// </summary>
    private string[]                            weekNames               = new String[7];
    /// <summary>
    /// Date the axis and label are built around; it starts at the current local time.
    /// </summary>
    private DateTime                            _currentDate            = DateTime.Now;

    /// <summary>
    /// Culture resolved once in onAwake from the mesh-text locale, used for day and month names in
    /// the timeline readout.
    /// </summary>
    private CultureInfo                         oCultureInfo;

    /// <summary>
    /// Raised with the proposed new date by the arrows and the calendar.
    /// </summary>
    private syvelinIGui3dEveChartCalendarProEvent   _onDateChange       = null;

    /// <summary>
    /// True between the first move and the release of the timeline handle; while set,
    /// update_presentation leaves the info panel and timeline where the drag put them.
    /// </summary>
    private bool                                _isOnDrag           = false;
	private bool                                _isMapStyle         = false;
    /// <summary>
    /// Stays 0 until the end of onAwake, then holds -0.001.
    /// </summary>
    private float                               _zHeight            = 0;

    public syvelinIGui3dDropDownProController       viewSelector        { get { return _viewSelector; } }
    public syvelinIGui3dEveChartCalendarProEvent    onDateChange        { get { return _onDateChange; } set { _onDateChange = value; } }

    /// <summary>
    /// Setting the date also rewrites the label using the long date pattern "D". It does not
    /// relayout the axis; that happens on the next update_presentation.
    /// </summary>
    public DateTime currentDate {
        get { return _currentDate; } 
        set { 
            _currentDate = value; 
            // CultureInfo.GetCultureInfo throws for an unknown culture name, so an unsupported
            // locale falls back to US English formatting.
            try {
                _dateLabel.text.text = _currentDate.ToString("D", CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale));
            } catch (Exception) {
                _dateLabel.text.text = _currentDate.ToString("D", CultureInfo.GetCultureInfo("en-us"));
            }
            _dateLabel.text.Update();
        } 
    }
    /// <summary>
    /// Zoomability is stored on the chart itself. Turning it on clears the chart item's
    /// parentNotify, and turning it off sets it.
    /// </summary>
    public bool isZoomable {
        get { 
            return _chart.isManipulable; 
        } 
        set { 
            _chart.isManipulable = value;
			_chart.item.selectable.parentNotify = !value;
        } 
    }
    public bool IsMapStyle {
        get { return _isMapStyle; }
        set { _isMapStyle = value; }
    }

    public syvelinGui3dButtonProController baseItemRow { get { return _baseItem; } }
    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
    public float zHeight { get { return _zHeight; } }

    /// <summary>
    /// Public refresh entry point; it only relays out the children and does not rebuild chart data.
    /// </summary>
    public void Update() {
        update_presentation();
    }
    
    #region onAwake
	/// <summary>
	/// Sets up the controller. It must run before any other member, since most methods dereference
	/// the children created here without checks.
	/// </summary>
	public void onAwake(UnityEngine.MonoBehaviour behaviour) {
        try {
            oCultureInfo = CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale);
        } catch (Exception) {
            oCultureInfo = CultureInfo.GetCultureInfo("en-US");
        }

        // .NET day-name arrays start on Sunday. Indices 1..6 are copied to 0..5 and Sunday goes
        // last, so en-US "Sun,Mon,…,Sat" becomes "Mon,…,Sat,Sun".
        for(int i = 1; i < oCultureInfo.DateTimeFormat.AbbreviatedDayNames.Length; i++)
            weekNames[i-1] = oCultureInfo.DateTimeFormat.AbbreviatedDayNames[i];
        weekNames[weekNames.Length-1] = oCultureInfo.DateTimeFormat.AbbreviatedDayNames[0];

		// The base item is initialised before its callbacks are attached. The screen, size and
		// transparency handlers then drive layout and fading of every child.
		_baseItem.onAwake(behaviour);
		_baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(this.onScreenChanged);
		_baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(this.onLayerChanged);
		_baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(this.onSizeChanged);
		_baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback(this.onTransparencyChanged);

		_baseItem.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};

		// The root's own mesh is made fully transparent and textureless, so only the children are
		// visible.
		_baseItem.item.mesh.texture	= null;
		_baseItem.item.mesh.color	= new UnityEngine.Color32(0, 0, 0, 0);
		_baseItem.item.mesh.Update();
		
		_baseItem.text.anchor		 = UnityEngine.TextAnchor.MiddleLeft;
		_baseItem.item.mesh.textureSize = new UnityEngine.Vector2(1.0f, 2.0f);
		_baseItem.text.text             =string.Empty;
		_baseItem.text.Update();
		
        // The z offset is kept in _zHeight at the end of this method.
        UnityEngine.Vector3 zHeightOffset = new UnityEngine.Vector3(0, 0, -0.001f); 

        //----------------------------------------
        // Chart

        _chart = syvelin.Unity.Gui.System.CreateStencilChart();
        _chart.doNotBuildMixedLineAndText = true;
        _chart.item.name = "_stencilChart";
        _chart.item.transform.parent = _baseItem.item.transform;
        _chart.isManipulable = true;
        _chart.Update();

        _chart.onManipulationCallback  += delegate(syvelinIGui3dChartProController sender, float min, float max) {
            // The null check matters because the chart is created, and can manipulate, before
            // _axis exists a few lines below.
            if (_axis != null)
				_axis.DrawLines(min,max, _currentDate);
        };

        //----------------------------------------
        // Axis

        _axis = msFactory.CreateAxes();
		_axis.IsMapStyle = _isMapStyle;

        _axis.item.name = "_axis";
        _axis.item.transform.parent = _baseItem.item.transform;
        // The axis is display only and is made non-interactive.
        _axis.item.isInteractive = false;
        _axis.Update();

        //----------------------------------------
        // DatePicker

        _datePickerButton = syvelin.Unity.Gui.System.CreateImage();
        _datePickerButton.item.name = "_datePickerButton";
        _datePickerButton.item.transform.parent = _baseItem.item.transform;
        _datePickerButton.item.mesh.color               = new UnityEngine.Color(0, 0, 0, 0);
        _datePickerButton.item.mesh.texture             = null;
        _datePickerButton.item.mesh.Update();
        _datePickerButton.text.text = string.Empty;
        _datePickerButton.text.Update();
        _datePickerButton.letterBox = true; 

        // The first click builds the calendar to fill the camera view, aligned top-left,
        // preselected on _currentDate. Every click then moves it to the overlay layer and shows
        // the overlay camera.
        _datePickerButton.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_datePikerCalendar == null) {
                _datePikerCalendar = syvelin.Unity.Gui.System.CreateYearCalendar();
                _datePikerCalendar.item.size = new UnityEngine.Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                _datePikerCalendar.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                _datePikerCalendar.item.transform.localPosition = new UnityEngine.Vector3(_datePikerCalendar.item.transform.localPosition.x, _datePikerCalendar.item.transform.localPosition.y, -0.07f);
                _datePikerCalendar.item.layer                   = _baseItem.item.layer;
                _datePikerCalendar.item.transparency            = _baseItem.item.transparency;
                _datePikerCalendar.SelectMonthYear(_currentDate);
                _datePikerCalendar.SelectDays(new DateTime[] {_currentDate} );
                // Picking a day assigns the field rather than the currentDate property, so the
                // label text stays the same unless the onDateChange handler sets currentDate. The
                // overlay is then closed and the calendar destroyed and cleared, so the next click
                // builds a fresh one.
                _datePikerCalendar.onDaySelectedCallback += delegate(syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController button) { 
                    DateTime oDate = sender.selectedDate;

                    _currentDate = oDate;
                    if (_onDateChange != null)
                        _onDateChange(this, oDate);
                    update_presentation();

                    syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);

                    UnityEngine.Object.Destroy(_datePikerCalendar.item.gameObject);
                    _datePikerCalendar = null;
                };                
                _datePikerCalendar.Update();
            }

            _datePikerCalendar.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
            syvelin.Unity.Gui.System.ShowOverlayCamera(true, false, null);
        };
        _datePickerButton.Update();

        //----------------------------------------
        // ViewSelector

        _viewSelector = syvelin.Unity.Gui.System.CreateDropDown();
        _viewSelector.item.name = "_viewSelector";
        _viewSelector.item.transform.parent = _baseItem.item.transform;
        _viewSelector.text.Update();
        _viewSelector.item.mesh.color = new UnityEngine.Color(0, 0, 0, 0);
        _viewSelector.item.mesh.texture = null;
		_viewSelector.Arrow.item.isActive = false;

        //----------------------------------------
        // Prev/Next

        _arrowNext = syvelin.Unity.Gui.System.CreateButton();
        _arrowNext.item.transform.parent = _baseItem.item.transform;
        _arrowNext.item.name = "_arrowNext";
        // The gfx-state handler swaps between the selected and normal icon atlases. The same
        // offset and size work for both, so the glyph rectangle is not recomputed.
        _arrowNext.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected) {
                sender.item.mesh.texture    = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                sender.item.mesh.Update();
            } else {
                sender.item.mesh.texture    = syvelin.Unity.Gui.System.skin.icons.texture;
                sender.item.mesh.Update();
            }
        };
        _arrowNext.item.mesh.color = UnityEngine.Color.white;
        UnityEngine.Vector4 c = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
        _arrowNext.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        _arrowNext.item.mesh.textureOffset = new UnityEngine.Vector2(c.z, c.w);
        _arrowNext.item.mesh.textureSize = new UnityEngine.Vector2(c.x, c.y);
        _arrowNext.item.mesh.scale = new UnityEngine.Vector3(0.8f, 0.8f); 
        _arrowNext.item.mesh.Update();
        _arrowNext.text.text    = string.Empty;
        _arrowNext.text.Update();

        // Selection 0..3 steps the date by +1 day, +7 days, +1 month or +1 year; any other value
        // only relays out. The arrow does not change _currentDate itself; the proposed date
        // reaches this controller only if the onDateChange handler assigns currentDate.
        _arrowNext.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
            if (_viewSelector != null) {
                switch(_viewSelector.selectedItem) {
                case 0: if (_onDateChange != null) {
                            _onDateChange(this, _currentDate.AddDays(1));
                        }
                        break;
                case 1: if (_onDateChange != null) {
                            _onDateChange(this, _currentDate.AddDays(7));
                        }
                        break;
                case 2: if (_onDateChange != null) {
                            _onDateChange(this, _currentDate.AddMonths(1));
                        }
                        break;
                case 3: if (_onDateChange != null) {
                            _onDateChange(this, _currentDate.AddYears(1));
                        }
                        break;
                }
                update_presentation();
            }
        };

        _arrowPrev = syvelin.Unity.Gui.System.CreateButton();
        _arrowPrev.item.transform.parent = _baseItem.item.transform;
        _arrowPrev.item.name = "_arrowPrev";
        _arrowPrev.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected) {
                sender.item.mesh.texture    = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                sender.item.mesh.Update();
            } else {
                sender.item.mesh.texture    = syvelin.Unity.Gui.System.skin.icons.texture;
                sender.item.mesh.Update();
            }
        };
        _arrowPrev.item.mesh.color = UnityEngine.Color.white;
        c = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
        _arrowPrev.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        _arrowPrev.item.mesh.textureOffset = new UnityEngine.Vector2(c.z, c.w);
        _arrowPrev.item.mesh.textureSize = new UnityEngine.Vector2(c.x, c.y);
        _arrowPrev.item.mesh.scale = new UnityEngine.Vector3(0.8f, 0.8f); 
        _arrowPrev.item.mesh.Update();
        _arrowPrev.text.text    = string.Empty;
        _arrowPrev.text.Update();

        // Mirror of the next arrow: selection 0..3 steps back by a day, a week, a month or a year.
        // AddMonths clamps to the month's last day, so stepping back from day 31 lands on the
        // shorter month's final day.
        _arrowPrev.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
            if (_viewSelector != null) {
                switch(_viewSelector.selectedItem) {
                case 0: if (_onDateChange != null) {
                            _onDateChange(this, _currentDate.AddDays(-1));
                        }
                        break;
                case 1: if (_onDateChange != null) {
                            _onDateChange(this, _currentDate.AddDays(-7));
                        }
                        break;
                case 2: if (_onDateChange != null) {
                            _onDateChange(this, _currentDate.AddMonths(-1));
                        }
                        break;
                case 3: if (_onDateChange != null) {
                            _onDateChange(this, _currentDate.AddYears(-1));
                        }
                        break;
                }
                update_presentation();
            }
        };

        //----------------------------------------
        // DateLabel
        _dateLabel = syvelin.Unity.Gui.System.CreateText();
        _dateLabel.item.name = "_dateLabel";
        _dateLabel.item.transform.parent =  _baseItem.item.transform;
        try {
            _dateLabel.text.text = _currentDate.ToString("D", CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale));
        } catch (Exception) {
            _dateLabel.text.text = _currentDate.ToString("D", CultureInfo.GetCultureInfo("en-us"));
        }
        _dateLabel.text.fontSize               = msUtility.CalculateHeightRow(0) * 0.3f;
        _dateLabel.text.Update();
        _dateLabel.item.mesh.color              = new UnityEngine.Color(0, 0, 0, 0);
        _dateLabel.item.mesh.texture            = null;
        _dateLabel.text.anchor                  = UnityEngine.TextAnchor.MiddleRight;
        _dateLabel.item.mesh.Update();

        //----------------------------------------
        // TimeLine

        _timeLineLine = syvelin.Unity.Gui.System.CreateImage();
        _timeLineLine.item.transform.parent = _baseItem.item.transform;
        _timeLineLine.item.mesh.isEmpty = true;
        _timeLineLine.text.text = string.Empty;
        _timeLineLine.text.Update();
        _timeLineLine.image = null;
        _timeLineLine.imageColor = syvelin.Unity.Gui.System.skin.textDisabledColor;

        _zHeight = zHeightOffset.z;
	}
    #endregion
    #region onDestroy
    /// <summary>
    /// Destroys the calendar if it is open, then tears down the root item.
    /// </summary>
    public void onDestroy() {
        if (_datePikerCalendar != null)
            UnityEngine.Object.Destroy(_datePikerCalendar.item.gameObject);

        _baseItem.onDestroy();
    }
    #endregion

    #region Event

    private void onScreenChanged(float w, float h) {
        update_presentation();
    }

    /// <summary>
    /// The lazily created controls are updated only when they exist. The fixed children are
    /// assigned in one chained statement and assume onAwake has completed.
    /// </summary>
    private void onLayerChanged(UnityEngine.GameObject oObj, int previousLayer) {
        if (_charInfo != null)
            _charInfo.item.layer                = oObj.layer;

        if (_timeLine != null)
            _timeLine.item.layer                = oObj.layer;

        if (_datePikerCalendar != null)
            _datePikerCalendar.item.layer       = oObj.layer;

        _timeLineLine.item.layer                = _baseItem.item.layer                  =
                                                    _axis.item.layer                    =
                                                 _chart.item.layer                      =
                                                 _datePickerButton.item.layer           =
                                                 _viewSelector.item.layer               =
                                                 _arrowPrev.item.layer                  =
                                                 _arrowNext.item.layer                  =
                                                 _dateLabel.item.layer                  = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize) {
        update_presentation();
    }

    /// <summary>
    /// Same split as for layers: optional controls are null-checked, and the fixed children get the
    /// value through one chained assignment.
    /// </summary>
    private void onTransparencyChanged(float transparency) {
        if (_charInfo != null)
            _charInfo.item.transparency         = transparency;

        if (_timeLine != null)
            _timeLine.item.transparency         = transparency;

        if (_datePikerCalendar != null)
            _datePikerCalendar.item.transparency= transparency;

        _timeLineLine.item.transparency         = _baseItem.item.transparency           =
                                                    _chart.item.transparency            =
                                                    _axis.item.transparency             =
                                                 _datePickerButton.item.transparency    =
                                                 _viewSelector.item.transparency        =
                                                 _arrowPrev.item.transparency           =
                                                 _arrowNext.item.transparency           =
                                                 _dateLabel.item.transparency           = transparency;
    }
    #endregion

    /// <summary>
    /// Lays out every child from the root size. Example: with a 12×6 root and an axis scale of
    /// 0.9×0.9, the axis is 10×5 at x = 1 − 0.5 = 0.5, the chart is 9×4.5 at x = 0.5 + 1 = 1.5, the
    /// square button size is min(0.75, 1.5) = 0.75, and each arrow is (12 − 10)/2 = 1 wide.
    /// </summary>
    private void update_presentation() {
        // The axis receives the date and is updated before its size is read, so its scaleAxis
        // values are current for the chart geometry below.
        _axis.Date = _currentDate;
        _axis.Update();

		// Y positions are negated so children are placed downward from the root's top edge. Axis
		// and chart take slightly decreasing z values so they stack in a fixed order.
		_axis.item.size = new UnityEngine.Vector3(_baseItem.item.size.x / 1.2f, _baseItem.item.size.y / 1.2f);
        _axis.item.transform.localPosition = new UnityEngine.Vector3(
			(_baseItem.item.size.x - _axis.item.size.x) / 2f - _axis.item.size.x * (1 - _axis.scaleAxis.x) / 2,
			-((_baseItem.item.size.y - _axis.item.size.y) / 2f + _axis.item.size.y * (1 - _axis.scaleAxis.y) / 2),
			_baseItem.item.transform.localPosition.z - 0.002f);

        _chart.item.size = new UnityEngine.Vector3(_axis.item.size.x * _axis.scaleAxis.x, _axis.item.size.y * _axis.scaleAxis.y);
        _chart.item.transform.localPosition = new UnityEngine.Vector3(_axis.item.transform.localPosition.x + _axis.item.size.x * (1-_axis.scaleAxis.x), 
                                                                        _axis.item.transform.localPosition.y, 
                                                                        _baseItem.item.transform.localPosition.z - 0.004f);

        // The button size is the smaller of the vertical and horizontal margins left around the
        // chart, so the square buttons fit both ways.
        float size = (_baseItem.item.size.y - _chart.item.size.y) / 2f;
        if ((_baseItem.item.size.y - _chart.item.size.y) / 2f > (_baseItem.item.size.x - _chart.item.size.x) / 2f)
            size = (_baseItem.item.size.x - _chart.item.size.x) / 2f;

        // The date-picker sits at the top-right corner and the view selector at the bottom-right
        // corner; both use the same square size.
        _datePickerButton.item.size = new UnityEngine.Vector3(size, size);
        _datePickerButton.item.transform.localPosition = new UnityEngine.Vector3(_baseItem.item.size.x - _datePickerButton.item.size.x, 
                                                                                    0, 
                                                                                    _axis.item.transform.localPosition.z );

        _viewSelector.item.size = new UnityEngine.Vector3(size, size);
        _viewSelector.item.transform.localPosition = new UnityEngine.Vector3(  _baseItem.item.size.x - _viewSelector.item.size.x, 
                                                                                 -(_baseItem.item.size.y - _viewSelector.item.size.y), 
                                                                                 _datePickerButton.item.transform.localPosition.z  );

        // Both arrows are square, as wide as the horizontal margin beside the axis, and vertically
        // centred at the left and right edges.
        _arrowPrev.item.size = new UnityEngine.Vector3( (_baseItem.item.size.x - _axis.item.size.x) / 2, 
                                                        (_baseItem.item.size.x - _axis.item.size.x) / 2); 
        _arrowPrev.item.transform.localPosition = new UnityEngine.Vector3(0, 
                                                                             -(_baseItem.item.size.y - _arrowPrev.item.size.y) / 2,
                                                                             _axis.item.transform.localPosition.z - 0.001f);

        _arrowNext.item.size = _arrowPrev.item.size;
        _arrowNext.item.transform.localPosition = new UnityEngine.Vector3(_baseItem.item.size.x - _arrowNext.item.size.x, 
                                                                             -(_baseItem.item.size.y - _arrowPrev.item.size.y) / 2,
                                                                             _axis.item.transform.localPosition.z - 0.001f);                                                                                                                                              

        // The label fills the top row left of the date-picker button and is right-anchored in
        // onAwake, so the date text ends next to the button.
        _dateLabel.item.size = new UnityEngine.Vector3(_baseItem.item.size.x - _datePickerButton.item.size.x, size); 
        _dateLabel.item.transform.localPosition = new UnityEngine.Vector3(_baseItem.item.size.x - _dateLabel.item.size.x - _datePickerButton.item.size.x, 
                                                                             0,
                                                                             -0.001f);                                                                          

        // The font is 20% of the label width, capped at 20% of a row height; for example, a 2-unit
        // label gets 0.4 unless that is above the cap.
        float t = _dateLabel.item.size.x * 0.2f;
        if (t > (msUtility.CalculateHeightRow(0) * 0.2f) ) 
            t = msUtility.CalculateHeightRow(0) * 0.2f;

        _dateLabel.text.fontSize = t;
        _dateLabel.text.Update();

        // The layout here is skipped during a drag so it does not snap the handle or the info
        // panel back while they are being moved.
        if (!_isOnDrag) {
            if (_charInfo != null) {
                // The panel size is scaled by the root's lossyScale, and its height is one row per
                // chart series.
                UnityEngine.Vector3 size2 = new UnityEngine.Vector3(_baseItem.item.size.x / 3f * _baseItem.item.transform.lossyScale.x , msUtility.CalculateHeightRow(0) * _chart.chartsCount * _baseItem.item.transform.lossyScale.y);

                _charInfo.item.size = size2; 
                _charInfo.item.transform.localPosition = new UnityEngine.Vector3(   (_baseItem.item.size.x - _charInfo.item.size.x) / 2,
                                                                                    -(_baseItem.item.size.y - _charInfo.item.size.y) / 2,
                                                                                    _axis.zHeight - 0.005f);                                                                                 
            }

            if (_timeLine != null && _timeLineButton != null) {
                // The marker line is two screen pixels wide in world units and as tall as the
                // axis. The handle spans from the root's bottom edge up past the chart area.
                _timeLine.item.size = new UnityEngine.Vector3(syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 2, _axis.item.size.y);
			    _timeLineButton.item.size = new UnityEngine.Vector3(msUtility.CalculateHeightRow(0), _baseItem.item.size.y - _chart.item.size.y + _axis.item.transform.localPosition.y);
                _timeLineButton.item.transform.localPosition = new UnityEngine.Vector3( _chart.item.transform.localPosition.x - (_timeLineButton.item.size.x - _timeLine.item.size.x) / 2,
                                                                                        -_baseItem.item.size.y + _timeLineButton.item.size.y,
                                                                                        _chart.zHeight - 0.005f);
                _timeLine.item.transform.localPosition = new UnityEngine.Vector3(   (_timeLineButton.item.size.x - _timeLine.item.size.x ) / 2,_axis.item.size.y,  
                                                                                     _chart.zHeight  - 0.004f);
            }
        }

        // An open calendar is resized to the camera view on every relayout, which keeps it
        // full-screen after screen changes.
        if (_datePikerCalendar != null) {
            _datePikerCalendar.item.size = new UnityEngine.Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
            _datePikerCalendar.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
            _datePikerCalendar.item.transform.localPosition = new UnityEngine.Vector3(_datePikerCalendar.item.transform.localPosition.x, _datePikerCalendar.item.transform.localPosition.y, -0.065f);
        }

        // selectedItem -1 means no view is chosen; the arrows are hidden because their step size
        // would be undefined.
        if (_viewSelector.selectedItem == -1) {
            _arrowNext.item.isActive =_arrowPrev.item.isActive = false;
        } else {
            _arrowNext.item.isActive =_arrowPrev.item.isActive = true;
        }

        // The baseline is as wide as the chart and a quarter of the handle image's scaled height.
        // It sits half an image above the bottom edge and is hidden with zero size until a
        // timeline exists.
        if (_timeLineButton != null) {
            _timeLineLine.item.isActive = true;
            _timeLineLine.item.size = new UnityEngine.Vector3(_chart.item.size.x, (_timeLineButton.imageLetterBoxSize.y * _timeLineButton.imageScale.y) / 4 );
            _timeLineLine.item.transform.localPosition = new UnityEngine.Vector3(   _chart.item.transform.localPosition.x,  
                                                                                    -_baseItem.item.size.y + _timeLineButton.imageLetterBoxSize.y / 2 + _timeLineLine.item.size.y / 2,                                                                                         
                                                                                     _chart.item.transform.localPosition.z);
        } else {
            _timeLineLine.item.size = UnityEngine.Vector2.zero;
            _timeLineLine.item.isActive = false;
        }
    }

    #region Public

    /// <summary>
    /// An empty string is ignored. Otherwise the timeline is created on first use, the chart series
    /// are built, the axis is configured from the same JSON, and the layout is refreshed.
    /// </summary>
    public void SetData(string jsonData) {
        if (jsonData != string.Empty) {
            if (_timeLine == null) {
                CreateTimeLine();
            }

            _chart.BuildFromJsonData(jsonData);
            SetAxis(jsonData);

            update_presentation();
        }
    }

    /// <summary>
    /// Only the first entry of the top-level "data" array configures the axis. Any parse failure,
    /// missing key or empty array throws and is swallowed, leaving the axis and timeline colours
    /// unchanged.
    /// </summary>
    private void SetAxis(string jsonData) {
        try {    
            Dictionary<string,object> obj =  fastJSON.JSON.Parse(jsonData) as Dictionary<string,object>;
            List<object> data = obj["data"] as List<object>;
            Dictionary<string,object> dataDictionary = (data[0] as Dictionary<string,object>);

            string    name = dataDictionary["name"].ToString();
            string    chara_type = dataDictionary["charttype"].ToString();
            float     min = float.Parse( dataDictionary["min"].ToString());
            float     max = float.Parse( dataDictionary["max"].ToString());

            string    text_color = dataDictionary["text_rgba"].ToString();     
            string    grid_color = dataDictionary["grid_rgba"].ToString();     
            string    axis_color = dataDictionary["axis_rgba"].ToString();     

             // The first six hex digits of the axis colour are kept and the alpha is forced to ff,
             // so "11223380" becomes "112233ff" and the timeline is always drawn opaque.
             string axis_color2 = axis_color.Substring(0, 6) + "ff";
            if (_timeLineButton != null) { 
                
                _timeLineButton.imageColor = syvelinMathUtility.ColorFromHex(axis_color2);
            }

            if (_timeLine != null) { 
                 _timeLine.item.mesh.color = syvelinMathUtility.ColorFromHex(axis_color2);
            }

            // The axis z is placed just off the chart's own zHeight.
            _axis.SetData(name,chara_type, min, max, text_color,grid_color, axis_color, _chart.zHeight - 0.001f);

        } catch (Exception ) {}
    }

    /// <summary>
    /// update_presentation runs before the timeline fields exist, so the first pass lays out
    /// without them. The call at the end places the newly created handle and line.
    /// </summary>
    private void CreateTimeLine() {
        update_presentation();

        //----------------------------------------
        // TimeLineButton

        _timeLineButton = syvelin.Unity.Gui.System.CreateImage();
        _timeLineButton.item.name                           = "_timeLineButton";
        _timeLineButton.item.transform.parent               = _baseItem.item.transform;
        // The handle can be dragged along x only. Its parentNotify is cleared, and its image is
        // letterboxed to the lower centre at 15% scale.
        _timeLineButton.item.isDraggable                    = true;
        _timeLineButton.item.SetDragAxes(true, false, false);
        _timeLineButton.item.transparency                   = _baseItem.item.transparency;
        _timeLineButton.item.layer                          = _baseItem.item.layer;
        _timeLineButton.item.mesh.color                     = new UnityEngine.Color(0, 0, 0, 0);
        _timeLineButton.item.mesh.texture                   = null;
        _timeLineButton.item.mesh.Update();
        _timeLineButton.image                               = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _timeLineButton.letterBox                           = true;
        _timeLineButton.letterBoxAnchor                     = EImageLetterBoxAnchor.LowerCenter;
        _timeLineButton.imageScale                          = new UnityEngine.Vector3(0.15f, 0.15f);

        _timeLineButton.text.text = string.Empty;
        _timeLineButton.text.Update();
        _timeLineButton.Update();

		_timeLineButton.item.selectable.parentNotify = false;
        //----------------------------------------
        // TimeLine
        _timeLine = syvelin.Unity.Gui.System.CreateButton();
        _timeLine.item.name = "_timeLine";
        _timeLine.item.transform.parent = _timeLineButton.item.transform;
        _timeLine.item.transparency = _baseItem.item.transparency;
        _timeLine.item.layer        = _baseItem.item.layer;
        _timeLine.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};
        _timeLine.item.mesh.color   = _timeLineButton.imageColor;
        _timeLine.item.mesh.texture = null;
        _timeLine.item.mesh.Update();
        
        _timeLine.text.text = string.Empty;
        _timeLine.text.Update();

        _timeLine.item.isActive     = false;

        //----------------------------------------
        _timeLineButton.item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if ((_timeLine != null) && (!_timeLine.item.isActive) ) {
                if (_axis.Min != 0 || _axis.Max != 0) {
                    _timeLine.item.isActive = true;
                }
            }
        };
        // Release ends the drag state, destroys the info panel so the next move rebuilds it, and
        // hides the marker line.
        _timeLineButton.item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            _isOnDrag = false;
            if (_charInfo != null) {

                UnityEngine.Object.Destroy(_charInfo.item.gameObject);
                _charInfo = null;
            }

            if (_timeLine != null)
                _timeLine.item.isActive = false;
        };

        // Each move marks the drag as active and rebuilds the panel contents, which creates the
        // panel on the first move.
        _timeLineButton.item.selectionCallbacks.onMoveCallback += delegate(syvelinSelectionManager.SelectionData oData) { 
            _isOnDrag = true;
            updateChartInfo();
        };

        // xInit and xEnd are the handle centre minus and plus the line width. The panel goes to
        // the left of the line when it fits inside the chart, and to the right otherwise.
        _timeLineButton.item.selectionCallbacks.onDragCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            float xInit = _timeLineButton.item.transform.localPosition.x + (_timeLineButton.item.size.x / 2 - _timeLine.item.size.x);
            float xEnd = _timeLineButton.item.transform.localPosition.x + (_timeLineButton.item.size.x / 2 + _timeLine.item.size.x);

            if (xInit - _charInfo.item.size.x > _chart.item.transform.localPosition.x) {    
                _charInfo.item.transform.position = new UnityEngine.Vector3( _timeLine.item.transform.position.x - _charInfo.item.size.x, _charInfo.item.transform.position.y, _charInfo.item.transform.position.z);
                _charInfo.item.transform.localPosition = new UnityEngine.Vector3(_charInfo.item.transform.localPosition.x, _charInfo.item.transform.localPosition.y, _chart.zHeight - 0.02f); 
            } else {
                _charInfo.item.transform.position = new UnityEngine.Vector3( _timeLine.item.transform.position.x, _charInfo.item.transform.position.y, _charInfo.item.transform.position.z);
                _charInfo.item.transform.localPosition = new UnityEngine.Vector3(_charInfo.item.transform.localPosition.x, _charInfo.item.transform.localPosition.y, _chart.zHeight - 0.02f);            
            }
            
            // When the line leaves the chart's horizontal span, the handle is clamped back to the
            // left or right chart edge. The panel is then pinned to the matching chart side.
            bool isInRange = ( (xInit >= _chart.item.transform.localPosition.x) && (xEnd < _chart.item.transform.localPosition.x + _chart.item.size.x) );
            
            if (!isInRange) {
                if (_timeLineButton.item.transform.localPosition.x -  (_timeLineButton.item.size.x - _timeLine.item.size.x) / 2 < _chart.item.transform.localPosition.x) {
                    _timeLineButton.item.transform.localPosition = new UnityEngine.Vector3( _chart.item.transform.localPosition.x - (_timeLineButton.item.size.x - _timeLine.item.size.x) / 2,_timeLineButton.item.transform.localPosition.y, _timeLineButton.item.transform.localPosition.z);
                } else if ((_timeLineButton.item.transform.localPosition.x + _timeLineButton.item.size.x)  > (_chart.item.transform.localPosition.x  + _chart.item.size.x)) {
                    _timeLineButton.item.transform.localPosition = new UnityEngine.Vector3( _chart.item.transform.localPosition.x + _chart.item.size.x - (_timeLineButton.item.size.x - _timeLine.item.size.x) / 2, _timeLineButton.item.transform.localPosition.y, _timeLineButton.item.transform.localPosition.z);
                }

                
                if (_charInfo != null) { 
                    if (xInit - _charInfo.item.size.x > _chart.item.transform.localPosition.x) { 
                        _charInfo.item.transform.localPosition = new UnityEngine.Vector3(_chart.item.size.x - _charInfo.item.size.x, _charInfo.item.transform.localPosition.y, _chart.zHeight - 0.02f);
                    } else {
                        _charInfo.item.transform.localPosition = new UnityEngine.Vector3(0, _charInfo.item.transform.localPosition.y, _chart.zHeight - 0.02f);                                                                  
                    }
                }
            }
        };

        update_presentation();
    }

    /// <summary>
    /// Does nothing before onAwake, because the button does not exist yet.
    /// </summary>
    public void SetDatePickerButton(UnityEngine.Texture2D texture, UnityEngine.Color32 textureColor, UnityEngine.Vector3 textureSize, UnityEngine.Vector3 textureOffset, UnityEngine.Vector2 contentSize) {
        if (_datePickerButton != null) {
            _datePickerButton.image             = texture;
            _datePickerButton.imageTextureSize  = textureSize;
            _datePickerButton.imageTextureOffset= textureOffset;
            _datePickerButton.imageColor        = textureColor;
            _datePickerButton.letterBoxContentSize = contentSize;
            _datePickerButton.Update();
        }
    }

    /// <summary>
    /// Maps the handle position to a fraction pos of the chart width. It rebuilds the panel rows as
    /// a time label plus one value row per series, then moves the panel vertically to the average
    /// peak height.
    /// </summary>
    private void updateChartInfo() {
        float xInit = _timeLineButton.item.transform.localPosition.x + (_timeLineButton.item.size.x / 2 - _timeLine.item.size.x);
        float delta = xInit - _chart.item.transform.localPosition.x; 

        // The panel is a child of the chart, which makes its local coordinates chart-relative. It
        // is kept hidden when the axis range is 0..0.
        if (_charInfo == null) {
            _charInfo = msFactory.CreateChartInfo(string.Empty);
            _charInfo.item.name = "_chartInfo";
            _charInfo.item.transform.parent = _chart.item.transform;
            _charInfo.item.layer = _baseItem.item.layer;
            _charInfo.item.transparency = _baseItem.item.transparency;
            UnityEngine.Vector3 size = new UnityEngine.Vector3(_baseItem.item.size.x/3 * _baseItem.item.transform.lossyScale.x, msUtility.CalculateHeightRow(0) * _chart.chartsCount * _baseItem.item.transform.lossyScale.y);

            _charInfo.item.size = size;
            _charInfo.Update();                        
            
            if (_axis.Min == 0 && _axis.Max == 0) {
                _charInfo.item.isActive = false;
            }

            _charInfo.item.transform.position = new UnityEngine.Vector3(_timeLine.item.transform.position.x, _charInfo.item.transform.position.y, _charInfo.item.transform.position.z);

        }

        // pos is 0 at the chart's left edge and 1 at its right edge; Unity's Lerp clamps it to
        // that range below.
        float pos = delta / _chart.item.size.x;

        if (_charInfo != null) { 
            _charInfo.RemoveAllRow();
        }
        
        string val = string.Empty;

        int min;
        int max;

        // Each axis type maps to a unit range: days of year, hours, days of month or days of week.
        // Any other type yields -1..-1 and no time row.
        switch (_axis.AxisType) {
        case Assets.ms.Extension.EAxisXType.Annual: min = 0; max = 365;
            break;
        case Assets.ms.Extension.EAxisXType.Daily: min = 0; max = 24;
            break;
        case Assets.ms.Extension.EAxisXType.Monthly: min = 0; max = 31;
            break;
        case Assets.ms.Extension.EAxisXType.Weekly: min = 0; max = 7;
            break;
        default: { min= -1; max= -1; }
            break;
        }

        //annual 0 - 365 oppure 0 - 366
        //daily 0 - 24
        //monthly 0 - 31
        //weekly 0 - 7

        float currentDelta = UnityEngine.Mathf.Lerp(min, max, UnityEngine.Mathf.Lerp(_chart.minZoom, _chart.maxZoom, pos));

        switch (_axis.AxisType) {
        case Assets.ms.Extension.EAxisXType.Annual: 
            // The value is read as a day of the year counted from 1 January; day 40.3 truncates to
            // 40, and adding 39 days lands in the second month.
            DateTime d = (new DateTime(_currentDate.Year, 1, 1)).AddDays((int)currentDelta - 1);
            string m = oCultureInfo.DateTimeFormat.AbbreviatedMonthNames[d.Month - 1];
            val = m + " " + d.Year;
            _charInfo.addRow("Date", UnityEngine.Color.white, val, UnityEngine.Color.white);
            break;
        case Assets.ms.Extension.EAxisXType.Daily:
            // The fraction of an hour is spread over 0..59, so 12.5 gives 29.5 minutes, shown as
            // "12:29".
            float minutes = UnityEngine.Mathf.Lerp(0, 59, (float)(currentDelta - Math.Truncate(currentDelta)));
            val = ((int)currentDelta).ToString() + ":" + ((int)minutes).ToString("D2");
            _charInfo.addRow("Time", UnityEngine.Color.white, val, UnityEngine.Color.white);
            break;
        case Assets.ms.Extension.EAxisXType.Monthly:
            val = ((int)currentDelta + 1).ToString();
            // A row is added only for days that exist in the current month; in a 28-day month,
            // 28.4 truncates to 28 and adds nothing.
            if (Math.Truncate(currentDelta) < DateTime.DaysInMonth(_currentDate.Year, _currentDate.Month)) 
                _charInfo.addRow("Date", UnityEngine.Color.white, val, UnityEngine.Color.white);
            break;
        case Assets.ms.Extension.EAxisXType.Weekly:
            // The index is clamped to 6, so the right edge (7) shows the last entry, Sunday.
            val = weekNames[Math.Min((int)currentDelta, weekNames.Length - 1)];
            _charInfo.addRow("Date", UnityEngine.Color.white, val, UnityEngine.Color.white);
            break;
        }
        
        if (_chart.chartsCount > 0 ) {
            float y = 0;
            for (int i = 0; i < _chart.chartsCount; i++) {
                // SetCurrentChart must come before reading minZoom/maxZoom and values, because
                // those are taken from the selected series.
                _chart.SetCurrentChart(i);

                UnityEngine.Vector2 c = new UnityEngine.Vector2(_chart.minZoom, _chart.maxZoom);
                float zoom = UnityEngine.Mathf.Lerp(c.x, c.y, pos);
                
                List<syvelinGui3dMeshChartData> lc = _chart.GetChartValueAtDelta(zoom);
                
                // Visibility is rewritten for each chart, so a later chart's result replaces an
                // earlier one. Showing also requires a non-zero axis range.
                if (lc.Count == 0) {
                    _charInfo.item.isActive = false;
                } else {
                    if (_axis.Min != 0 || _axis.Max != 0) { 
                        _charInfo.item.isActive = true;
                    }
                }

                float[] l = new float[lc.Count];

                for (int j = 0; j < lc.Count; j++) {
                    string value = System.Math.Round(lc[j].y, 2).ToString();
                    _charInfo.addRow(lc[j].name, lc[j].color, value, UnityEngine.Color.white);

                    // Each value is normalised into the axis range. Only the highest normalised
                    // value of each chart is summed into y.
                    l[j] = syvelinMathUtility.NormalizedValueInRange(lc[j].y, _axis.Min, _axis.Max);
                }

                float max2 = l.Length == 0 ? 0 : l.Max();
                y+=max2; 
            }

            // y becomes the average peak across charts. Example: y 0.75 on a chart 4 high gives
            // pos1.y = −1, leaving 3 units below.
            y /= (_chart.chartsCount > 0 ? _chart.chartsCount : 1);

            UnityEngine.Vector3 pos1 = UnityEngine.Vector3.zero;

            pos1.y = -(1 - y) * _chart.item.size.y;
            
            float delta1 = _chart.item.size.y - -pos1.y;

            // If the panel is taller than the space below that point, it is pinned so its bottom
            // meets the chart's bottom. Its world height is converted back to local units through
            // lossyScale.
            if (delta1 < _charInfo.item.size.y) {
                pos1.y = -(_chart.item.size.y - _charInfo.item.size.y / _charInfo.item.transform.lossyScale.y);
            }

            pos1.x = _charInfo.item.transform.localPosition.x;
            pos1.z = _chart.zHeight - 0.02f;

            // The vertical move is skipped for a 0..0 axis, where the normalised values carry no
            // meaning.
            if (_axis.Min != 0 || _axis.Max != 0) { 
                _charInfo.item.transform.localPosition = pos1;
            }
        }
    }

    /// <summary>
    /// Tints both arrow icons and the date text; the other controls keep their colours.
    /// </summary>
    public void SetColor(UnityEngine.Color32 color) {
        _arrowNext.item.mesh.color = color;
        _arrowPrev.item.mesh.color = color;
        _dateLabel.text.color = color;

        _arrowNext.item.mesh.Update();
        _arrowPrev.item.mesh.Update();
        _dateLabel.text.Update();
    }

    #endregion
}
