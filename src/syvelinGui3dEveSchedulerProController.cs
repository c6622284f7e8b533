/*
 * Builds a weekly schedule panel on top of a wrapped button controller. The panel has a from/to
 * date header and seven day rows, each made of a toggle label button over a full-width background
 * strip. onAwake creates every child widget, parents it under the wrapped item, and subscribes to
 * the item's screen, layer, size and transparency callbacks. Screen and size changes and every
 * Update call run update_presentation, which recomputes each child's size and position from the
 * wrapped item's size; layer and transparency changes are copied onto every child. Either calendar
 * button opens one shared date picker, and closing it writes the picked date into the matching
 * text and destroys the picker. onAwake must run before Update or any callback, because the child
 * fields stay null until then.
 */
using syvelin;
using syvelin.Unity;
using syvelin.Unity.Gui;
using UnityEngine;

/// <summary>
/// Adds no members to syvelinIGui3dBaseController; it only gives this panel a type of its own.
/// </summary>
public interface syvelinIGui3dEveSchedulerProController : syvelinIGui3dBaseController
{
}

// =====================================================================================================================
public class syvelinGui3dEveSchedulerProController : syvelinIGui3dEveSchedulerProController
{
  /// <summary>
  /// Null except while a picker is open: createDatePicker assigns it, its back callback sets it
  /// back to null, and update_presentation, onLayerChanged and onTransparencyChanged test it before
  /// touching it.
  /// </summary>
  private syvelinIGui3dEveDatePickerProController _datePicker;
  /// <summary>
  /// Start out showing a default System.DateTime formatted with the thread's current culture; a
  /// picked date later replaces each one with a short date formatted with the culture field.
  /// </summary>
  private syvelinIGui3dTextProController _fromDateText, _toDateText;
  /// <summary>
  /// _fromToContainer is a button used only as the header background, two row heights tall and as
  /// wide as the panel.
  /// </summary>
  private syvelinIGui3dButtonProController _fromDateButton, _toDateButton, _fromToContainer;
  /// <summary>
  /// Day label buttons are set as toggles and labelled from the upper-cased short day names, index
  /// 0 for Monday through index 6 for Sunday.
  /// </summary>
  private syvelinIGui3dButtonProController _mondayButton, _tuesdayButton, _wednesdayButton, _thursdayButton, _fridayButton, _saturdayButton, _sundayButton;
  /// <summary>
  /// Full-width strips drawn behind each day label; their colours alternate between skin colours A
  /// and B from row to row.
  /// </summary>
  private syvelinIGui3dButtonProController _mondaySchedulerContainer, _tuesdaySchedulerContainer, _wednesdaySchedulerContainer, _thursdaySchedulerContainer, _fridaySchedulerContainer, _saturdaySchedulerContainer, _sundaySchedulerContainer;
  private syvelinIGui3dEveTimeLineProController _mondayScheduler, _tuesdayScheduler, _wednesdayScheduler, _thursdayScheduler, _fridayScheduler, _saturdayScheduler, _sundayScheduler;
  
  /// <summary>
  /// Wrapped button that owns the root item, root text and base zHeight; the public properties and
  /// the lifecycle calls delegate to it, and every child widget is parented under its transform.
  /// </summary>
  syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

  //----------------------------------------------------------------------------------------------------------------
  //--Public Declarations------------------------------------------------------------------------------------------
  #region Public Declarations
  public syvelinIGui3dItem item
  {
    // Returns the wrapped button's root item, whose transform is the parent of every child created
    // in onAwake.
    get
    {
      return _base.item;
    }
  }

  public syvelinIGui3dMeshText text
  {
    // Returns the wrapped button's text, which onAwake clears so that only the child widgets show
    // labels.
    get
    {
      return _base.text;
    }
  }

  public float zHeight
  {
    // Adds the offset stored at the end of onAwake to the wrapped zHeight; before onAwake the
    // offset is 0, so this equals the wrapped value.
    get
    {
      // The offset is the wrapped zHeight minus 0.001 as read during onAwake, so a wrapped zHeight
      // of 0.01 yields 0.01 + 0.009 = 0.019.
      return _base.zHeight + _zHeight;
    }
  }
  #endregion

