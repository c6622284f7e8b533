/*
 * Controller for a row-like 3D GUI item. onAwake builds a base item with child meshes for text, a
 * feedback bar, a submenu arrow, a timer icon and a line chart, and hooks into its screen, size,
 * layer, transparency, click, long-down and gesture callbacks. update_presentation lays those
 * children out for the item's visual style (row, icon or summary), then applies the hide and
 * disable transparency rules. It runs on Update, on screen or size changes, and after SetOptions.
 * In row style, option images from SetOptions sit past the row's right edge. A left swipe slides
 * the row left to reveal them, and a right swipe slides it back. onAwake must run before any
 * member that touches the child meshes.
 */
using UnityEngine;
using System.Collections.Generic;
using syvelin.Unity.Gui;

public class syvelinGui3dEveRowProController : syvelinIGui3dEveRowProController, syvelinIGui3dBaseController
{
	private MonoBehaviour _behaviour;
	private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinGui3dMesh _feedbackBar;
    private syvelinGui3dMesh _arrowSubMenu;
    private syvelinGui3dMesh _timerIcon;

    private syvelinGui3dMeshChart _lines;

    /// <summary>
    /// The two endpoints of the single line drawn by _lines; update_presentation rewrites them on
    /// every layout pass.
    /// </summary>
    private Vector3[] _linesPoints = new Vector3[2];
    /// <summary>
    /// Colours for the two line points, both filled from the skin's line colour in onAwake.
    /// </summary>
    private Color[] _linesColors = new Color[2];

    /// <summary>
    /// Option images appended by SetOptions; a list index is also the option's horizontal slot to
    /// the right of the row.
    /// </summary>
    private List<syvelinIGui3dEveImageProController> options = new List<syvelinIGui3dEveImageProController>();

    /// <summary>
    /// Tracks whether the swipe options are tucked away (true) or revealed (false); Show and Hide
    /// flip it. It is separate from _isHide, which only drives transparency.
    /// </summary>
    private bool isHide = true;
	/// <summary>
	/// Set true when a slide clip starts and false in its end callback.
	/// </summary>
	private bool isOnAnimation;
	private bool _ignoreTextOffset;
    private bool _forceCircleBackground;
    private bool _letterBoxFeedbackBar;
    private bool _isMapStyle;
    /// <summary>
    /// When true, update_presentation marks every part transparent and gives the text a
    /// transparency of 1.
    /// </summary>
    private bool _isHide;
    /// <summary>
    /// When true and the row is not hidden, update_presentation raises each child's transparency to
    /// at least 0.5.
    /// </summary>
    private bool _isDisable;
    /// <summary>
    /// Local z offset of the child parts, taken from the offset used in onAwake (-0.007); the arrow
    /// and timer are placed relative to it.
    /// </summary>
    private float _zHeight;
    private bool _withoutBackground;
    private bool _withTimerBackground;
    /// <summary>
    /// Starts true, so swipe gestures do nothing until a caller clears it.
    /// </summary>
    private bool _ignoreOptions=true;
    private syvelinGui3dEveRowProEvent _onShowOptions;
    private syvelinGui3dEveRowProEvent _onHideOptions;
    private syvelinGui3dEveRowProEvent _onClickedCallback;
    private syvelinGui3dEveRowProEvent _onLongDownCallback;
    private syvelinGui3dEveRowProSwipeEvent _onOptionElementClicked;

    /// <summary>
    /// Percentage of the row width, measured from its left edge, that accepts clicks in row style.
    /// The default of 50 matches the 0.5 text overflow scale set in onAwake.
    /// </summary>
    private float _percentualAreaRegion = 50;

    private bool _customFont;

    /// <summary>
    /// Only applied in icon style when neither the timer background nor the no-background option is
    /// set.
    /// </summary>
    private Color32 _backgroundColor = syvelinGui3dSystem.skin.itemBackgroundColor;

    #region Properties
    public bool ignoreTextOffset { get { return _ignoreTextOffset; } set { _ignoreTextOffset = value; } }
    public bool ignoreOptions { get { return _ignoreOptions; } set { _ignoreOptions = value; } }
    public bool forceCircleBackground { get { return _forceCircleBackground; } set { _forceCircleBackground = value; } }
    public bool LetterBoxFeedbackBar { get { return _letterBoxFeedbackBar; } set { _letterBoxFeedbackBar = value; } }
    
