/*
 * Builds and lays out a 3D GUI summary row for a scheduled event. The row holds a bordered hours
 * and minutes label, a strip of day characters lit by a bit mask, an enable toggle, a bottom rule
 * line, and a slot for one embedded device row. onAwake must run first: it creates the children,
 * hooks the base item's screen, layer, size and transparency callbacks so later changes reach
 * every child, and draws the initial state. Each AddComponent overload parents a row into the
 * slot, freezes it, and records its value as a string, which GetValue returns. Most overloads also
 * open an editable copy on click and copy its edits back into the embedded row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Holds one embedded row at a time in _componentChildren. A later AddComponent replaces that
/// reference, and in the overloads that assign it, the slot's click handler too.
/// </summary>
public class syvelinGui3dEveEventSummaryProController : syvelinIGui3dEveEventSummaryProController, syvelinIGui3dBaseController
{

  //-------------------------------------------------------------------------------------------------
  //    variables
  //-------------------------------------------------------------------------------------------------
  //  base unity
  MonoBehaviour _behaviour = null;
  //  gui item event summary
  public Color32 lineColor
  {
    get { return _lineColor; }
    // The setter writes straight into _lineBorder, so it needs onAwake to have run. Before that,
    // only the backing field is usable, and onAwake copies it into the border when it creates the
    // border.
    set
    {
      _lineColor = value;
      _lineBorder.lineColor = value;
    }
  }
  /// <summary>
  /// Initial border color, applied to the border when onAwake creates it.
  /// </summary>
  private Color32 _lineColor = Color.gray;
  //
  //  gui item event summary
  public syvelinIGui3dItem item { get { return _baseItem; } }
  public syvelinIGui3dMeshText text { get { return _textItem; } }
  private syvelinGui3dItem _baseItem;
  private syvelinGui3dMeshText _textItem;
  /// <summary>
  /// Day strip; update_gfx_days rebuilds its rich text from _maskDays.
  /// </summary>
  private syvelinGui3dMeshText _textDays;
  //
  private syvelinIGui3dButtonProController _component;
  /// <summary>
  /// Right-edge toggle button whose selected state is always written as the inverse of _disable by
  /// update_gfx_state.
  /// </summary>
  private syvelinIGui3dButtonProController _itemDisable;
  //
  private syvelinIGui3dLineBorderProController _lineBorder;
  /// <summary>
  /// Last row passed to AddComponent. It stays null until then, so the layer, transparency and
  /// layout handlers check it before copying values into it.
  /// </summary>
  private syvelinIGui3dBaseController _componentChildren;
  /// <summary>
  /// Only the RGB overload creates and uses this popup.
  /// </summary>
  private syvelinIGui3dEvePopUpProController _popUp;
  /// <summary>
  /// Full-screen overlay that holds an editable copy of the embedded row. It is non-null only while
  /// editing is open; update_presentation and CloseEditMode test it.
  /// </summary>
  private syvelinIGui3dButtonProController _editButton;
  //
  private Vector3[] _linesPoints = new Vector3[2];
  /// <summary>
  /// Two endpoint colors for the single segment of the bottom rule, filled from the skin in
  /// onAwake.
  /// </summary>
  private Color[] _linesColors = new Color[2];
  /// <summary>
  /// Color tag used for highlighted days. onAwake replaces this default with the skin text color,
  /// before the first call to update_gfx_days.
  /// </summary>
  private string _editRichTextColor = "#FFFFFFFF";
  /// <summary>
  /// One string built in onAwake. update_gfx_days reads it one character per bit, not one name per
  /// bit.
  /// </summary>
  private string _daysNames = string.Empty;
  /// <summary>
  /// String form of the embedded row's value. It is empty until an AddComponent overload sets it,
  /// and edit callbacks keep it current.
  /// </summary>
  private string _actualValue = string.Empty;
  private syvelinGui3dMeshChart _lines;
  //
  //
  //  gui Event Summary gfx member
  public float zHeight { get { return 0.0f; } }
  /// <summary>
  /// Bit i, for i from 0 to 6, lights character i of _daysNames; higher bits are ignored. For
  /// example, 5 (binary 101) lights characters 0 and 2. The strip is redrawn only when the value
  /// actually changes.
  /// </summary>
  public int maskDays { get { return _maskDays; } set { if (_maskDays != value) { _maskDays = value; update_gfx_days(); } } }
  /// <summary>
  /// The change test uses the raw value, and the clamp applies afterwards. Setting 30 stores 23 and
  /// shows "23 : mm"; because the type is byte, negative values can't occur.
  /// </summary>
  public byte hours { get { return _hours; } set { if (_hours != value) { _hours = value; if (_hours > 23) _hours = 23; update_gfx_time(); } } }
  /// <summary>
  /// Clamped to 59 after the change test, the same way hours is clamped to 23.
  /// </summary>
  public byte minutes { get { return _minutes; } set { if (_minutes != value) { _minutes = value; if (_minutes > 59) _minutes = 59; update_gfx_time(); } } }
  /// <summary>
  /// On a real change, the text color and toggle are redrawn first, and then _onStateCallback is
  /// told. Assigning the current value again does neither.
  /// </summary>
  public bool disable { get { return _disable; } set { if (_disable != value) { _disable = value; update_gfx_state(); if (_onStateCallback != null) _onStateCallback(this); } } }
  //
  //
  //  value
  private int _maskDays = 0;
  private byte _hours = 0;
  private byte _minutes = 0;
  private bool _disable = false;
  //

  //-------------------------------------------------------------------------------------------------
  //    unityMethods
  //-------------------------------------------------------------------------------------------------
  public void Update()
  {
    // Reapplies time, days, state and layout from the stored fields. It touches the children, so
    // it needs onAwake to have run first.
    update_gfx_time();
    update_gfx_days();
    update_gfx_state();
    update_presentation();
  }

  /// <summary>
  /// Each callback receives this controller. A null callback means nobody is told about that kind
  /// of edit.
  /// </summary>
  syvelinGui3dEveEventSummaryProControllerEvent _onEditTimeCallback = null;
  syvelinGui3dEveEventSummaryProControllerEvent _onEditValueCallback = null;
  syvelinGui3dEveEventSummaryProControllerEvent _onStateCallback = null;
  public syvelinGui3dEveEventSummaryProControllerEvent onEditTimeCallback { get { return _onEditTimeCallback; } set { _onEditTimeCallback = value; } }
  public syvelinGui3dEveEventSummaryProControllerEvent onEditValueCallback { get { return _onEditValueCallback; } set { _onEditValueCallback = value; } }
  public syvelinGui3dEveEventSummaryProControllerEvent onStateCallback { get { return _onStateCallback; } set { _onStateCallback = value; } }
  //
  //
  //-------------------------------------------------------------------------------------------------
  //   implementation IGui3dBaseController
  //-------------------------------------------------------------------------------------------------
  public void onAwake(MonoBehaviour behaviour)
  {
    // Every child built below is parented under this behaviour's GameObject, so moving or hiding
    // that object carries the children along.
    _behaviour = behaviour;

    GameObject thisObj = _behaviour.gameObject;

    _baseItem = new syvelinGui3dItem();
    // The base item takes the host's BoxCollider for hit tests and this controller as its owner.
    _baseItem.Init(thisObj, thisObj.GetComponent<BoxCollider>(), this);
    _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
    _baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
    _baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
    // After these four hooks, screen and size changes relayout the row, and layer and transparency
    // changes copy down to the children. The next line also sends a click anywhere on the base
    // item to onEditTime.
    _baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

    //
    // customization    
    _baseItem.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(onEditTime);
    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
    //
    _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    //

    //
    //  create and init all components
    Vector3 vBasePosoffset = new Vector3(0.0f, 0.0f, -0.001f);
    //
    //
    // text item
    _textItem = new syvelinGui3dMeshText();
    // Centered label, sized to the whole container in update_presentation.
    _textItem.Init();
    _textItem.gameObject.name = "_textItem";
    _textItem.text = string.Empty;
    _textItem.anchor = TextAnchor.MiddleCenter;
    _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
    _textItem.gameObject.transform.parent = thisObj.transform;
    // The shared offset moves each child 0.001 toward negative z relative to the parent, the same
    // small step every nested item here uses.
    _textItem.gameObject.transform.localPosition = vBasePosoffset;
    //
    _lineBorder = syvelin.Unity.Gui.System.CreateLineBorder();
    // The line border holds the hours and minutes text written by update_gfx_time.
    _lineBorder.item.gameObject.name = "_lineBorder";
    _lineBorder.item.gameObject.transform.parent = thisObj.transform;
    _lineBorder.item.gameObject.transform.localPosition = vBasePosoffset;

    // The font is enlarged once from the factory default, because onAwake runs once per
    // controller.
    _lineBorder.text.fontSize *= 1.5f;
    _lineBorder.text.lineSpacing = 0.8f;
    _lineBorder.text.text = string.Empty;
    _lineBorder.text.richText = true;
    // The text's Update call applies the new font, spacing and rich-text settings before the first
    // draw.
    _lineBorder.text.Update();
    //
    _lineBorder.lineColor = _lineColor;
    _lineBorder.steps = 10;
    //
    string[] daysNames = syvelin.Unity.Gui.System.GetShortDays();
    for (int i = 1; i < daysNames.Length; ++i)
      _daysNames += daysNames[i].ToUpper();
    _daysNames += daysNames[0].ToUpper();
    _textDays = new syvelinGui3dMeshText();
    _textDays.Init();
    _textDays.gameObject.name = "_textDays";
    _textDays.text = _daysNames;
    _textDays.anchor = TextAnchor.MiddleLeft;
    // Days that aren't selected keep this disabled color. Selected ones are wrapped in color tags
    // by update_gfx_days.
    _textDays.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
    _textDays.lineSpacing = 0.8f;
    _textDays.gameObject.transform.parent = thisObj.transform;
    _textDays.gameObject.transform.localPosition = vBasePosoffset;
    _textDays.richText = true;
    //
    // component
    _component = syvelin.Unity.Gui.System.CreateButton();
    // The slot button covers the left fifth of the row and carries the embedded row. AddComponent
    // overloads replace its click handler to open editing.
    _component.item.gameObject.name = "_component";
    _component.item.gameObject.transform.parent = thisObj.transform;
    // Patch. override on graphic state for button they not do nothing
    _component.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
    // With a fully transparent color and no texture, the button draws nothing, so only the
    // embedded row shows.
    _component.item.mesh.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    _component.item.mesh.texture = null;
    _component.text.text = string.Empty;
    //
    _component.text.Update();
    // Pushes the blank label and clear mesh to the display right away.
    _component.item.mesh.Update();
    //
    // item disable 
    _itemDisable = syvelin.Unity.Gui.System.CreateButton();
    _itemDisable.item.gameObject.name = "_itemDisable";
    _itemDisable.item.gameObject.transform.parent = thisObj.transform;
    _itemDisable.item.gameObject.transform.localPosition = vBasePosoffset;
    _itemDisable.label = string.Empty;
    // Toggle mode makes each click flip its selected state, which onDisableSelection turns into
    // the disable flag.
    _itemDisable.toggle = true;
    _itemDisable.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
    // Uses += so that the dropdown overload can add its own handler to the same toggle later.
    _itemDisable.onSelectCallback += onDisableSelection;
    //
    //
    //
    // chart lines
    _lines = new syvelinGui3dMeshChart();
    _lines.Init();
    _lines.gameObject.name = "_lines";
    _lines.gameObject.transform.parent = thisObj.transform;
    _lines.gameObject.transform.localPosition = vBasePosoffset;
    // The chart object is turned 90 degrees about z, so the local points set in
    // update_presentation are rotated before they are shown.
    _lines.gameObject.transform.Rotate(0.0f, 0.0f, 90.0f);
    _lines.eType = EChartType.MixedLine;
    _lines.color = Color.white;
    //
    for (int i = 0; i < _linesColors.Length; i++)
    {
      // Both endpoints get the same skin color, and their positions start at zero until the first
      // layout.
      _linesColors[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
      _linesPoints[i] = Vector3.zero;
    }
    //
    //
    _editRichTextColor = "#" + syvelinMathUtility.ColorToHex(syvelin.Unity.Gui.System.skin.textColor);
    //
    update_gfx_time();
    update_gfx_days();
    update_gfx_state();
  }

  /// <summary>
  /// Ends the chart, the two texts and the base item that onAwake built with new.
  /// </summary>
  public void onDestroy()
  {
    _lines.Term();
    _textDays.Term();
    _textItem.Term();
    _baseItem.Term();
  }

  //
  //   manage events from base controller gestisce anche il posizinamento dell'elemento
  private void onScreenChanged(float w, float h) { update_presentation(); }

  /// <summary>
  /// Copies the base item's new layer to the embedded row, when there is one, and to all six
  /// children in a single chained assignment.
  /// </summary>
  private void onLayerChanged(GameObject oObj, int previousLayer)
  {
    if (_componentChildren != null)
      _componentChildren.item.layer = oObj.layer;
    int currLayer =
      _textItem.gameObject.layer = _textDays.gameObject.layer = _lineBorder.item.layer = _itemDisable.item.layer = _component.item.layer = _lines.gameObject.layer = oObj.layer;
  }

  /// <summary>
  /// A resize of the base item reruns the whole proportional layout.
  /// </summary>
  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { update_presentation(); }

  /// <summary>
  /// Transparency changes flow down the same way as layer changes: to the embedded row when set,
  /// and to the six children.
  /// </summary>
  private void onTransparencyChanged(float transparency)
  {
    if (_componentChildren != null)
      _componentChildren.item.transparency = transparency;

    _lines.transparency = _textItem.transparency = _textDays.transparency = _lineBorder.item.transparency = _itemDisable.item.transparency = _component.item.transparency = transparency;
  }

  //
  //   manage events from gfx
  private void onEditTime(syvelinSelectionManager.SelectionData oData)
  {
    // A click on the base item only notifies the listener; time editing itself happens outside
    // this class.
    if (_onEditTimeCallback != null)
      _onEditTimeCallback(this);
  }

  /// <summary>
  /// The toggle shows enabled when selected, so the flag is its inverse. Going through the disable
  /// property fires _onStateCallback only on a real change.
  /// </summary>
  private void onDisableSelection(syvelinIGui3dButtonProController sender) { disable = !sender.selected; }

  //
  //-------------------------------------------------------------------------------------------------
  //    pseudo private methods
  //-------------------------------------------------------------------------------------------------
  private void update_gfx_state()
  {
    // The time text is drawn in the skin's disabled color while the event is off.
    if (_disable)
      _lineBorder.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
    else
      _lineBorder.text.color = syvelin.Unity.Gui.System.skin.textColor;
    // Applies the color before the toggle is synced.
    _lineBorder.text.Update();
    //
    _itemDisable.selected = !_disable;
  }

  private void update_gfx_time()
  {
    // D2 pads to two digits; hours 7 and minutes 5 give "07 : 05".
    _lineBorder.text.text = _hours.ToString("D2") + " : " + _minutes.ToString("D2");
    _lineBorder.text.Update();
  }

  private void update_gfx_days()
  {
    // Rebuilds from empty on each call, so a changed mask leaves no stale tags.
    _textDays.text = string.Empty;
    for (int i = 0; i < 7; ++i)
    {
      int mask = 1 << i;
      // The test needs every bit of the mask set; for a single-bit mask, that just means the bit
      // is set. With _maskDays 6 and i 1, 6 & 2 equals 2, so character 1 is lit.
      if ((_maskDays & mask) == mask)
        _textDays.text += ("<color=" + _editRichTextColor + ">" + _daysNames[i] + "</color>" + " ");
      else
        _textDays.text += (_daysNames[i] + " ");
    }
    // Applies the rebuilt rich text once, after the loop.
    _textDays.Update();
  }

  //
  //
  private void update_presentation()
  {
    // The center label fills the whole container, and its Update applies that size.
    _textItem.containerSize = _baseItem.size;
    _textItem.Update();
    //
    Vector3 vSeparatorScale = Vector3.one;
    Vector3 vContainerSize = _baseItem.size;
    Vector3 vTextItemPos = _textItem.transform.localPosition;
    //
    float separatorScaleX = 0.2f;
    float contentSizeX = 0.3f;
    // This is the toggle icon's width-to-height ratio at one fifth of the row width. For a 20 x 2
    // row, the value is 2, so x is halved to (0.5, 1, 1). For a 5 x 2 row, the value is 0.5, so y
    // is halved instead.
    float separatorTotalScaleX = vContainerSize.x * separatorScaleX / vContainerSize.y;
    if (separatorTotalScaleX >= 1.0f)
      vSeparatorScale.x /= separatorTotalScaleX;
    else
      vSeparatorScale.y *= separatorTotalScaleX;
    //
    _lineBorder.item.size = new Vector3(vContainerSize.x * contentSizeX, vContainerSize.y * 0.7f);
    vTextItemPos = _lineBorder.item.transform.localPosition;
    vTextItemPos.x = vContainerSize.x * separatorScaleX;
    vTextItemPos.y = vContainerSize.y * -0.15f;
    _lineBorder.item.transform.localPosition = vTextItemPos;
    //
    float propSize = 0.525f;
    _textDays.containerSize = vContainerSize;
    // The day strip shares the container size, but its text starts 52.5% of the width in.
    _textDays.offset = new Vector3(vContainerSize.x * propSize, 0.0f, 0.0f);
    _textDays.Update();
    //
    _itemDisable.item.mesh.scale = vSeparatorScale * 0.2f;
    _itemDisable.item.size = new Vector3(vContainerSize.x * separatorScaleX, vContainerSize.y);
    vTextItemPos = _itemDisable.item.transform.localPosition;
    // Puts the toggle at the container width minus its own width. For a 10-wide row, x is 10 - 2 =
    // 8.
    vTextItemPos.x = vContainerSize.x - _itemDisable.item.size.x;
    vTextItemPos.y = 0.0f;
    _itemDisable.item.transform.localPosition = vTextItemPos;
    //
    _component.item.size = new Vector3(vContainerSize.x * separatorScaleX, vContainerSize.y);
    // The slot is as tall as the base, so the vertical term works out to 0. Its z is 0.001 in
    // front, like the other children.
    _component.item.transform.localPosition = new Vector3(0, -(_baseItem.size.y - _component.item.size.y) / 2.0f, -0.001f);

    if (_componentChildren != null)
    {
      // Keeps the embedded row matched to the slot after each relayout.
      _componentChildren.item.size = _component.item.size;
      _componentChildren.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    }


    //
    if (_editButton != null)
    {
      // While the overlay is open, relayout keeps it at full screen size, in the top-left corner,
      // 0.05 toward negative z from the row.
      _editButton.item.size = new Vector3(msScreen.Delta.x, msScreen.AppHeight);
      _editButton.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
      _editButton.item.transform.position = new Vector3( _editButton.item.transform.localPosition.x, _editButton.item.transform.localPosition.y, _baseItem.transform.position.z - 0.05f);
    }
    // chart
    _linesPoints[0].x = 0.0f;
    // The rule runs from x 0 to the row width at y equal to minus the row height. The 90-degree
    // turn from onAwake is applied on top of that.
    _linesPoints[1].x = _baseItem.size.x;
    _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
    _lines.SetMixedLine(_linesPoints, _linesColors);
    // Rebuilds the chart mesh from the new points.
    _lines.Update();
  }

  // Add component

  public void AddComponent(syvelinIGui3dEveRowSwitchProController cmp)
  {
    // The value is read before the row is reparented and frozen. A later edit through the overlay
    // overwrites it.
    _actualValue = cmp.GetValueAsString();
    // The embedded row takes the slot's transform, size, layer and transparency, so it sits
    // exactly over the invisible button.
    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;
    //
    cmp.DisableAllInteraction(true);
    // Assigning with = replaces any screen handler the row had. After each screen change, it locks
    // interaction again so clicks reach the slot.
    cmp.item.onScreenChangedCallback = delegate (float w, float h)
    {
      cmp.DisableAllInteraction(true);
    };
    // Saved so that later layer, transparency and layout changes also reach this row.
    _componentChildren = cmp;
    //
    _component.onClickedCallback = delegate(syvelinIGui3dButtonProController sender)
    {
      // The overlay has to exist first, because the editable copy is parented to it and sized from
      // it.
      createEditButton(cmp.baseItemRow.label);
      //
      syvelinIGui3dEveRowSwitchProController cmpEdit = msFactory.CreateSwitch(cmp.baseItemRow.label);
      cmpEdit.item.layer = _component.item.layer;
      // GetIcons is read twice, taking entries 0 and 1 as the pair of icons.
      cmpEdit.SetIcon(cmp.GetIcons()[0], cmp.GetIcons()[1]);
      cmpEdit.SetValue(cmp.GetValue());
      cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
      cmpEdit.baseItemRow.withTimerBackground = true;
      // Parenting the copy to the overlay means destroying the overlay's GameObject also removes
      // the copy, because Unity destroys child objects with their parent.
      cmpEdit.item.transform.parent = _editButton.item.transform;
      // The copy is as wide as the overlay and two rows tall.
      cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
      // x works out to 0. y shifts the copy down by half the leftover height: an overlay 10 tall
      // and a copy 2 tall give y = -4.
      cmpEdit.item.transform.localPosition = new Vector3( (_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      // Uses += so the factory's own screen handlers stay, and this one resizes and repositions
      // the copy as well.
      cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
      {
        cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
        cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      };

      cmpEdit.onValueChangeCallback += delegate (syvelinIGui3dEveRowSwitchProController senders)
      {
        // Each change in the copy is written into the embedded row and recorded as the current
        // value string. _onEditValueCallback fires only when the overlay is closed by a click.
        cmp.SetValue(senders.GetValue());
        //
        _actualValue = senders.GetValueAsString();
      };
    };
  }

  /// <summary>
  /// Follows the switch overload, but copies a single icon and uses IconStyle for the editable
  /// copy.
  /// </summary>
  public void AddComponent(syvelinIGui3dEveRowChronothermostatProController cmp)
  {
    _actualValue = cmp.GetValueAsString();
    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;
    //
    cmp.DisableAllInteraction(true);
    cmp.item.onScreenChangedCallback = delegate (float w, float h)
    {
      cmp.DisableAllInteraction(true);
    };
    _componentChildren = cmp;
    //
    _component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
    {
      // The overlay is rebuilt on every click, because closing it destroys the previous one.
      createEditButton(cmp.baseItemRow.label);
      //
      syvelinIGui3dEveRowChronothermostatProController cmpEdit = msFactory.CreateChronotermostatRow(cmp.baseItemRow.label);
      cmpEdit.item.layer = _component.item.layer;
      cmpEdit.SetIcon(cmp.GetIcon());
      cmpEdit.SetValue(cmp.GetValue());
      cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
      cmpEdit.baseItemRow.withTimerBackground = true;
      cmpEdit.item.transform.parent = _editButton.item.transform;
      cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
      cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
      {
        cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
        cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      };

      cmpEdit.onValueChangeCallback += delegate (syvelinIGui3dEveRowChronothermostatProController senders)
      {
        cmp.SetValue(senders.GetValue());
        //
        _actualValue = senders.GetValueAsString();
      };
    };
  }

  /// <summary>
  /// No click handler is assigned here, so the slot keeps whatever handler an earlier overload set.
  /// The value is recorded as the fixed string "1".
  /// </summary>
  public void AddComponent(syvelinIGui3dEveRowRemoteScenarioProController cmp)
  {
    //
    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;
    //
    cmp.DisableAllInteraction(true);
    cmp.item.onScreenChangedCallback = delegate (float w, float h)
    {
      cmp.DisableAllInteraction(true);
    };
    //

    _actualValue = 1.ToString();
    _componentChildren = cmp;
  }

  public void AddComponent(syvelinIGui3dEveRowRGBProController cmp, List<Color32> presetColors, string title)
  {
    // The color is stored as its packed 32-bit number in decimal text, the same format the popup's
    // close handler writes.
    _actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();
    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;
    //
    cmp.DisableAllInteraction(true);
    cmp.item.onScreenChangedCallback = delegate (float w, float h)
    {
      cmp.DisableAllInteraction(true);
    };
    // This overload edits through a popup instead of the full-screen overlay.
    _componentChildren = cmp;
    //
    _component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
    {
      // A new popup is built on every click, sized to the camera's world view and centered.
      _popUp = msFactory.CreatePopUp();
      _popUp.iconTexture = null;
      _popUp.iconColor = Color.clear;
      _popUp.title = title;
      _popUp.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
      _popUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
      // Sets z to -0.1 in local space and keeps the centered x and y.
      _popUp.item.transform.localPosition = new Vector3(_popUp.item.transform.localPosition.x, _popUp.item.transform.localPosition.y, -0.1f);

      syvelinIGui3dEveRGBProController rgbPopUp = msFactory.CreateColor("rgbPopUp");
      rgbPopUp.item.layer = _component.item.layer;
      // The brightness control is hidden, but it still receives the row's brightness so the color
      // picker starts from it.
      rgbPopUp.withBrightness = false;
      rgbPopUp.SetBrightness(cmp.Brightness());
      // The picker is one row height shorter than the popup and shifted down by one row, leaving
      // the top row free for the title.
      rgbPopUp.item.size = new Vector3(_popUp.item.size.x, _popUp.item.size.y - msUtility.CalculateHeightRow());
      rgbPopUp.item.transform.localPosition = new Vector3(_popUp.item.transform.localPosition.x, _popUp.item.transform.localPosition.y - msUtility.CalculateHeightRow(), _popUp.item.transform.localPosition.z - 0.001f);
      _popUp.list.AddItem(rgbPopUp);
      rgbPopUp.SetColor(cmp.GetColor);

      // Closing re-reads the row's color into the value string, hides the popup layer and then
      // tells _onEditValueCallback.
      _popUp.onClosePopUp = delegate (syvelinIGui3dEvePopUpProController s)
      {
        _actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();
        //
        syvelin.Unity.Gui.System.HideLayerPopUp();
        rgbPopUp = null;
        if (_onEditValueCallback != null) _onEditValueCallback(this);
      };

      // Releasing the pointer pushes the picked color into the embedded row at once.
      rgbPopUp.onMouseUpCallback += delegate (syvelinIGui3dEveRGBProController senders, Color color)
      {
        cmp.setColor(color);
        _actualValue = color.ToString();
      };
      // Live color changes also reach the row, and the value is recomputed from the row's own
      // color.
      rgbPopUp.onColorChangeCallback += delegate (syvelinIGui3dEveRGBProController senders, Color color)
      {
        cmp.setColor(color);
        _actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();
      };
      // The popup appears only after all handlers are attached.
      syvelin.Unity.Gui.System.ShowLayerPopUp(_popUp);
    };
  }

  /// <summary>
  /// Follows the chronothermostat overload, and also copies the password into the editable copy.
  /// </summary>
  public void AddComponent(syvelinIGui3dEveRowLockProController cmp)
  {
    _actualValue = cmp.GetValueAsString();
    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;

    cmp.DisableAllInteraction(true);
    cmp.item.onScreenChangedCallback = delegate (float w, float h)
    {
      cmp.DisableAllInteraction(true);
    };
    _componentChildren = cmp;
    //
    _component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
    {
      createEditButton(cmp.baseItemRow.label);
      //
      syvelinIGui3dEveRowLockProController cmpEdit = msFactory.CreateLock(cmp.baseItemRow.label);
      cmpEdit.item.layer = _component.item.layer;
      cmpEdit.SetIcon(cmp.GetIcon());
      cmpEdit.SetValue(cmp.GetValue());
      cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
      cmpEdit.baseItemRow.withTimerBackground = true;
      cmpEdit.item.transform.parent = _editButton.item.transform;
      // The copy needs the same password as the embedded row.
      cmpEdit.password = cmp.password;
      cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
      cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
      {
        cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
        cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      };

      cmpEdit.onValueChangeCallback += delegate (syvelinIGui3dEveRowLockProController senders)
      {
        cmp.SetValue(senders.GetValue());
        _actualValue = senders.GetValueAsString();
      };
    };
  }

  /// <summary>
  /// Like the remote-scenario overload: no click handler, and the value is "1".
  /// </summary>
  public void AddComponent(syvelinIGui3dEveRowPulseProController cmp)
  {
    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;
    //
    cmp.DisableAllInteraction(true);
    cmp.item.onScreenChangedCallback = delegate (float w, float h)
    {
      cmp.DisableAllInteraction(true);
    };
    //
    _actualValue = 1.ToString();
    _componentChildren = cmp;
  }

  public void AddComponent(syvelinIGui3dEveRowDropDownProController cmp)
  {
    // The selection is saved first, because clearing and refilling the items below would lose it.
    int currselection = cmp.selectedItem;
    //
    _actualValue = currselection.ToString();

    List<syvelinGui3dDropDownProController.Item> AllItems = new List<syvelinGui3dDropDownProController.Item>();
    // Copies every item out before clearing, so the full list, with names, is still available for
    // the editable copy.
    for (int i = 0; i < cmp.countItems; i++)
      AllItems.Add(cmp.GetItem(i));
    //
    cmp.ClearAllItems();
    foreach (syvelinGui3dDropDownProController.Item item in AllItems)
    {
      // Items are added back with empty names, so the summary row shows only their colors and
      // textures.
      cmp.AddItem(string.Empty, item.color, item.texture, item.textureTransform);
    }
    cmp.Update();
    // The saved selection is restored after the refilled list is updated.
    cmp.selectedItem = currselection;

    //

    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;
    //
    cmp.DisableAllInteraction(true);
    cmp.item.onScreenChangedCallback = delegate (float w, float h)
    {
      cmp.DisableAllInteraction(true);
    };

    // Adds another handler to the toggle on each call, which flips the dropdown's own disabled
    // flag on every toggle click, in addition to onDisableSelection.
    _itemDisable.onSelectCallback += delegate (syvelinIGui3dButtonProController sender)
    {
      cmp.IsDisable = !cmp.IsDisable;
    };
    //
    _componentChildren = cmp;
    //
    _component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
    {
      //
      createEditButton(cmp.baseItemRow.label);
      //
      syvelinIGui3dEveRowDropDownProController cmpEdit = msFactory.CreateDropDown(cmp.baseItemRow.label);
      cmpEdit.item.layer = _component.item.layer;
      // The copy uses the timer variant of the dropdown UI.
      cmpEdit.useTimerUI = true;
      foreach (syvelinGui3dDropDownProController.Item item in AllItems)
      {
        // The editable copy gets the original names, unlike the summary row.
        cmpEdit.AddItem(item.name, item.color, item.texture, item.textureTransform);
      }
      cmpEdit.Update();
      // Taken from the live embedded row, so a selection made in an earlier overlay carries over.
      cmpEdit.selectedItem = cmp.selectedItem;
      cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
      cmpEdit.baseItemRow.withTimerBackground = true;
      cmpEdit.item.transform.parent = _editButton.item.transform;
      cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
      cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
      {
        cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
        cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      };
      //    
      cmpEdit.onSelectionChangedCallback += delegate (syvelinIGui3dEveRowDropDownProController senders)
      {
        // The new index goes into the embedded row, which is redrawn. The value string is that
        // index, for example "2".
        cmp.selectedItem = senders.selectedItem;
        cmp.Update();
        //
        _actualValue = senders.selectedItem.ToString();
      };
      // A second Update applies the handler wiring and selection before the overlay is seen.
      cmpEdit.Update();
    };
  }

  /// <summary>
  /// Like the remote-scenario overload: no click handler, and the value is "1".
  /// </summary>
  public void AddComponent(syvelinIGui3dEveRowScenarioProController cmp)
  {
    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;
    //
    cmp.DisableAllInteraction(true);
    cmp.item.onScreenChangedCallback = delegate (float w, float h)
    {
      cmp.DisableAllInteraction(true);
    };
    //  
    _actualValue = 1.ToString();
    _componentChildren = cmp;
  }

  public void AddComponent(syvelinIGui3dEveRowSeekerProController cmp)
  {
    // The seeker value is an enum, stored as its integer in text.
    _actualValue = ((int)cmp.GetValue()).ToString();
    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;
    //
    cmp.DisableAllInteraction(true);
    cmp.item.onScreenChangedCallback = delegate (float w, float h)
    {
      cmp.DisableAllInteraction(true);
    };
    //
    _componentChildren = cmp;
    //
    _component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
    {
      createEditButton(cmp.baseItemRow.label);
      //
      syvelinIGui3dEveRowSeekerProController cmpEdit;
      cmpEdit = msFactory.CreateSeeker(cmp.baseItemRow.label);
      cmpEdit.item.layer = _component.item.layer;
      cmpEdit.SetIcon(cmp.prevIcon, cmp.nextIcon);
      cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
      cmpEdit.baseItemRow.withTimerBackground = true;
      cmpEdit.SetValue(cmp.GetValue());
      cmpEdit.item.transform.parent = _editButton.item.transform;
      cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
      cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
      {
        cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
        cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      };

      cmpEdit.onValueChangeCallback += delegate (syvelinIGui3dEveRowSeekerProController senders, ESeekerValue eValue)
      {
        // Writes the enum back to the row and stores its integer form.
        cmp.SetValue(eValue);
        //
        _actualValue = ((int)eValue).ToString();
      };
    };
  }

  /// <summary>
  /// The editable copy is flagged as a timer row and gets the three icons with an unknown starting
  /// state.
  /// </summary>
  public void AddComponent(syvelinIGui3dEveRowShutterProController cmp)
  {
    _actualValue = cmp.GetValue().ToString();
    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;
    //
    cmp.DisableAllInteraction(true);
    cmp.item.onScreenChangedCallback = delegate (float w, float h)
    {
      cmp.DisableAllInteraction(true);
    };
    //
    _componentChildren = cmp;
    //
    _component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
    {
      createEditButton(cmp.baseItemRow.label);
      //
      syvelinIGui3dEveRowShutterProController cmpEdit;
      cmpEdit = msFactory.CreateShutter(cmp.baseItemRow.label);
      cmpEdit.item.layer = _component.item.layer;
      cmpEdit.isTimerRow = true;
      cmpEdit.SetIcons(cmp.arrowLeftIcon, cmp.handIcon, cmp.arrowRightIcon, EShutterState.unknown);
      cmpEdit.SetValue(cmp.GetValue());
      cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
      cmpEdit.baseItemRow.withTimerBackground = true;
      cmpEdit.item.transform.parent = _editButton.item.transform;
      cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
      cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
      {
        cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
        cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      };

      cmpEdit.onValueChangeCallback += delegate (syvelinIGui3dEveRowShutterProController senders)
      {
        cmp.SetValue(senders.GetValue());
        //
        _actualValue = senders.GetValue().ToString();
      };
    };
  }

  /// <summary>
  /// The editable copy takes the range, step, suffix and digits before its own layout.
  /// </summary>
  public void AddComponent(syvelinIGui3dEveRowSliderProController cmp)
  {
    //
    _actualValue = cmp.value.ToString();
    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;
    //
    cmp.DisableAllInteraction(true);
    cmp.item.onScreenChangedCallback = delegate (float w, float h)
    {
      cmp.DisableAllInteraction(true);
    };
    //
    _componentChildren = cmp;
    //
    _component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
    {
      createEditButton(cmp.baseItemRow.label);
      //
      syvelinIGui3dEveRowSliderProController cmpEdit;
      cmpEdit = msFactory.CreateSlider(cmp.baseItemRow.label);
      cmpEdit.item.layer = _component.item.layer;
      cmpEdit.min = cmp.min;
      cmpEdit.max = cmp.max;
      // The value is set before step, suffix and digits are copied.
      cmpEdit.SetValue(cmp.value);
      cmpEdit.step = cmp.step;
      cmpEdit.suffix = cmp.suffix;
      cmpEdit.digits = cmp.digits;
      cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
      cmpEdit.baseItemRow.withTimerBackground = true;
      cmpEdit.item.transform.parent = _editButton.item.transform;
      cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
      cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
      {
        cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow() * 2.0f);
        cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
      };

      // The value is copied back only when the slider is released, not while it is dragged.
      cmpEdit.onSliderUpCallback += delegate (syvelinIGui3dEveRowSliderProController senders)
      {
        cmp.SetValue(cmpEdit.value);
        //
        _actualValue = cmpEdit.value.ToString();
      };
    };
  }

  /// <summary>
  /// This row is never frozen and never opens an overlay; it stays interactive inside the summary.
  /// </summary>
  public void AddComponent(syvelinIGui3dEveRowTunerProController cmp)
  {
    //
    _actualValue = cmp.GetValue().ToString();
    cmp.item.transform.parent = _component.item.transform;
    cmp.item.size = _component.item.size;
    cmp.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    cmp.item.layer = _component.item.layer;
    cmp.item.transparency = _component.item.transparency;
    //
    cmp.onValueChangeCallback = delegate (syvelinIGui3dEveRowTunerProController sender)
    {
      // Each change updates the value string and tells _onEditValueCallback straight away.
      // Assigning with = replaces any earlier value handler on the row.
      _actualValue = sender.GetValue().ToString();
      //
      if (_onEditValueCallback != null) _onEditValueCallback(this);
    };
    //
    _componentChildren = cmp;
  }


  //        

  private void createEditButton(string name)
  {
    // Creates a new overlay button on each call and overwrites any previous reference to one.
    _editButton = syvelin.Unity.Gui.System.CreateButton();
    _editButton.item.layer = _baseItem.layer;
    _editButton.item.name = name;
    // Patch. override on graphic state for button they not do nothing
    _editButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController senders, syvelinGui3dButtonProController.EGfxState eState) { };
    // Full camera view width and app height, pinned top-left and moved 0.05 toward negative z from
    // the row.
    _editButton.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
    _editButton.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
    _editButton.item.transform.position = new Vector3(_editButton.item.transform.localPosition.x, _editButton.item.transform.localPosition.y, _baseItem.transform.position.z - 0.05f);
    _editButton.text.text = string.Empty;
    _editButton.text.Update();
    _editButton.item.mesh.texture = null;
    // A black mesh at 0.2 transparency dims the screen behind the editable copy.
    _editButton.item.mesh.color = Color.black;
    _editButton.item.mesh.transparency = 0.2f;

    // A click on the overlay closes editing. It asks Unity to destroy the overlay and its child
    // copy, notifies the listener, then clears the reference.
    _editButton.onClickedCallback += delegate (syvelinIGui3dButtonProController senders)
    {
      GameObject.Destroy(_editButton.item.gameObject);

      if (_onEditValueCallback != null) _onEditValueCallback(this);

      _editButton = null;
    };
  }


  public string GetValue()
  {
    // Returns whatever was last recorded: an empty string before any AddComponent, otherwise the
    // latest value string written by an overload or edit handler.
    return _actualValue;
  }

  public void CloseEditMode()
  {
    // Closes the overlay without firing _onEditValueCallback, and does nothing when no overlay is
    // open. The RGB popup isn't affected.
    if (_editButton != null)
    {
      GameObject.Destroy(_editButton.item.gameObject);
      _editButton = null;
    }
  }
}

///////////////////////////////////////////////////////////////////////////////////////////////////////