  //================================================================================================================
  //--syvelinIGui3dBaseController----------------------------------------------------------------------------------------------

  //----------------------------------------------------------------------------------------------------------------
  //--Public Declarations:Inherited--------------------------------------------------------------------------------
  #region Public Declarations:Inherited

  //================================================================================================================
  #region MonoBehaviour Functions
  //------------------------------------------------------------------------
  public void Update()
  {
    // The wrapped button updates first; then the whole layout is recomputed on every frame, not
    // only when a size or screen callback fires.
    _base.Update();
    update_presentation();
  }

  //================================================================================================================
  #region syvelinIGui3dBaseController
  //----------------------------------------------------------------------------------------------------------------
  public void onAwake(MonoBehaviour behaviour)
  {
    // The culture comes from the mesh text locale; if the CultureInfo constructor throws, for
    // example on an unknown name, the catch falls back to "en-us". It is used only to format
    // picked dates.
    try
    {
      culture = new System.Globalization.CultureInfo(syvelinGui3dMeshText.locale);
    }
    catch
    {
      culture = new System.Globalization.CultureInfo("en-us");
    }
    // item and text are read through _base below, so the wrapped button is initialised first.
    _base.onAwake(behaviour);

    _base.onGfxStateCallback += onGfxState;

    // Screen and size changes lead to a relayout; layer and transparency changes are pushed down
    // to the child widgets.
    item.onScreenChangedCallback += onScreenChanged;
    item.onLayerChangedCallback += onLayerChanged;
    item.onSizeChangedCallback += onSizeChanged;
    item.onTransparencyCallback += onTransparencyChanged;

    // The root background comes from the skin's background texture and colour B.
    item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

    // The root label is set to empty; the header texts and day buttons carry all visible text.
    text.anchor = TextAnchor.MiddleLeft;
    text.text = string.Empty;
    text.Update();

    // Only z is used: one thousandth below the wrapped zHeight, stored into _zHeight as the last
    // step of onAwake.
    Vector3 newPosition = Vector3.zero;
    newPosition.z = _base.zHeight - 0.001f;

    //------------------Instance Creation
    _fromDateButton = syvelin.Unity.Gui.System.CreateButton();
    _fromDateButton.item.name = "_fromDateButton";
    _fromDateButton.item.transform.parent = _base.item.transform;

    // The no-op state handler and the empty label leave the icon texture as the only visual.
    _fromDateButton.onGfxStateCallback += (sender, eState) => { return; };
    _fromDateButton.onClickedCallback += (sender) => 
    {
      createDatePicker(true);
    };

    _fromDateButton.text.text = string.Empty;
    _fromDateButton.text.Update();

    // A white tint leaves the calendar texture's own colours unchanged.
    _fromDateButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.calendarTexture;
    _fromDateButton.item.mesh.color = Color.white;

    // Label next to the from icon; mesh.isEmpty is set so the text draws without a background
    // mesh.
    _fromDateText = syvelin.Unity.Gui.System.CreateText();
    _fromDateText.item.name = "_fromDateText";
    _fromDateText.item.transform.parent = _base.item.transform;
    _fromDateText.text.anchor = TextAnchor.MiddleLeft;
    _fromDateText.text.text = new System.DateTime().ToString();
    _fromDateText.item.mesh.isEmpty = true;
    _fromDateText.text.Update();

    // Mirrors the from-date button, but passes false so the picked value goes to _toDateText.
    _toDateButton = syvelin.Unity.Gui.System.CreateButton();
    _toDateButton.item.name = "_toDateButton";
    _toDateButton.item.transform.parent = _base.item.transform;

    _toDateButton.onGfxStateCallback += (sender, eState) => { return; };
    _toDateButton.onClickedCallback += (sender) =>
    {
      createDatePicker(false);
    };

    _toDateButton.text.text = string.Empty;
    _toDateButton.text.Update();

    _toDateButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.calendarTexture;
    _toDateButton.item.mesh.color = Color.white;

    // Label next to the to icon, set up like the from label, with the text updated before the mesh
    // is emptied.
    _toDateText = syvelin.Unity.Gui.System.CreateText();
    _toDateText.item.name = "_toDateText";
    _toDateText.item.transform.parent = _base.item.transform;
    _toDateText.text.anchor = TextAnchor.MiddleLeft;
    _toDateText.text.text = new System.DateTime().ToString();
    _toDateText.text.Update();
    _toDateText.item.mesh.isEmpty = true;


    // The names are upper-cased in place. Indices 0 to 6 are read below, so fewer than seven
    // entries would throw IndexOutOfRangeException during onAwake.
    string[] dNames = syvelin.Unity.Gui.System.GetShortDays();
    for (int i = 0; i < dNames.Length; ++i)
    {
      dNames[i] = dNames[i].ToUpper();
    }
    
    // Header background, using skin colour C, with its state changes routed to onGfxState like the
    // root's.
    _fromToContainer = syvelin.Unity.Gui.System.CreateButton();
    _fromToContainer.item.name = "_fromToContainer";

    _fromToContainer.onGfxStateCallback += onGfxState;

    _fromToContainer.item.transform.parent = _base.item.transform;

    _fromToContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
    _fromToContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;

    _fromToContainer.text.text = string.Empty;
    _fromToContainer.text.Update();

    // Each day row repeats this pattern: a toggle button with a black upper-case label on the item
    // background texture, whose click handler returns at once, plus a strip container behind it.
    _mondayButton = syvelin.Unity.Gui.System.CreateButton();
    _mondayButton.item.name = "_mondayButton";
    _mondayButton.item.transform.parent = _base.item.transform;
    // As a toggle the button keeps its pressed state between clicks; this class never reads that
    // state.
    _mondayButton.toggle = true;

    _mondayButton.onGfxStateCallback += (sender, eState) => { return; };
    _mondayButton.onClickedCallback += (sender) => 
    {
      return;
    };

    _mondayButton.text.text = dNames[0];
    _mondayButton.text.color = Color.black;
    _mondayButton.text.Update();

    _mondayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
    _mondayButton.item.mesh.color = Color.white;

    // Strip behind the Monday label; its click and state handlers are also no-ops.
    _mondaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
    _mondaySchedulerContainer.item.name = "_mondaySchedulerContainer";
    _mondaySchedulerContainer.item.transform.parent = _base.item.transform;

    _mondaySchedulerContainer.onGfxStateCallback += (sender, eState) => { return; };
    _mondaySchedulerContainer.onClickedCallback += (sender) => 
    {
      return;
    };

    _mondaySchedulerContainer.text.text = string.Empty;
    _mondaySchedulerContainer.text.Update();

    _mondaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    // Monday, Wednesday, Friday and Sunday strips use colour A, and Tuesday, Thursday and Saturday
    // use colour B, giving alternating row bands.
    _mondaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;



    // Tuesday row: label dNames[1], strip colour B.
    _tuesdayButton = syvelin.Unity.Gui.System.CreateButton();
    _tuesdayButton.item.name = "_tuesdayButton";
    _tuesdayButton.item.transform.parent = _base.item.transform;
    _tuesdayButton.toggle = true;

    _tuesdayButton.onGfxStateCallback += (sender, eState) => { return; };
    _tuesdayButton.onClickedCallback += (sender) =>
    {
      return;
    };

    _tuesdayButton.text.text = dNames[1];
    _tuesdayButton.text.color = Color.black;
    _tuesdayButton.text.Update();

    _tuesdayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
    _tuesdayButton.item.mesh.color = Color.white;

    _tuesdaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
    _tuesdaySchedulerContainer.item.name = "_tuesdaySchedulerContainer";
    _tuesdaySchedulerContainer.item.transform.parent = _base.item.transform;

    _tuesdaySchedulerContainer.onGfxStateCallback += (sender, eState) => { return; };
    _tuesdaySchedulerContainer.onClickedCallback += (sender) =>
    {
      return;
    };

    _tuesdaySchedulerContainer.text.text = string.Empty;
    _tuesdaySchedulerContainer.text.Update();

    _tuesdaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    _tuesdaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;



    // Wednesday row: label dNames[2], strip colour A.
    _wednesdayButton = syvelin.Unity.Gui.System.CreateButton();
    _wednesdayButton.item.name = "_wednesdayButton";
    _wednesdayButton.item.transform.parent = _base.item.transform;
    _wednesdayButton.toggle = true;

    _wednesdayButton.onGfxStateCallback += (sender, eState) => { return; };
    _wednesdayButton.onClickedCallback += (sender) =>
    {
      return;
    };
    
    _wednesdayButton.text.text = dNames[2];
    _wednesdayButton.text.color = Color.black;
    _wednesdayButton.text.Update();

    _wednesdayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
    _wednesdayButton.item.mesh.color = Color.white;

    _wednesdaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
    _wednesdaySchedulerContainer.item.name = "_wednesdaySchedulerContainer";
    _wednesdaySchedulerContainer.item.transform.parent = _base.item.transform;

    _wednesdaySchedulerContainer.onGfxStateCallback += (sender, eState) => { return; };
    _wednesdaySchedulerContainer.onClickedCallback += (sender) =>
    {
      return;
    };

    _wednesdaySchedulerContainer.text.text = string.Empty;
    _wednesdaySchedulerContainer.text.Update();

    _wednesdaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    _wednesdaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;



    // Thursday row: label dNames[3], strip colour B.
    _thursdayButton = syvelin.Unity.Gui.System.CreateButton();
    _thursdayButton.item.name = "_thursdayButton";
    _thursdayButton.item.transform.parent = _base.item.transform;
    _thursdayButton.toggle = true;

    _thursdayButton.onGfxStateCallback += (sender, eState) => { return; };
    _thursdayButton.onClickedCallback += (sender) =>
    {
      return;
    };

    _thursdayButton.text.text = dNames[3];
    _thursdayButton.text.color = Color.black;
    _thursdayButton.text.Update();

    _thursdayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
    _thursdayButton.item.mesh.color = Color.white;

    _thursdaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
    _thursdaySchedulerContainer.item.name = "_thursdaySchedulerContainer";
    _thursdaySchedulerContainer.item.transform.parent = _base.item.transform;

    _thursdaySchedulerContainer.onGfxStateCallback += (sender, eState) => { return; };
    _thursdaySchedulerContainer.onClickedCallback += (sender) =>
    {
      return;
    };

    _thursdaySchedulerContainer.text.text = string.Empty;
    _thursdaySchedulerContainer.text.Update();

    _thursdaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    _thursdaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;



    // Friday row: label dNames[4], strip colour A.
    _fridayButton = syvelin.Unity.Gui.System.CreateButton();
    _fridayButton.item.name = "_fridayButton";
    _fridayButton.item.transform.parent = _base.item.transform;
    _fridayButton.toggle = true;

    _fridayButton.onGfxStateCallback += (sender, eState) => { return; };
    _fridayButton.onClickedCallback += (sender) =>
    {
      return;
    };

    _fridayButton.text.text = dNames[4];
    _fridayButton.text.color = Color.black;
    _fridayButton.text.Update();

    _fridayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
    _fridayButton.item.mesh.color = Color.white;

    _fridaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
    _fridaySchedulerContainer.item.name = "_fridaySchedulerContainer";
    _fridaySchedulerContainer.item.transform.parent = _base.item.transform;

    _fridaySchedulerContainer.onGfxStateCallback += (sender, eState) => { return; };
    _fridaySchedulerContainer.onClickedCallback += (sender) =>
    {
      return;
    };

    _fridaySchedulerContainer.text.text = string.Empty;
    _fridaySchedulerContainer.text.Update();

    _fridaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    _fridaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;



    // Saturday row: label dNames[5], strip colour B.
    _saturdayButton = syvelin.Unity.Gui.System.CreateButton();
    _saturdayButton.item.name = "_saturdayButton";
    _saturdayButton.item.transform.parent = _base.item.transform;
    _saturdayButton.toggle = true;

    _saturdayButton.onGfxStateCallback += (sender, eState) => { return; };
    _saturdayButton.onClickedCallback += (sender) =>
    {
      return;
    };
    
    _saturdayButton.text.text = dNames[5];
    _saturdayButton.text.color = Color.black;
    _saturdayButton.text.Update();
    
    _saturdayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
    _saturdayButton.item.mesh.color = Color.white;

    _saturdaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
    _saturdaySchedulerContainer.item.name = "_saturdaySchedulerContainer";
    _saturdaySchedulerContainer.item.transform.parent = _base.item.transform;

    _saturdaySchedulerContainer.onGfxStateCallback += (sender, eState) => { return; };
    _saturdaySchedulerContainer.onClickedCallback += (sender) =>
    {
      return;
    };

    _saturdaySchedulerContainer.text.text = string.Empty;
    _saturdaySchedulerContainer.text.Update();

    _saturdaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    _saturdaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

    // Sunday row: label dNames[6], strip colour A.
    _sundayButton = syvelin.Unity.Gui.System.CreateButton();
    _sundayButton.item.name = "_sundayButton";
    _sundayButton.item.transform.parent = _base.item.transform;
    _sundayButton.toggle = true;

    _sundayButton.onGfxStateCallback += (sender, eState) => { return; };
    _sundayButton.onClickedCallback += (sender) =>
    {
      return;
    };
    
    _sundayButton.text.text = dNames[6];
    _sundayButton.text.color = Color.black;
    _sundayButton.text.Update();
    
    _sundayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
    _sundayButton.item.mesh.color = Color.white;

    _sundaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
    _sundaySchedulerContainer.item.name = "_sundaySchedulerContainer";
    _sundaySchedulerContainer.item.transform.parent = _base.item.transform;

    _sundaySchedulerContainer.onGfxStateCallback += (sender, eState) => { return; };
    _sundaySchedulerContainer.onClickedCallback += (sender) =>
    {
      return;
    };
    
    _sundaySchedulerContainer.text.text = string.Empty;
    _sundaySchedulerContainer.text.Update();
    
    _sundaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    _sundaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;

    // Stored last, so zHeight reports only the wrapped value until onAwake has finished.
    _zHeight = newPosition.z;
  }