    /// <summary>
    /// The setter pushes the new scale into the text, re-renders it, and resyncs the click region
    /// from its x value. For example, an x of 0.7 makes clicks on the left 70% of the row count.
    /// </summary>
    public Vector3 overflowScale { get { return _textItem.overflowScale; } set { _textItem.overflowScale = value; _textItem.Update(); _percentualAreaRegion = _textItem.overflowScale.x *100; } }
    public bool isMapStyle { get; set; }
    /// <summary>
    /// True means the line chart is emptied; this reads and writes the chart's isEmpty flag.
    /// </summary>
    public bool disableLines { get { return _lines.isEmpty; } set { _lines.isEmpty = value; } }
    public bool IsHide { get { return _isHide; } set { _isHide = value; } }
    public bool IsDisable { get { return _isDisable; } set { _isDisable = value; } }

    /// <summary>
    /// Passes straight through to the base item's selection callbacks; onAwake starts it as false.
    /// </summary>
    public bool enableLongDown{ get { return _baseItem.selectionCallbacks.enableLongDown; } set { _baseItem.selectionCallbacks.enableLongDown = value; } }
    public Color32 backgroundColor { get { return _backgroundColor; } set { _backgroundColor = value; } }
    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }

    public float zHeight { get { return _zHeight; } }

    /// <summary>
    /// Setting the label changes the text mesh content; the next layout pass re-renders it.
    /// </summary>
    public string label { get { return _textItem.text; } set { _textItem.text = value; } }
    public bool isFeedbackBarVisible 
    { 
        get { return _feedbackBar.gameObject.activeSelf; }
        set { _feedbackBar.gameObject.SetActive(value); }
    }

    public bool isArrowSubMenuVisible
    {
        get { return _arrowSubMenu.gameObject.activeSelf; }
        // Only applied in row style; in other styles the assignment is ignored and the arrow keeps
        // its current state.
        set { if (item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle) { _arrowSubMenu.gameObject.SetActive(value); } }
    }

    public float PercentualAreaRegion
    {
        get { return _percentualAreaRegion; }
        set { _percentualAreaRegion = value; }
    }

    public bool withoutBackground
    {
        get { return _withoutBackground; }
        set { _withoutBackground = value; }
    }
    public bool withTimerBackground
    {
        get { return _withTimerBackground; }
        set { _withTimerBackground = value; }
    }

    public bool isTimed
    {
        // The getter uses activeInHierarchy, so it reports false while the row itself is inactive
        // even if the icon's own flag is on. Icon and summary layout passes deactivate the icon
        // again.
        get { return _timerIcon.gameObject.activeInHierarchy; }
        set { if (_timerIcon != null) { _timerIcon.gameObject.SetActive(value); } }
    }

    public syvelinGui3dEveRowProEvent onShowOptions { get { return _onShowOptions; } set { _onShowOptions = value; } }
    public syvelinGui3dEveRowProEvent onHideOptions { get { return _onHideOptions; } set { _onHideOptions = value; } }
    public syvelinGui3dEveRowProEvent onClickedCallback { get { return _onClickedCallback; } set { _onClickedCallback = value; } }
    /// <summary>
    /// Assigning this also turns long-down detection on, even when the assigned value is null.
    /// </summary>
    public syvelinGui3dEveRowProEvent onLongDownCallback { get { return _onLongDownCallback; } set { _baseItem.selectionCallbacks.enableLongDown = true; _onLongDownCallback = value; } }
    public syvelinGui3dEveRowProSwipeEvent onOptionElementClicked { get { return _onOptionElementClicked; } set { _onOptionElementClicked = value; } }


    public bool customFont { get { return _customFont; } set { _customFont = value; } }
    #endregion

    /// <summary>
    /// Re-runs the full layout for the current visual style on each call.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    #region syvelinIGui3dBaseController implementation

    /// <summary>
    /// Builds the base item first, because every child below is parented to its transform and sized
    /// from its size.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject go = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        // Binds the item to this GameObject and its BoxCollider, with this controller as owner.
        _baseItem.Init(go, go.GetComponent<BoxCollider>(), this,0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        _baseItem.selectionCallbacks.onClickedCallback += onClicked;
        // Long-down starts disabled; the lambda below forwards long-down selections to
        // _onLongDownCallback only when one is set.
        _baseItem.selectionCallbacks.enableLongDown = false;
        _baseItem.selectionCallbacks.onLongDownCallback += (syvelinSelectionManager.SelectionData oData) =>
        {
             if (_onLongDownCallback != null)
                    {
                        _onLongDownCallback(this);
                    }

        };

        // Initial background comes from the skin; update_presentation may later replace texture
        // and colour depending on style and background flags.
        _baseItem.mesh.color = syvelinGui3dSystem.skin.eveBackgroundColorB;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.eveBackgroundTexture;
        _baseItem.isGesturable = false;


        // Swipes only act when options are enabled, the item is in row style and at least one
        // option exists. A left swipe while tucked fires onShowOptions and then Show; a right
        // swipe while revealed fires onHideOptions and then Hide.
        _baseItem.onGestureCallback += (syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture) =>
        {
            if (!ignoreOptions && item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle && options.Count > 0)
            {
				
                if (eGesture == syvelinGestureCallbacks.EGesture.Left)
                {
                    if (isHide == true)
                    {
                        if (_onShowOptions != null)
                        {
                            _onShowOptions(this);
                        }
                        Show();
                    }
                }
                else if (eGesture == syvelinGestureCallbacks.EGesture.Right)
                {
                    if (isHide == false)
                    {
                        if (_onHideOptions != null)
                        {
                            _onHideOptions(this);
                        }
                        Hide();
                    }
                }
            }
        };

        // Every child mesh uses render order 0 and the same local offset of -0.007 on z from the
        // base item.
        System.Int32 iOrder = 0;
        Vector3 vRelativePosition = new Vector3(0, 0, -0.007f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        // Placeholder text that stays until label is assigned.
        _textItem.text = "test";
        _textItem.color = syvelinGui3dSystem.skin.textColor;
        _textItem.transform.parent = go.transform;
        _textItem.transform.localPosition = vRelativePosition;
        _textItem.anchor = TextAnchor.MiddleLeft;
        _textItem.overflow = false;
        // Text wraps within half the row width, which matches the default 50% click region.
        _textItem.overflowScale = new Vector3(0.5f,1);
        _textItem.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

        GameObject feedbackBar = new GameObject("_feedbackBar");
        feedbackBar.transform.parent = item.transform;
        feedbackBar.transform.localPosition = vRelativePosition;
        _feedbackBar = new syvelinGui3dMesh(iOrder);
        _feedbackBar.Init(feedbackBar);
        _feedbackBar.color = syvelinGui3dSystem.skin.eveFeedbackColor;
        _feedbackBar.size = item.size;
        // The feedback bar stays inactive until isFeedbackBarVisible is set.
        _feedbackBar.gameObject.SetActive(false);
        _feedbackBar.Update();

        GameObject arrowSubMenu = new GameObject("_arrowSubMenu");
        arrowSubMenu.transform.parent = item.transform;
        arrowSubMenu.transform.localPosition = vRelativePosition;
        _arrowSubMenu = new syvelinGui3dMesh(iOrder);
        _arrowSubMenu.Init(arrowSubMenu);
        _arrowSubMenu.color = Color.white;
        _arrowSubMenu.texture = syvelinGui3dSystem.skin.icons.texture;
        // The icon atlas entry packs texture size in x,y and texture offset in z,w, unpacked in
        // the next two assignments.
        Vector4 vAux = syvelinGui3dSystem.skin.icons.Get("arrow_right");

        _arrowSubMenu.textureSize = new Vector2(vAux.x, vAux.y);
        _arrowSubMenu.textureOffset = new Vector2(vAux.z, vAux.w);
        _arrowSubMenu.size = item.size;
        _arrowSubMenu.gameObject.SetActive(false);
        _arrowSubMenu.Update();

        GameObject timerIcon = new GameObject("_timerIcon");
        timerIcon.transform.parent = item.transform;
        timerIcon.transform.localPosition = vRelativePosition;
        _timerIcon = new syvelinGui3dMesh(iOrder);
        _timerIcon.Init(timerIcon);
        _timerIcon.color = Color.white;
        _timerIcon.texture = syvelinGui3dSystem.skin.eveTimerTexture;
        _timerIcon.size = item.size;
        _timerIcon.gameObject.SetActive(false);
        // Overrides the white set above with half-alpha white, so the timer icon draws at 50%
        // opacity.
        _timerIcon.color = new Color(1, 1, 1, 0.50f);
        _timerIcon.Update();


        _lines = new syvelinGui3dMeshChart(iOrder);
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = go.transform;
        _lines.gameObject.transform.localPosition = vRelativePosition;
        // Turns the chart 90 degrees about z, so the points set in update_presentation are in the
        // chart's rotated frame.
        _lines.gameObject.transform.Rotate(new Vector3(0, 0, 90));
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.white;
            

        // Both line points get the same skin colour and start at the origin until the first layout
        // pass.
        for (int i=0; i < _linesColors.Length;i++)
        {
            _linesColors[i]=syvelinGui3dSystem.skin.eveLineColor;
            _linesPoints[i] = Vector3.zero;
        }

        // Saved so layout passes can place the arrow and timer at the same depth offset as the
        // other children.
        _zHeight = vRelativePosition.z;


    }

    /// <summary>
    /// Releases the child meshes in reverse creation order, ending with the base item they are
    /// parented to.
    /// </summary>
    public void onDestroy()
    {
        _lines.Term();
        _timerIcon.Term();
        _arrowSubMenu.Term();
        _feedbackBar.Term();
        _textItem.Term();
        _baseItem.Term();
    }

    #endregion

    #region Callbacks

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the item's new layer onto every option and child so they render and hit-test on the
    /// same layer as the row.
    /// </summary>
    private void onLayerChanged(GameObject oObj, System.Int32 previousLayer)
    {
        foreach (syvelinIGui3dEveImageProController option in options)
        {
            option.item.layer = oObj.layer;
        }
        _textItem.gameObject.layer = oObj.layer;
        _arrowSubMenu.gameObject.layer = oObj.layer;
        _timerIcon.gameObject.layer = oObj.layer;
        _lines.gameObject.layer = oObj.layer;
        _feedbackBar.gameObject.layer = oObj.layer;


    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Options copy the base item's current transparency, while the children take the value passed
    /// to the callback.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        foreach (syvelinIGui3dEveImageProController option in options)
        {
            option.item.transparency = _baseItem.transparency;
        }
        _textItem.transparency = transparency;
        _arrowSubMenu.transparency = transparency;
        _timerIcon.transparency = transparency;
        _lines.transparency = transparency;
        _feedbackBar.transparency = transparency;

    }

    #endregion

    /// <summary>
    /// Lays out every child for the current visual style, then applies transparency. Row height
    /// comes from msUtility.CalculateHeightRow. For a row height of 0.1, the font size is 0.03 and
    /// the text offset is 0.04.
    /// </summary>
    private void update_presentation()
    {

        switch (item.eVisualStyle)
        {
            // Row style shows text, a thin feedback strip, arrow, timer, line and options. It does
            // not reactivate children that icon or summary style deactivated.
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    //text
                    Vector3 vSize = _baseItem.size;
                    _textItem.containerSize = vSize;
                    if (!customFont)
                    {
                        _textItem.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.30f;
                    }
                    // With ignoreTextOffset set, the text keeps whatever offset it already had.
                    if (!_ignoreTextOffset)
                    {
                        _textItem.offset = new Vector3(msUtility.CalculateHeightRow(0.0f) * 0.40f, 0, 0);
                    }
                    _textItem.Update();
                   

                    //feedback
                    _feedbackBar.texture = null;
                    // A 0.005-wide strip covering the full row height, with no texture.
                    _feedbackBar.size = new Vector3(0.005f, vSize.y);
                    _feedbackBar.Update();

                    //arrow
                    _arrowSubMenu.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
                    _arrowSubMenu.scale = new Vector3(0.5f, 0.5f);
                    // Since the arrow size equals the text offset, the x term is zero: 0.04/4 -
                    // 0.04/4 = 0. The y value moves the arrow up from -height/2 by half its own
                    // size.
                    _arrowSubMenu.gameObject.transform.localPosition = new Vector3((_textItem.offset.x / 4) - (_arrowSubMenu.size.x / 4), (-vSize.y / 2)+(_arrowSubMenu.size.y/2), _zHeight);

                    _arrowSubMenu.Update();

                    //timer
                    _timerIcon.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
                    _timerIcon.scale = new Vector3(0.6f, 0.6f);
                    // Placed at x 0 and 0.001 further along z than the other children.
                    _timerIcon.gameObject.transform.localPosition = new Vector3(0, -(_baseItem.size.y-_timerIcon.size.y), _zHeight - 0.001f);
                    _timerIcon.Update();


                    //lines
                    _linesPoints[0].x = 0;
                    // The points span x from 0 to the item width at y = -height, in the chart's
                    // own frame.
                    _linesPoints[1].x = _baseItem.size.x;
                    _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
                    _lines.SetMixedLine(_linesPoints, _linesColors);
                    _lines.Update();
                    
                    //options
                    int sign = 0;
                    // The option at index i sits at x = width + i × rowHeight. With width 1 and
                    // row height 0.1, the third option (i = 2) lands at 1.2. Each option is
                    // rowHeight wide and as tall as the row.
                    foreach (syvelinIGui3dEveImageProController item in options)
                    {

                        item.item.size = new Vector3(msUtility.CalculateHeightRow(0.0f), _baseItem.size.y);
                        item.item.transform.localPosition = new Vector3(_baseItem.size.x + (msUtility.CalculateHeightRow(0.0f) * sign), 0, -0.001f);
                        item.imageScale = new Vector3(0.5f, 0.5f);
                        sign++;
                    }
                    _baseItem.mesh.texture = syvelinGui3dSystem.skin.eveBackgroundTexture;
                    _baseItem.mesh.Update();
                }
                break;

            // Icon style draws only the background and the feedback circle: it deactivates text,
            // arrow, timer, line and options. Setting isTimed or the arrow has no visible effect
            // here after a layout pass.
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    // p is a quarter of the item's larger side. For a 0.4 × 0.2 item, p = 0.1.
                    float p = _baseItem.size.x / 4;
                    if (_baseItem.size.x < _baseItem.size.y)
                    {
                        p = _baseItem.size.y / 4;
                    }

                    //text
                    Vector3 vSize = _baseItem.size;
                    _textItem.containerSize = vSize;
                    if (!customFont)
                    {
                        _textItem.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.30f;
                    }
                    _textItem.offset = new Vector3(msUtility.CalculateHeightRow(0.0f) * 0.40f, 0, 0);
                    _textItem.Update();


                    //feedback
                    _feedbackBar.texture = syvelinGui3dSystem.skin.eveCircleEmptyBackground;
                    // The feedback uses a circle texture over the whole item; letterbox mode asks
                    // CalculateScale for a 0.75 fit, otherwise scale is 1.
                    _feedbackBar.size = new Vector3(_baseItem.size.x, _baseItem.size.y, 0);
                    if (_letterBoxFeedbackBar)
                    {
                        _feedbackBar.scale = msUtility.CalculateScale(_feedbackBar.size, 0.75f);
                    }
                    else
                    {
                        _feedbackBar.scale =Vector3.one;
                    }
                    _feedbackBar.Update();

                    //arrow
                    _arrowSubMenu.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
                    _arrowSubMenu.scale = new Vector3(0.5f, 0.5f);
                    _arrowSubMenu.gameObject.transform.localPosition = new Vector3((_textItem.offset.x / 4) - (_arrowSubMenu.size.x / 4), (-vSize.y / 2) + (_arrowSubMenu.size.y / 2), _zHeight);

                    _arrowSubMenu.Update();

                    //timer
                    _timerIcon.size = new Vector3(p, p);
                    _timerIcon.scale = new Vector3(0.6f, 0.6f);
                    // Centres the icon horizontally: for width 0.4 and p 0.1, x = (0.4 - 0.1) / 2
                    // = 0.15.
                    _timerIcon.gameObject.transform.localPosition = new Vector3((_baseItem.size.x-_timerIcon.size.x)/2, -(_baseItem.size.y - _timerIcon.size.y), _zHeight -0.001f);
                    _timerIcon.Update();


                    //lines
                    _linesPoints[0].x = 0;
                    _linesPoints[1].x = _baseItem.size.x;
                    _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
                    _lines.SetMixedLine(_linesPoints, _linesColors);
                    _lines.Update();
                    
                    //options
                    int sign = 0;
                    foreach (syvelinIGui3dEveImageProController item in options)
                    {

                        item.item.size = new Vector3(msUtility.CalculateHeightRow(0.0f), _baseItem.size.y);
                        item.item.transform.localPosition = new Vector3(_baseItem.size.x + (msUtility.CalculateHeightRow(0.0f) * sign), 0, -0.001f);
                        item.item.mesh.scale = msUtility.CalculateScale(item.item.size, 0.75f);
                        sign++;
                        item.item.isActive = false;
                    }

                    _textItem.gameObject.SetActive(false);
                    _arrowSubMenu.gameObject.SetActive(false);
                    _timerIcon.gameObject.SetActive(false);
                    _lines.gameObject.SetActive(false);

                    // The timer background takes priority and uses the eve texture and colour B.
                    // Otherwise the mesh is emptied when withoutBackground is set, or given the
                    // item texture. Either non-timer branch then takes backgroundColor.
                    if (!_withTimerBackground)
                    {
                        if (_withoutBackground)
                        {
                            _baseItem.mesh.texture = null;
                            _baseItem.mesh.isEmpty = true;
                        }
                        else
                        {
                            _baseItem.mesh.isEmpty = false;
                            _baseItem.mesh.gameObject.SetActive(true);
                            _baseItem.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
                            _baseItem.mesh.textureSize = new Vector2(1, 1);
                        }
                        _baseItem.mesh.color = _backgroundColor;
                    }
                    else
                    {
                        _baseItem.mesh.texture = syvelinGui3dSystem.skin.eveBackgroundTexture;
                        _baseItem.mesh.isEmpty = false;
                        _baseItem.mesh.color = syvelinGui3dSystem.skin.eveBackgroundColorB;
                    }
                    _baseItem.mesh.Update();

                }
                break;

            // Summary style sets the background first, then lays out children only to deactivate
            // most of them, like icon style.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    if (!_withTimerBackground)
                    {
                        if (_withoutBackground)
                        {
                            _baseItem.mesh.texture = null;
                            _baseItem.mesh.isEmpty = true;
                        }
                        else if (_forceCircleBackground)
                        {
                            _baseItem.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
                        }
                        else
                        {
                            _baseItem.mesh.isEmpty = false;
                            _baseItem.mesh.gameObject.SetActive(true);
                            _baseItem.mesh.texture = syvelinGui3dSystem.skin.eveBackgroundTexture;
                            _baseItem.mesh.textureSize = new Vector2(1, 1);
                        }
                    }
                    else
                    {
                        _baseItem.mesh.texture = syvelinGui3dSystem.skin.eveBackgroundTexture;
                        _baseItem.mesh.isEmpty = false;
                        _baseItem.mesh.color = syvelinGui3dSystem.skin.eveBackgroundColorB;
                    }
                    _baseItem.mesh.Update();

                    //text
                    Vector3 vSize = _baseItem.size;
                    _textItem.containerSize = vSize;
                    if (!customFont)
                    {
                        _textItem.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.30f;
                    }
                    _textItem.offset = new Vector3(msUtility.CalculateHeightRow(0.0f) * 0.40f, 0, 0);
                    _textItem.Update();


                    //feedback
                    _feedbackBar.texture = null;
                    // A 0.010-wide strip, twice the row-style width, with no texture.
                    _feedbackBar.size = new Vector3(0.010f, vSize.y, 0);
                    _feedbackBar.Update();

                    //arrow
                    _arrowSubMenu.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
                    _arrowSubMenu.scale = new Vector3(0.5f, 0.5f);
                    _arrowSubMenu.gameObject.transform.localPosition = new Vector3((_textItem.offset.x / 4) - (_arrowSubMenu.size.x / 4), (-vSize.y / 2) + (_arrowSubMenu.size.y / 2), _zHeight);

                    _arrowSubMenu.Update();

                    //timer
                    _timerIcon.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
                    _timerIcon.scale = new Vector3(0.6f, 0.6f);
                    _timerIcon.gameObject.transform.localPosition = new Vector3(0, -(_baseItem.size.y - _timerIcon.size.y), _zHeight - 0.001f);
                    _timerIcon.Update();
                    

                    //lines
                    _linesPoints[0].x = 0;
                    _linesPoints[1].x = _baseItem.size.x;
                    _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
                    _lines.SetMixedLine(_linesPoints, _linesColors);
                    _lines.Update();
                    
                    //options
                    int sign = 0;
                    foreach (syvelinIGui3dEveImageProController item in options)
                    {

                        item.item.size = new Vector3(msUtility.CalculateHeightRow(0.0f), _baseItem.size.y);
                        item.item.transform.localPosition = new Vector3(_baseItem.size.x + (msUtility.CalculateHeightRow(0.0f) * sign), 0, -0.001f);
                        sign++;
                        item.item.isActive = false;
                    }

                    _textItem.gameObject.SetActive(false);
                    _arrowSubMenu.gameObject.SetActive(false);
                    _timerIcon.gameObject.SetActive(false);
                    _lines.gameObject.SetActive(false);
                }
                break;
        }

        

        // Hiding flags every part transparent and sets text transparency to 1; showing clears the
        // flags and resets the text to 0 before the block below.
        if (_isHide)
        {
            _baseItem.mesh.isTrasparent = true;
            _textItem.transparency = 1f;
            _feedbackBar.isTrasparent = true;
            _arrowSubMenu.isTrasparent = true;
            _timerIcon.isTrasparent = true;
            _lines.isTrasparent = true;
        }
        else
        {
            _baseItem.mesh.isTrasparent = false;
            _textItem.transparency= 0f;
            _feedbackBar.isTrasparent = false;
            _arrowSubMenu.isTrasparent = false;
            _timerIcon.isTrasparent = false;
            _lines.isTrasparent = false;
        }

        // When disabled, children take at least 0.5 transparency: a base of 0.2 gives 0.5, while
        // 0.8 stays 0.8. When hidden, neither branch runs and the values set above remain.
        if (_isDisable && !_isHide)
        {
            _textItem.transparency = Mathf.Max(0.5f, _baseItem.transparency);
            _feedbackBar.transparency = Mathf.Max(0.5f, _baseItem.transparency);
            _arrowSubMenu.transparency = Mathf.Max(0.5f, _baseItem.transparency);
            _timerIcon.transparency = Mathf.Max(0.5f, _baseItem.transparency);
            _lines.transparency = Mathf.Max(0.5f, _baseItem.transparency);
        }
        else if (!_isHide)
        {
            _textItem.transparency = _baseItem.transparency;
            _feedbackBar.transparency = _baseItem.transparency;
            _arrowSubMenu.transparency = _baseItem.transparency;
            _timerIcon.transparency = _baseItem.transparency;
            _lines.transparency = _baseItem.transparency;
        }
    }

    #region Aux Methods

    /// <summary>
    /// In row style a click counts only while options are tucked, a callback is set and the region
    /// is in (0, 100]. The hit point is converted into the hit transform's local space and must
    /// fall in [0, region% × width). With width 2 and region 50, local x from 0 up to 1 fires.
    /// Other styles fire on every click.
    /// </summary>
    void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
        {
            if (isHide == true)
            {
                if (_onClickedCallback != null)
                {
                    if (_percentualAreaRegion > 0 && _percentualAreaRegion <= 100)
                    {
                        Vector3 relative = oData.selectionManager.syvelinHitInfo.transform.InverseTransformPoint(oData.selectionManager.syvelinHitInfo.point);
                        if (relative.x < (_percentualAreaRegion / 100) * _baseItem.size.x && relative.x >= 0)
                        {
                            if (_onClickedCallback != null)
                            {
                                _onClickedCallback(this);
                            }
                        }

                    }
                }

            }
        }
        else
        {
            if (_onClickedCallback != null)
            {
                _onClickedCallback(this);
            }
        }


    }

    /// <summary>
    /// Appends one option image per model without clearing earlier ones. Each option's ID is the
    /// model's editMode cast to int. It is placed after the options already present, inherits the
    /// row's layer and transparency, and shows the icon letterboxed at 0.8 scale.
    /// </summary>
    public void SetOptions(List<IconModel> icons)
    {
        foreach (IconModel vModel in icons)
        {
            syvelinIGui3dEveImageProController optionImage = msFactory.CreateImage();
            optionImage.ID = ((int)vModel.editMode);
            optionImage.item.transform.parent = _baseItem.transform;
            optionImage.item.size = new Vector3(msUtility.CalculateHeightRow(0.0f), _baseItem.size.y);
            // Slot position uses options.Count before the Add below, so the first new option goes
            // right after the existing ones.
            optionImage.item.transform.localPosition = new Vector3(_baseItem.size.x + (msUtility.CalculateHeightRow(0.0f) * options.Count), 0, -0.001f);
            optionImage.item.layer = _baseItem.layer;
            optionImage.item.transparency = _baseItem.transparency;
            optionImage.imageColor = vModel.IconTextureColor;
            optionImage.image = vModel.Icon;
            optionImage.imageTextureSize = vModel.IconTextureSize;
            optionImage.imageTextureOffset = vModel.IconTextureOffset;
            optionImage.imageScale = new Vector3(0.8f, 0.8f);
            optionImage.letterBox = true;
            optionImage.item.mesh.color = vModel.IconSelectedTextureColor;
            optionImage.item.mesh.texture = null;
            optionImage.item.mesh.Update();
            optionImage.imageItem.item.mesh.Update();
            optionImage.text.text = string.Empty ;
            optionImage.text.Update();

            // An option click does nothing unless onOptionElementClicked is set. It then fires
            // that callback with the option ID, slides the row back, and fires onHideOptions
            // afterwards, unlike the swipe path, which fires it first.
            optionImage.onClickedCallback += (syvelinIGui3dEveImageProController sender, System.Int32 id) =>
            {
                if (_onOptionElementClicked != null)
                {
                    _onOptionElementClicked(this, id);
                    Hide();
                    if (_onHideOptions != null)
                    {
                        _onHideOptions(this);
                    }
                }
            };
            options.Add(optionImage);
        }
        // Re-lays out all options, including ones added by earlier calls.
        update_presentation();

    }

    /// <summary>
    /// Adds a new animation clip component on each call and flips isHide before the clip runs. It
    /// slides the row left by options.Count × rowHeight over 0.05 s; with 3 options and row height
    /// 0.1 it moves 0.3.
    /// </summary>
    private void Show()
    {
        if (isHide == true)
        {
            isOnAnimation = true;

            syvelinAnimationClipEmpty oClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip oClipBase = oClip.syvelinAnimationClip;


            isHide = !isHide;

            oClipBase.duration = 0.05f;
            oClipBase.easeType = syvelinAnimatorEase.EType.OutLinear;
            oClipBase.start = _baseItem.transform.localPosition;
            oClipBase.end = new Vector3(_baseItem.transform.localPosition.x-(options.Count* msUtility.CalculateHeightRow(0.0f)), _baseItem.transform.localPosition.y, _baseItem.transform.localPosition.z);
            oClipBase.onStartCallback  += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                // Start, update and end callbacks all lerp from start to end by the eased delta,
                // so the end callback snaps to the final position.
                _baseItem.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            oClipBase.onUpdateCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                _baseItem.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            oClipBase.onEndCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                _baseItem.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                isOnAnimation = false;
            };
           
            oClipBase.Start(0f);
        }


    }

    /// <summary>
    /// Mirror of Show: slides right by options.Count × rowHeight from the row's current position,
    /// returning it to rest when Show has finished.
    /// </summary>
    private void Hide()
    {
        if (isHide == false)
        {
            isOnAnimation = true;

            syvelinAnimationClipEmpty oClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip oClipBase = oClip.syvelinAnimationClip;


            isHide = !isHide;

            oClipBase.duration = 0.05f;
            oClipBase.easeType = syvelinAnimatorEase.EType.OutLinear;
            oClipBase.start = _baseItem.transform.localPosition;
            oClipBase.end =  new Vector3(_baseItem.transform.localPosition.x + (options.Count * msUtility.CalculateHeightRow(0.0f)), _baseItem.transform.localPosition.y, _baseItem.transform.localPosition.z);
            oClipBase.onStartCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                _baseItem.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            oClipBase.onUpdateCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                _baseItem.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            oClipBase.onEndCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                _baseItem.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                isOnAnimation = false;
            };

            oClipBase.Start(0f);



        }
    }

    #endregion
}
