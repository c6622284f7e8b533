/*
 * Builds a calendar panel in which named timers are tabs and each day of a year calendar can be
 * assigned to one timer. onAwake must run first, because it creates the background item, the title
 * bar whose left button raises the back event, the year calendar, the tab strip and two shadow
 * buttons. A shared dictionary maps date keys to tab ids. It is written by SetTimerDay and by taps
 * on calendar days, and read by the day colouring callback and the GetTimerDays queries.
 * update_presentation lays the parts out from top to bottom, and it runs on Update, on resize and
 * on screen change.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Signature shared by the back, options and timer events; the sender is the controller that raised
/// the event.
/// </summary>
public delegate void syvelinGui3dEveYearTimerCalendarProControllerEvent ( syvelinIGui3dEveYearTimerCalendarProController sender );
public interface syvelinIGui3dEveYearTimerCalendarProController : syvelinIGui3dBaseController {
  // PROPERTIES /////////////////////////////////////////////
  syvelinIGui3dTitleBarProController titleBar  { get; }
  syvelinIGui3dYearCalendarProController calendar  { get; }
  string label { get; set; }
  int currentTimer { get; set; }
  int timersCount { get; }
  // EVENTS /////////////////////////////////////////////////
  syvelinGui3dEveYearTimerCalendarProControllerEvent onBackCallback { get; set; }
  syvelinGui3dEveYearTimerCalendarProControllerEvent onOptionsCallback { get; set; }
  syvelinGui3dEveYearTimerCalendarProControllerEvent onTimerCallback { get; set; }
  // METHODS /////////////////////////////////////////////////
  void AddTimer ( string name );
  string GetTimerName ( int id );//prende  il nome del calendario(es. calendario permanente)
  List<string> GetTimerDays ( int id );//prende tutti i giorni dei calendari
  /// <summary>
  /// Returns the same days as GetTimerDays, but each 8-digit key is parsed into a DateTime.
  /// </summary>
  List<System.DateTime> GetTimerDays2 ( int id );
  /// <summary>
  /// Takes only the date part of the DateTime and delegates to the year/month/day overload.
  /// </summary>
  void SetTimerDay ( int id, System.DateTime date );
  void SetTimerDay ( int id, ushort year, byte month, byte day );//assegna un giorno a un calendario
  void SelectMonthYear ( System.DateTime date );
  void RemoveAllTimers ();//rimuove tutti i calendari
}//syvelinIGui3dEveYearTimerCalendarProController//

public class syvelinGui3dEveYearTimerCalendarProController : syvelinIGui3dEveYearTimerCalendarProController {
  // Variables //
  private MonoBehaviour _behaviour;
  private syvelinGui3dItem _baseItem;
  private syvelinGui3dMeshText _textItem;
  private syvelinIGui3dTitleBarProController _titleBar;
  private syvelinIGui3dYearCalendarProController _yearCalendar;
  private syvelinIGui3dTabProController _timersTab;
  private syvelinIGui3dButtonProController _timerShadow0, _timerShadow1;
  /// <summary>
  /// Maps a zero-padded key (four-digit year, two-digit month, two-digit day) to a timer id.
  /// Because dictionary keys are unique, a day belongs to at most one timer at a time.
  /// </summary>
  private Dictionary<string, int> _mapDays = new Dictionary<string, int>();

  /// <summary>
  /// Event handlers start out null. The back and timer events are only invoked after a null check.
  /// </summary>
  private syvelinGui3dEveYearTimerCalendarProControllerEvent _onBackCallback;
  private syvelinGui3dEveYearTimerCalendarProControllerEvent _onOptionsCallback;
  private syvelinGui3dEveYearTimerCalendarProControllerEvent _onTimerCallback;
  // FIELDS /////////////////////////////////////////////////
  // PROPERTIES /////////////////////////////////////////////
  public syvelinIGui3dItem item { get { return _baseItem; } }
  public syvelinIGui3dMeshText text { get { return _textItem; } }
  /// <summary>
  /// The panel adds no depth of its own on top of its base item.
  /// </summary>
  public float zHeight { get { return 0f; } }
  public syvelinIGui3dTitleBarProController titleBar { get { return _titleBar; } }
  public syvelinIGui3dYearCalendarProController calendar { get { return _yearCalendar; } }
  /// <summary>
  /// Forwards to the title bar, so it is only usable after onAwake has created the title bar.
  /// </summary>
  public string label { get { return _titleBar.label; } set { _titleBar.label = value; } }
  /// <summary>
  /// A timer id is the position of its tab in the tab strip.
  /// </summary>
  public int currentTimer { get { return _timersTab.currentID; } set { _timersTab.currentID = value; } }
  public int timersCount { get { return _timersTab.tabsCount; } }
  // METHODS ////////////////////////////////////////////////
  public string GetTimerName ( int id ) {//nickname del calendario
    return _timersTab.GetTabName( id );
  }//GetTimerName//
  public void SetTimerDay ( int id, System.DateTime date ) {
    // The DateTime year (1 to 9999) fits a ushort, and month and day fit a byte, so the casts keep
    // the values.
    SetTimerDay( id, (ushort)date.Year, (byte)date.Month, (byte)date.Day );
  }//SetTimerDay//
  public List<System.DateTime> GetTimerDays2 ( int id ) {
    List<System.DateTime> days = new List<System.DateTime>();
    // Dictionary enumeration order is not sorted by date, so the returned list is in no guaranteed
    // order.
    foreach ( KeyValuePair<string, int> keyValue in _mapDays ) {
      if ( keyValue.Value == id ) {
        // The key is sliced as characters 0-3 for the year, 4-5 for the month and 6-7 for the day,
        // which matches the format written by SetTimerDay and by onCalendarDaySelect.
        System.DateTime day = new System.DateTime( int.Parse( keyValue.Key.Substring( 0, 4 ) ), int.Parse( keyValue.Key.Substring( 4, 2 ) ), int.Parse( keyValue.Key.Substring( 6, 2 ) ) );
        days.Add( day );
      }//if//
    }//foreach//
    return days;//ritorna i giorni elencati
  }//GetTimerDays2//


  public void AddTimer ( string name ) {//aggiunta di un nuovo calendario
    _timersTab.AddTab( name );
  }//AddTimer//
  public List<string> GetTimerDays ( int id ) {//prende tutti i giorni di uno specifico calendario
    List<string> days = new List<string>();
    foreach ( KeyValuePair<string, int> keyValue in _mapDays ) {
      if ( keyValue.Value == id ) {
        // The raw 8-character key is returned, not a formatted date.
        days.Add( keyValue.Key );
      }//if//
    }//foreach//
    return days;//ritorna i giorni elencati
  }//GetTimerDays//
  public void SetTimerDay ( int id, ushort year, byte month, byte day ) {//assegna un giorno a un calendario
    //id corrisponde alla posizione del calendario dell'elenco
    string date = year.ToString( "D4" ) + month.ToString( "D2" ) + day.ToString( "D2" );
    if ( _mapDays.ContainsKey( date ) ) {//la data è già nella mappa
      // Unlike a tap on the calendar, this never removes a day; it only moves the day to the given
      // timer.
      _mapDays[date] = id;//assegno l'id del calendario nella lista
    } else {
      _mapDays.Add( date, id );
    }//if//
  }//SetTimerDay//
  public void SelectMonthYear ( System.DateTime date ) {//facciamo vedere sul calendario una specifica data(mese,anno)
    _yearCalendar.SelectMonthYear( date );
  }//SelectMonthYear//
  public void RemoveAllTimers () {//rimuove tutti i calendari
    // Tabs and day assignments are cleared together, so no day is left pointing at a timer id that
    // no longer exists.
    _timersTab.ClearAllTabs();
    _mapDays.Clear();
  }//RemoveAllTimers//
  // OVERRIDE ///////////////////////////////////////////////
  public void Update () {
    // The tab strip updates before the layout pass, so the layout can read its visibleSize.
    _timersTab.Update();
    update_presentation();
  }//Update//
  public syvelinGui3dEveYearTimerCalendarProControllerEvent onBackCallback {
    get { return _onBackCallback; }
    set { _onBackCallback = value; }
  }//onBackCallback//
  public syvelinGui3dEveYearTimerCalendarProControllerEvent onOptionsCallback {
    get { return _onOptionsCallback; }
    set { _onOptionsCallback = value; }
  }//onOptionsCallback//
  public syvelinGui3dEveYearTimerCalendarProControllerEvent onTimerCallback {
    get { return _onTimerCallback; }
    set { _onTimerCallback = value; }
  }//onTimerCallback//

  /// <summary>
  /// Must be called once before any other member, since every child field is null until it runs.
  /// All children are parented to the owner's game object at the same local position;
  /// update_presentation later gives each one its real place.
  /// </summary>
  public void onAwake ( MonoBehaviour behaviour ) {
    _behaviour = behaviour;
    GameObject gameObject = _behaviour.gameObject;
    _baseItem = new syvelinGui3dItem();
    // The base item wraps the owner's game object and its BoxCollider, with this controller as its
    // controller and 0 as the last argument.
    _baseItem.Init( gameObject,
      gameObject.GetComponent<BoxCollider>(), this, 0
    );
    // These subscriptions pass layout, layer and transparency changes of the root item on to the
    // child items.
    _baseItem.onScreenChangedCallback += onScreenChanged;
    _baseItem.onLayerChangedCallback += onLayerChanged;
    _baseItem.onSizeChangedCallback += onSizeChanged;
    _baseItem.onTransparencyCallback += onTransparencyChanged;
    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
    _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    // The texture repeats vertically once per row height; for example an app height of 800 with a
    // row height of 40 gives 20 repeats.
    _baseItem.mesh.textureSize = new Vector2( 1f, msScreen.AppHeight / msUtility.CalculateHeightRow( 0f ) );
    // Vars //
    Vector3 v = new Vector3();
    // Inner View //
    v.x = 0f;
    v.y = 0f;
    // The negative z puts every child slightly off the background plane.
    v.z = -0.001f;
    _textItem = new syvelinGui3dMeshText( 0 );
    _textItem.Init();
    _textItem.gameObject.name = "_textItem";
    _textItem.text = string.Empty;
    _textItem.anchor = TextAnchor.MiddleCenter;
    _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
    _textItem.transform.parent = gameObject.transform;
    _textItem.transform.localPosition = v;
    // Title Bar //
    _titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
    _titleBar.label = "CALENDAR";
    _titleBar.item.name = "_titleBar";
    _titleBar.item.transform.parent = gameObject.transform;
    _titleBar.item.transform.localPosition = v;
    _titleBar.item.mesh.color = Color.white;
    _titleBar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
    // The title bar's left button serves as the back button, with a left-arrow icon.
    syvelinIGui3dButtonProController btn = _titleBar.buttonLeft;
    btn.item.isActive = true;
    btn.toggle = false;
    // The icon lookup returns the atlas rectangle: x and y are used as the texture size, z and w
    // as the texture offset.
    Vector4 vTexUV = syvelin.Unity.Gui.System.skin.icons.Get( "arrow_left" );
    btn.item.mesh.textureSize = new Vector3( vTexUV.x, vTexUV.y );
    btn.item.mesh.textureOffset = new Vector3( vTexUV.z, vTexUV.w );
    btn.item.mesh.scale = new Vector3( 0.5f, 0.5f, 0f );
    // The selected state swaps to the selected icon atlas; the not-selected and disabled states
    // use the normal atlas with different colours.
    btn.onGfxStateCallback = delegate ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) {
      switch ( eState ) {
        case syvelinGui3dButtonProController.EGfxState.Selected:
          sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
          sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
          break;
        case syvelinGui3dButtonProController.EGfxState.LongDown:
          // Multiplying a Unity Color by 0.5 halves all four channels, alpha included, so the
          // pressed state is both darker and more transparent.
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
      }//switch//
    };
    // The sender button is ignored; the back event reports this controller.
    btn.onClickedCallback = delegate ( syvelinIGui3dButtonProController sender ) {
      if ( _onBackCallback != null ) {
        _onBackCallback( this );
      }//if//
    };
    _yearCalendar = syvelin.Unity.Gui.System.CreateYearCalendar();
    _yearCalendar.item.name = "_yearCalendar";
    _yearCalendar.item.transform.parent = gameObject.transform;
    _yearCalendar.item.transform.localPosition = v;
    _yearCalendar.item.mesh.isEmpty = true;
    _yearCalendar.titleBar.item.mesh.isEmpty = true;
    _yearCalendar.bottomTitleBar = true;
    // The calendar asks onGfxCalendar to style each day and reports taps to onCalendarDaySelect.
    // Both read _mapDays, so a day's look follows its assignment.
    _yearCalendar.onGfxStateCallback = onGfxCalendar;
    _yearCalendar.onDaySelectedCallback = onCalendarDaySelect;

    // Each tab is one timer. Its change and interaction callbacks redraw the calendar and move the
    // shadow buttons.
    _timersTab = syvelin.Unity.Gui.System.CreateTab();
    _timersTab.mode = syvelinGui3dTabProController.EMode.Rotate;
    _timersTab.item.name = "_timersTab";
    _timersTab.item.transform.parent = gameObject.transform;
    _timersTab.item.transform.localPosition = v;
    _timersTab.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
    _timersTab.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    _timersTab.onChangedCallback += onTabChanged;
    _timersTab.onInteractStartCallback += onTabInteractStart;
    _timersTab.onInteractCallback += onTabInteract;
    _timersTab.onInteractEndCallback += onTabInteractEnd;
    // The two shadow buttons are non-interactive and hidden until a tab interaction reports which
    // tabs are in view. They are parented to the tab strip so they move with it.
    _timerShadow0 = syvelin.Unity.Gui.System.CreateButton();
    _timerShadow0.label = string.Empty;
    _timerShadow0.item.name = "_timerShadow0";
    _timerShadow0.onGfxStateCallback += onGfxShadowState;
    _timerShadow0.item.isInteractive = false;
    _timerShadow0.item.mesh.isEmpty = true;
    _timerShadow0.item.isActive = false;
    _timerShadow1 = syvelin.Unity.Gui.System.CreateButton();
    _timerShadow1.label = string.Empty;
    _timerShadow1.item.name = "_timerShadow1";
    _timerShadow1.onGfxStateCallback += onGfxShadowState;
    _timerShadow1.item.isInteractive = false;
    _timerShadow1.item.mesh.isEmpty = true;
    _timerShadow1.item.isActive = false;
    _timerShadow0.item.transform.parent = _timersTab.item.transform;
    _timerShadow0.item.transform.localPosition = v;
    _timerShadow1.item.transform.parent = _timersTab.item.transform;
    _timerShadow1.item.transform.localPosition = v;
  }//onAwake//
  /// <summary>
  /// Only the text mesh and base item created in onAwake are terminated here.
  /// </summary>
  public void onDestroy () {
    _textItem.Term();
    _baseItem.Term();
  }//onDestroy//

  /// <summary>
  /// On a screen change the layout runs before the tab update, the reverse of the order in Update.
  /// </summary>
  private void onScreenChanged ( float w, float h ) {
    update_presentation();
    _timersTab.Update();
  }//onScreenChanged//
  private void onLayerChanged ( GameObject oObj, int previousLayer ) {
    // The chained assignment copies the root's new layer to all six child items in one statement.
    _textItem.gameObject.layer = _titleBar.item.layer = _timersTab.item.layer = _yearCalendar.item.layer = _timerShadow0.item.layer = _timerShadow1.item.layer = oObj.layer;
  }//onLayerChanged//
  private void onSizeChanged ( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ) {
    update_presentation();
  }//onSizeChanged//
  private void onTransparencyChanged ( float transparency ) {
    // One transparency value is pushed to all six child items.
    _textItem.transparency = _titleBar.item.transparency = _timersTab.item.transparency = _yearCalendar.item.transparency = _timerShadow0.item.transparency = _timerShadow1.item.transparency = transparency;
  }//onTransparencyChanged//
  /// <summary>
  /// Whatever state a shadow button reports, it is always drawn in the selected look.
  /// </summary>
  private void onGfxShadowState ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) {
    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
  }//onGfxShadowState//
  /// <summary>
  /// The tab strip reports two slots; an index of -1 means that slot has no tab, so its shadow is
  /// hidden. Only x is taken from the reported position, and a time of 0 applies the move and
  /// rotation at once.
  /// </summary>
  private void onTabInteractStart ( syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations ) {
    _timerShadow0.item.isActive = indices[0] != -1 ? true : false;
    _timerShadow1.item.isActive = indices[1] != -1 ? true : false;
    _timerShadow0.label = sender.GetTabName( indices[0] );
    _timerShadow1.label = sender.GetTabName( indices[1] );
    Vector3 v = _timerShadow0.item.transform.position;
    v.x = positions[0];
    _timerShadow0.item.TranslateInTime( v, 0f );
    _timerShadow0.item.RotateInTime( rotations[0], 0f );
    v = _timerShadow1.item.transform.position;
    v.x = positions[1];
    _timerShadow1.item.TranslateInTime( v, 0f );
    _timerShadow1.item.RotateInTime( rotations[1], 0f );
  }//onTabInteractStart//
  /// <summary>
  /// Follows the drag frame by frame with the same immediate placement as at the start of the
  /// interaction.
  /// </summary>
  private void onTabInteract ( syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations ) {
    _timerShadow0.item.isActive = indices[0] != -1 ? true : false;
    _timerShadow1.item.isActive = indices[1] != -1 ? true : false;
    _timerShadow0.label = sender.GetTabName( indices[0] );
    _timerShadow1.label = sender.GetTabName( indices[1] );
    Vector3 v = _timerShadow0.item.transform.position;
    v.x = positions[0];
    _timerShadow0.item.TranslateInTime( v, 0f );
    _timerShadow0.item.RotateInTime( rotations[0], 0f );
    v = _timerShadow1.item.transform.position;
    v.x = positions[1];
    _timerShadow1.item.TranslateInTime( v, 0f );
    _timerShadow1.item.RotateInTime( rotations[1], 0f );
  }//onTabInteract//
  /// <summary>
  /// At the end of a drag, a visible shadow animates to its resting place over a time of 0.5. A
  /// hidden one is placed directly through its transform, so it does not drift while invisible.
  /// </summary>
  private void onTabInteractEnd ( syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations ) {
    _timerShadow0.item.isActive = indices[0] != -1 ? true : false;
    _timerShadow1.item.isActive = indices[1] != -1 ? true : false;
    _timerShadow0.label = sender.GetTabName( indices[0] );
    _timerShadow1.label = sender.GetTabName( indices[1] );
    Vector3 v = _timerShadow0.item.transform.position;
    if ( _timerShadow0.item.isActive ) {
      v.x = positions[0];
      _timerShadow0.item.TranslateInTime( v, 0.5f );
      _timerShadow0.item.RotateInTime( rotations[0], 0.5f );
    } else {
      v.x = positions[0];
      _timerShadow0.item.transform.position = v;
      _timerShadow0.item.transform.rotation = rotations[0];
    }//if//
    v = _timerShadow1.item.transform.position;
    if ( _timerShadow1.item.isActive ) {
      v.x = positions[1];
      _timerShadow1.item.TranslateInTime( v, 0.5f );
      _timerShadow1.item.RotateInTime( rotations[1], 0.5f );
    } else {
      v.x = positions[1];
      _timerShadow1.item.transform.position = v;
      _timerShadow1.item.transform.rotation = rotations[1];
    }//if//
  }//onTabInteractEnd//
  /// <summary>
  /// The timer event fires first, then the calendar is redrawn so onGfxCalendar recolours every day
  /// for the new current timer.
  /// </summary>
  private void onTabChanged ( syvelinIGui3dTabProController sender ) {
    if ( _onTimerCallback != null ) {
      _onTimerCallback( this );
    }//if//
    _yearCalendar.Draw();
  }//onTabChanged//
  /// <summary>
  /// A tap cycles the day's assignment. A free day goes to the current timer. A day owned by
  /// another timer is moved to the current one. A day already owned by the current timer is freed.
  /// For example, with current timer 1, a day owned by 0 becomes 1, and a second tap removes it.
  /// </summary>
  private void onCalendarDaySelect ( syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController button ) {
    // The "yyyyMMdd" format produces the same key as SetTimerDay's zero-padded string.
    string day = sender.selectedDate.ToString( "yyyyMMdd" );
    int id = -1;
    if ( _mapDays.ContainsKey( day ) ) {
      id = _mapDays[day];
      if ( id != _timersTab.currentID ) {
        _mapDays[day] = _timersTab.currentID;
      } else {
        _mapDays.Remove( day );
      }//if//
    } else {
      _mapDays.Add( day, _timersTab.currentID );
    }//if//
  }//onCalendarDaySelect//
  /// <summary>
  /// A day owned by the current timer gets the selected colour, a day owned by another timer gets
  /// the disabled colour, and a free day gets a transparent mesh with normal text. Today's day then
  /// overrides the text with bold alert colour.
  /// </summary>
  private void onGfxCalendar ( syvelinIGui3dYearCalendarProController sender, bool isTodayDay, System.DateTime date, syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState ) {
    int timerId = _timersTab.currentID;
    string dateId = date.ToString( "yyyyMMdd" );
    if ( _mapDays.ContainsKey( dateId ) ) {
      button.item.mesh.isTrasparent = false;
      int result = _mapDays[dateId];
      if ( result != timerId ) {
        button.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
        button.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
      } else {
        button.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
        button.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
      }//if//
    } else {
      button.item.mesh.isTrasparent = true;
      button.text.color = syvelin.Unity.Gui.System.skin.textColor;
    }//if//
    if ( isTodayDay ) {
      button.text.fontStyle = FontStyle.Bold;
      button.text.color = syvelin.Unity.Gui.System.skin.alertColor;
    } else {
      button.text.fontStyle = FontStyle.Normal;
    }//if//
    // The text update applies the colour and font style set above.
    button.text.Update();
  }//onGfxCalendar//
  // METHODS ////////////////////////////////////////////////
  private void update_presentation () {
    _textItem.containerSize = _baseItem.size;
    _textItem.Update();
    Vector3 v1 = _baseItem.size;
    Vector3 v2 = _textItem.transform.localPosition;
    v2.x = 0f;
    v2.y = 0f;
    // Title Bar //
    v1.y = msUtility.CalculateHeightRow( 0f );
    _titleBar.item.size = v1;
    _titleBar.item.transform.localPosition = v2;
    _titleBar.text.fontSize = msUtility.CalculateHeightRow( 0f ) * 0.3f;
    _titleBar.text.Update();
    // YearCalendar //
    v2.y -= v1.y;
    // The calendar takes whatever height is left after the title row and the tab strip.
    v1.y = _baseItem.size.y - v1.y - syvelin.Unity.Gui.System.skin.titelBarHeight;
    _yearCalendar.item.size = v1;
    _yearCalendar.item.transform.localPosition = v2;
    // TimersTab //
    v2.y -= v1.y;
    v1.y = syvelin.Unity.Gui.System.skin.titelBarHeight;
    _timersTab.item.size = v1;
    _timersTab.item.transform.localPosition = v2;
    // TimerShadows //
    _timerShadow0.item.size = _timersTab.visibleSize;
    _timerShadow1.item.size = _timersTab.visibleSize;
  }//update_presentation//

}//syvelinGui3dEveYearTimerCalendarProController//