  //----------------------------------------------------------------------------------------------------------------
  public void onDestroy()
  {
    // Forwards teardown to the wrapped button.
    _base.onDestroy();
  }
  #endregion
  #endregion

  //================================================================================================================
  //--Implementation:----------------------------------------------------------------------------------------------
  private System.Globalization.CultureInfo culture;
  //================================================================================================================
  //--Message:-----------------------------------------------------------------------------------------------------
  //----------------------------------------------------------------------------------------------------------------
  private void onScreenChanged(float w, float h)
  {
    // The new screen width and height are not read; the layout is rebuilt from the root item's
    // current size.
    update_presentation();
  }

  //----------------------------------------------------------------------------------------------------------------
  private void onLayerChanged(GameObject oObj, int previousLayer)
  {
    // A picker exists only while open and then moves to the root's new layer.
    if (_datePicker != null)
    {
      _datePicker.item.layer = oObj.layer;
    }
    // The chained assignment evaluates right to left, giving all 19 children (seven strips, seven
    // day buttons, two icons, two texts and the header) the root's layer.
    _sundaySchedulerContainer.item.layer = _saturdaySchedulerContainer.item.layer = _fridaySchedulerContainer.item.layer = _thursdaySchedulerContainer.item.layer
      = _wednesdaySchedulerContainer.item.layer = _tuesdaySchedulerContainer.item.layer = _mondaySchedulerContainer.item.layer =
      _toDateButton.item.layer = _fromDateButton.item.layer =
      _fromDateText.item.layer = _toDateText.item.layer =
      _fromToContainer.item.layer =
      _sundayButton.item.layer = _saturdayButton.item.layer = _fridayButton.item.layer = _thursdayButton.item.layer
      = _wednesdayButton.item.layer = _tuesdayButton.item.layer = _mondayButton.item.layer =
      oObj.layer;
  }

  //----------------------------------------------------------------------------------------------------------------
  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    // The old and new sizes are not read; update_presentation reads the root item's size directly.
    update_presentation();
  }

  //----------------------------------------------------------------------------------------------------------------
  private void onTransparencyChanged(float transparency)
  {
    // The same propagation as onLayerChanged, but for transparency: the open picker, if any, plus
    // all 19 children.
    if (_datePicker != null)
    {
      _datePicker.item.transparency = transparency;
    }
    _sundaySchedulerContainer.item.transparency = _saturdaySchedulerContainer.item.transparency = _fridaySchedulerContainer.item.transparency = _thursdaySchedulerContainer.item.transparency
      = _wednesdaySchedulerContainer.item.transparency = _tuesdaySchedulerContainer.item.transparency = _mondaySchedulerContainer.item.transparency =
      _toDateButton.item.transparency = _fromDateButton.item.transparency =
      _fromDateText.item.transparency = _toDateText.item.transparency =
      _fromToContainer.item.transparency =
      _sundayButton.item.transparency = _saturdayButton.item.transparency = _fridayButton.item.transparency = _thursdayButton.item.transparency
      = _wednesdayButton.item.transparency = _tuesdayButton.item.transparency = _mondayButton.item.transparency = transparency;
  }

  //----------------------------------------------------------------------------------------------------------------
  private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
  {

  }
  //----------------------------------------------------------------------------------------------------------------
  private void update_presentation()
  {
    // An open picker is sized to the camera's world view, centred on screen, and moved to local z
    // -1, far from the panel's few-thousandths offsets.
    if (_datePicker != null)
    {
      _datePicker.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
      _datePicker.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
      _datePicker.item.transform.localPosition = new Vector3(_datePicker.item.transform.localPosition.x, _datePicker.item.transform.localPosition.y, -1f);
    }
    
    // The vertical texture size is the number of row heights in the root's height; for example,
    // height 8 with a row height of 0.5 gives 16.
    _base.item.mesh.textureSize = new Vector2(1, _base.item.size.y / msUtility.CalculateHeightRow(0));

    // The header is two row heights tall at the local origin, slightly off the root in z; with a
    // row height of 0.5 its textureSize y is 1 / 0.5 = 2.
    _fromToContainer.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0) * 2);
    _fromToContainer.item.transform.localPosition = new Vector3(0, 0, -0.001f);
    _fromToContainer.item.mesh.textureSize = new Vector2(1, _fromToContainer.item.size.y / msUtility.CalculateHeightRow(0));

    // tempHeight is the height left for the seven rows, and previousPositionY starts at the
    // header's bottom edge. With a root height of 10 and a row height of 0.5, the header is 1,
    // tempHeight is 9 and previousPositionY is -1.
    float tempHeight = _base.item.size.y - (_fromToContainer.item.size.y);
    float previousPositionY = _fromToContainer.item.transform.localPosition.y - _fromToContainer.item.size.y;
    float tempWidth = _base.item.size.x;
    float startX = 0f;
    // The calendar icon side is the smaller of one seventh of the remaining height and one row
    // height; 9 / 7 ≈ 1.29 exceeds 0.5, so the icon side becomes 0.5.
    float tempValue = tempHeight / 7;
    if (tempHeight / 7 > msUtility.CalculateHeightRow(0)) tempValue = msUtility.CalculateHeightRow(0);

    _fromDateButton.item.size = new Vector3(tempValue, tempValue);
    // The icon's y is minus half the gap between half the header height and the icon size; with a
    // header of 1 and an icon of 0.3, y = -(0.5 - 0.3) / 2 = -0.1.
    _fromDateButton.item.transform.localPosition = new Vector3(0, -((_fromToContainer.item.size.y / 2) - _fromDateButton.item.size.y) / 2, -0.005f);
    // The icon mesh is drawn at three quarters of the item size, leaving a margin inside the
    // square.
    _fromDateButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
    _fromDateButton.item.mesh.Update();

    // The text fills half the panel width minus the icon width, starts at the icon's right edge
    // and shares its y, and its font size is derived from that box.
    _fromDateText.item.size = new Vector3((_base.item.size.x / 2) - _fromDateButton.item.size.x, tempValue);
    _fromDateText.item.transform.localPosition = new Vector3(_fromDateButton.item.size.x, _fromDateButton.item.transform.localPosition.y, -0.005f);
    _fromDateText.text.fontSize = msUtility.CalculateFontSize(_fromDateText.item.size, msUtility.EFontSize.large, 1f);
    _fromDateText.text.Update();

    _toDateButton.item.size = new Vector3(tempValue, tempValue);
    // The to row sits half a header height below the from row, so the two date rows split the
    // header into halves.
    _toDateButton.item.transform.localPosition = new Vector3(0, _fromDateButton.item.transform.localPosition.y - _fromToContainer.item.size.y / 2, -0.005f);
    _toDateButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
    _toDateButton.item.mesh.Update();

    _toDateText.item.size = new Vector3((_base.item.size.x / 2) - _toDateButton.item.size.x, tempValue);
    _toDateText.item.transform.localPosition = new Vector3(_toDateButton.item.size.x, _toDateButton.item.transform.localPosition.y, -0.005f);
    _toDateText.text.fontSize = msUtility.CalculateFontSize(_toDateText.item.size, msUtility.EFontSize.large, 1f);
    _toDateText.text.Update();

    //------------------MONDAY
    _mondayButton.item.size = new Vector3(tempHeight / 7, tempHeight / 7);
    // Monday sits at the header's bottom with no decrement; each later day first subtracts one row
    // height, so row i lands at headerBottom - i * tempHeight / 7. Day buttons use the uncapped
    // tempHeight / 7, not tempValue.
    _mondayButton.item.transform.localPosition = new Vector3(0, previousPositionY, -0.005f);
    _mondayButton.text.fontSize = msUtility.CalculateFontSize(_mondayButton.item.size, msUtility.EFontSize.large, 1f);
    _mondayButton.text.Update();
    // The scale is set after the text update and, unlike the calendar icons, is not followed by
    // mesh.Update in this method.
    _mondayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);

    // The strip spans the full panel width at the button's row y. Its z of -0.001 against the
    // button's -0.005 keeps the two at distinct depths.
    _mondaySchedulerContainer.item.size = new Vector3(tempWidth, tempHeight / 7);
    _mondaySchedulerContainer.item.transform.localPosition = new Vector3(startX, previousPositionY, -0.001f);
    // The same row-count texture sizing as the root; one row of 9 / 7 ≈ 1.29 with a row height of
    // 0.5 gives ≈ 2.57.
    _mondaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _mondaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow(0));

    //------------------TUESDAY
    _tuesdayButton.item.size = new Vector3(tempHeight / 7, tempHeight / 7);
    // Steps down one row height before placing Tuesday; each later day repeats this step.
    previousPositionY -= _tuesdayButton.item.size.y;
    _tuesdayButton.item.transform.localPosition = new Vector3(0, previousPositionY, -0.005f);
    _tuesdayButton.text.fontSize = msUtility.CalculateFontSize(_tuesdayButton.item.size, msUtility.EFontSize.large, 1f);
    _tuesdayButton.text.Update();
    _tuesdayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);

    _tuesdaySchedulerContainer.item.size = new Vector3(tempWidth, tempHeight / 7);
    _tuesdaySchedulerContainer.item.transform.localPosition = new Vector3(startX, previousPositionY, -0.001f);
    _tuesdaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _tuesdaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow(0));

    //------------------WEDNESDAY
    _wednesdayButton.item.size = new Vector3(tempHeight / 7, tempHeight / 7);
    previousPositionY -= _wednesdayButton.item.size.y;
    _wednesdayButton.item.transform.localPosition = new Vector3(0, previousPositionY, -0.005f);
    _wednesdayButton.text.fontSize = msUtility.CalculateFontSize(_wednesdayButton.item.size, msUtility.EFontSize.large, 1f);
    _wednesdayButton.text.Update();
    _wednesdayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);

    _wednesdaySchedulerContainer.item.size = new Vector3(tempWidth, tempHeight / 7);
    _wednesdaySchedulerContainer.item.transform.localPosition = new Vector3(startX, previousPositionY, -0.001f);
    _wednesdaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _wednesdaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow(0));

    //------------------THURSDAY
    _thursdayButton.item.size = new Vector3(tempHeight / 7, tempHeight / 7);
    // With the example numbers, Thursday lands at -1 - 3 * 1.29 ≈ -4.86.
    previousPositionY -= _thursdayButton.item.size.y;
    _thursdayButton.item.transform.localPosition = new Vector3(0, previousPositionY, -0.005f);
    _thursdayButton.text.fontSize = msUtility.CalculateFontSize(_thursdayButton.item.size, msUtility.EFontSize.large, 1f);
    _thursdayButton.text.Update();
    _thursdayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);

    _thursdaySchedulerContainer.item.size = new Vector3(tempWidth, tempHeight / 7);
    _thursdaySchedulerContainer.item.transform.localPosition = new Vector3(startX, previousPositionY, -0.001f);
    _thursdaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _thursdaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow(0));

    //------------------FRIDAY
    _fridayButton.item.size = new Vector3(tempHeight / 7, tempHeight / 7);
    previousPositionY -= _fridayButton.item.size.y;
    _fridayButton.item.transform.localPosition = new Vector3(0, previousPositionY, -0.005f);
    _fridayButton.text.fontSize = msUtility.CalculateFontSize(_fridayButton.item.size, msUtility.EFontSize.large, 1f);
    _fridayButton.text.Update();
    _fridayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);

    _fridaySchedulerContainer.item.size = new Vector3(tempWidth, tempHeight / 7);
    _fridaySchedulerContainer.item.transform.localPosition = new Vector3(startX, previousPositionY, -0.001f);
    _fridaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _fridaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow(0));

    //------------------SATURDAY
    _saturdayButton.item.size = new Vector3(tempHeight / 7, tempHeight / 7);
    previousPositionY -= _saturdayButton.item.size.y;
    _saturdayButton.item.transform.localPosition = new Vector3(0, previousPositionY, -0.005f);
    _saturdayButton.text.fontSize = msUtility.CalculateFontSize(_saturdayButton.item.size, msUtility.EFontSize.large, 1f);
    _saturdayButton.text.Update();
    _saturdayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);

    _saturdaySchedulerContainer.item.size = new Vector3(tempWidth, tempHeight / 7);
    _saturdaySchedulerContainer.item.transform.localPosition = new Vector3(startX, previousPositionY, -0.001f);
    _saturdaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _saturdaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow(0));

    //------------------SUNDAY
    _sundayButton.item.size = new Vector3(tempHeight / 7, tempHeight / 7);
    // Sunday is the seventh row; its bottom edge is headerBottom - tempHeight, which is the root's
    // lower edge when the root's top edge is at local y 0.
    previousPositionY -= _sundayButton.item.size.y;
    _sundayButton.item.transform.localPosition = new Vector3(0, previousPositionY, -0.005f);
    _sundayButton.text.fontSize = msUtility.CalculateFontSize(_sundayButton.item.size, msUtility.EFontSize.large, 1f);
    _sundayButton.text.Update();
    _sundayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);

    _sundaySchedulerContainer.item.size = new Vector3(tempWidth, tempHeight / 7);
    _sundaySchedulerContainer.item.transform.localPosition = new Vector3(startX, previousPositionY, -0.001f);
    _sundaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _sundaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow(0));
  }

  //------------------------------------------------------------------------
  private void createDatePicker(bool isFrom)
  {
    // Only one picker exists at a time; a click on either calendar button while one is open is
    // ignored, so the open picker keeps the from or to mode it was created with.
    if (_datePicker == null)
    {
      // The new picker takes the root's current layer and transparency, so it matches the panel
      // until later changes reach it through the callbacks.
      _datePicker = msFactory.CreateDatePicker("_datePicker");
      _datePicker.item.layer = _base.item.layer;
      _datePicker.item.transparency = _base.item.transparency;
      _datePicker.item.name = "_datePicker";
      // isFrom is captured when the picker is created and chooses which label receives the value,
      // formatted with the culture's "d" short date pattern.
      _datePicker.onBackCallback = (sender) =>
      {
        if (isFrom)
        {
          _fromDateText.text.text = sender.GetValue().ToString("d", culture);
          _fromDateText.text.Update();
        }
        else
        {
          _toDateText.text.text = sender.GetValue().ToString("d", culture);
          _toDateText.text.Update();
        }

        // Destroying the picker's game object and clearing the field lets the next click build a
        // fresh picker and makes the layout, layer and transparency handlers skip it.
        GameObject.Destroy(_datePicker.item.gameObject);
        _datePicker = null;
      };

      // The picker is laid out at once, so it appears at full view size and centred without
      // waiting for the next Update.
      update_presentation();
    }
  }

  /// <summary>
  /// z offset added to the wrapped zHeight; 0 until the end of onAwake, then the wrapped zHeight
  /// minus 0.001.
  /// </summary>
  private float _zHeight;
  #endregion
};
