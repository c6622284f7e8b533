/*
 * Binds a Seeker scene node to its row control, passes value and timer changes between them, and
 * in Timer mode builds a week-timer editor for the node. Row value changes go straight to the
 * node, and node changes marked Model are dispatched through _eve. In Timer mode, onBuildOptions
 * copies the node's timers into the timers field and opens a full-screen timer panel and an event
 * editor. Adding, editing, removing or toggling an event in the panel rewrites the selected
 * SceneWeekTimer and passes it to the node with SetTimer. onTimerChange refreshes that copy and
 * the open panel when timers come from Eve.
 */
using System.Collections.Generic;
using syvelin.Unity;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

public class seekerMVController : IBaseMVController
{
  private Seeker _seekerNode;
  private IEveClientController _eve;
  private syvelinIGui3dEveRowSeekerProController _seekerGfx;

  /// <summary>
  /// Timer panel opened in Timer mode. It is null while closed, which onTimerChange and Destroy
  /// check.
  /// </summary>
  private syvelinIGui3dEveTimerProController _timerGfx;
  /// <summary>
  /// Working copy of the node's timers. The panel callbacks edit it through the panel's selected
  /// timer index.
  /// </summary>
  private SceneWeekTimerCollection timers;
  private msSceneController _msSceneController;

  public seekerMVController(Seeker seekerNode, IEveClientController eve, syvelinIGui3dEveRowSeekerProController seekerGfx, msSceneController msSceneController = null)
  {
    _seekerNode = seekerNode;
    _eve = eve;
    _seekerGfx = seekerGfx;
    _msSceneController = msSceneController;

    onChangeEditMode(msUtility.editMode);
    msUtility.onChangeEditMode += onChangeEditMode;

    if (_seekerNode != null && _seekerGfx != null)
    {
      _seekerNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
      _seekerNode.onValueChangeCallback += onValueChangeCallback;

      // Shows whether the node already has timers; onTimerChange keeps this current.
      _seekerGfx.baseItemRow.isTimed = _seekerNode.isTimed;
      _seekerGfx.onValueChangeCallback += delegate(syvelinIGui3dEveRowSeekerProController sender, ESeekerValue value)
      {
        _seekerNode.SetValue(value);
      };

      _seekerGfx.onClickComponentCallback += onBuildOptions;

      _seekerNode.onTimerChangeCallback += onTimerChange;
      // Seeds the row with the node's present value.
      _seekerGfx.SetValue(_seekerNode.value);

      onGuiBehaviourChangeCallback(_seekerNode);
    }
  }
  #region Properties

  public Seeker SeekerNode
  {
    get { return _seekerNode; }
  }

  public IEveClientController Eve
  {
    get { return _eve; }
  }

  public syvelinIGui3dEveRowSeekerProController SeekerGfx
  {
    get { return _seekerGfx; }
  }

  public syvelinIGui3dBaseController baseGfx
  {
    get { return _seekerGfx; }
  }

  public string referenceID
  {
    get
    {
      if (_seekerNode != null) return _seekerNode.reference;
      return "-1";
    }
  }

  #endregion

  #region Methods

  /// <summary>
  /// Also destroys an open timer panel. The references are cleared last, so late callbacks fail
  /// isValid.
  /// </summary>
  public void Destroy()
  {
    msUtility.onChangeEditMode -= onChangeEditMode;

    if (_seekerNode != null)
    {
      _seekerNode.onValueChangeCallback -= onValueChangeCallback;
      _seekerNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
      _seekerNode.onTimerChangeCallback -= onTimerChange;
    }

    if (_timerGfx != null)
    {
      GameObject.Destroy(_timerGfx.item.gameObject);
      _timerGfx = null;
    }

    _eve = null;
    _seekerNode = null;
    _seekerGfx = null;
  }

  public void UpdatePresentation()
  {
    if (_seekerGfx != null)
    {
      _seekerGfx.Update();
    }
  }

  #endregion

  #region Business NODE callbacks

  void onGuiBehaviourChangeCallback(Base sender)
  {
    _seekerGfx.IsHide = sender.isHide;
    _seekerGfx.IsDisable = sender.isDisable;
  }

  /// <summary>
  /// A model change is dispatched and the feedback bar is shown. A change marked Eve shows the bar
  /// only while the node still waits for a response, and copies the node's value into the row.
  /// </summary>
  void onValueChangeCallback(Base sender, EChanger eChanger)
  {
    if (!isValid())
      return;

    Seeker node = sender as Seeker;
    switch (eChanger)
    {
      case EChanger.Model:
        _eve.DispatchNodeValue(sender);
        _seekerGfx.isFeedbackBarVisible = true;
        break;
      case EChanger.Eve:
        _seekerGfx.isFeedbackBarVisible = node.isWaitingResponse;
        _seekerGfx.SetValue(node.value);
        break;
    }
  }
  #endregion

  #region Private methods
  private void onBuildOptions()
  {
    switch (msUtility.editMode)
    {
      case EEditMode.Timer:
        // Takes a fresh copy of the node's timers each time the panel opens.
        timers = new SceneWeekTimerCollection(_seekerNode.GetTimers());
        _timerGfx = msFactory.CreateTimer("_timer_" + _seekerGfx.baseItemRow.label);

        // Fills the full view width and the app height from the top-left. A z of -1 places the
        // panel in front, and the resize handler below repeats the same three steps.
        _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
        _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
        _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);

        _timerGfx.item.onScreenChangedCallback += delegate(float w, float h)
        {
          _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
          _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
          _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
        };
        // Keeps the panel item on whatever layer its object moves to.
        _timerGfx.item.onLayerChangedCallback += delegate(GameObject Obj, int previousLayer)
        {
          _timerGfx.item.layer = Obj.layer;
        };

        _timerGfx.item.onTransparencyCallback += delegate(float transparency)
        {
          _timerGfx.item.transparency = transparency;
        };

        _timerGfx.item.layer = _seekerGfx.item.layer;
        _timerGfx.label = _seekerGfx.baseItemRow.label;

        // Adds one tab per entry of msUtility.timers and selects index 0 first. The handlers below
        // index timers with the same currentTimer.
        foreach (string day in msUtility.timers)
        {
          _timerGfx.AddTimer(day);
        }

        _timerGfx.currentTimer = 0;
        // Fills the selected day with summaries of the events whose day mask matches. A
        // currentTimer of -1 means no timer is selected, and then nothing is added.
        syvelinGui3dEveTimerProControllerEvent onDayEvent = delegate(syvelinIGui3dEveTimerProController sender)
        {
          if (sender.currentTimer > -1)
          {
            SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);

            List<SceneWeekTimer.Event> list = timer.GetEventsByDaysMask((byte)sender.currentDayMask);
            for (int i = 0; i < list.Count; i++)
            {
              SceneWeekTimer.Event events = (SceneWeekTimer.Event)list[i];
              // Bit 128 of daysMask marks an enabled event, so the summary is disabled when that
              // bit is clear. With the day bits read by the editor below, 129 is Monday enabled
              // and 1 is Monday disabled.
              syvelinIGui3dEveEventSummaryProController eventGfx = sender.AddEvent(events.daysMask, events.hour, events.minutes, ((events.daysMask & (byte)128) == (byte)128 ? false : true));
              // Links the summary to its event so the remove and edit handlers can find it later.
              sender.SetEventUserData(eventGfx, events);

              // The stored value is a level from 0 to 4, mapped to Idle, PrevPlay, PrevStop,
              // NextPlay and NextStop. Any other number leaves the clone at the row's current
              // value.
              byte level = byte.Parse(events.value);
              syvelinIGui3dEveRowSeekerProController component = CloneComponent();
              switch(level)
              {
                case 0:
                  component.SetValue(ESeekerValue.Idle);
                  break;
                case 1:
                  component.SetValue(ESeekerValue.PrevPlay);
                  break;
                case 2:
                  component.SetValue(ESeekerValue.PrevStop);
                  break;
                case 3:
                  component.SetValue(ESeekerValue.NextPlay);
                  break;
                case 4:
                  component.SetValue(ESeekerValue.NextStop);
                  break;
              }
             
              eventGfx.AddComponent(component);
              eventGfx.Update();
            }
          }
        };

        _timerGfx.onDayCallback += onDayEvent;
        _timerGfx.onDayRebuildCallback += onDayEvent;

        // A new summary becomes an event with the value "0", which shows as Idle. Bit 128 is set
        // unless the summary is disabled. Each of these handlers ends by passing the changed timer
        // to the node with SetTimer.
        _timerGfx.onCreateEventSummary += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
        {
          if (sender.currentTimer > -1)
          {
            byte maskday = (byte)summary.maskDays;
            maskday |= (byte)((summary.disable == true) ? 0 : 128);

            SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
            SceneWeekTimer.Event ev = timer.AddEvent(summary.hours, (byte)summary.minutes, 0, maskday, "0");
            sender.SetEventUserData(summary, ev);

            _seekerNode.SetTimer(timer);
          }
        };
        _timerGfx.onEventRemoveCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
        {
          if (sender.currentTimer > -1)
          {
            SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);

            SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
            if (ev != null)
            {
              timer.RemoveEvent(ev);
              _seekerNode.SetTimer(timer);
            }
          }
        };
        // Events are not changed in place. The old event is removed, a new one is added with the
        // edited time and days and the old value, and the summary is relinked to it so later edits
        // find the current event.
        _timerGfx.onEventEditCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary)
        {
          if (sender.currentTimer > -1)
          {
            int maskday = edit.maskDays;
            if (summary.disable == true)
            {
              // Keeps the enable bit in step with the summary. Days 3 (Monday and Tuesday) become
              // 131 when enabled and stay 3 when disabled.
              maskday &= ~128;
            }
            else
            {
              maskday |= 128;
            }

            SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);

            SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
            if (ev != null)
            {
              string _value = ev.value;

              timer.RemoveEvent(ev);

              SceneWeekTimer.Event newEvent = timer.AddEvent(edit.hours, (byte)edit.minutes, 0, (byte)maskday, _value);
              sender.SetEventUserData(summary, newEvent);

              _seekerNode.SetTimer(timer);
            }
          }
        };
        // Keeps the time and day mask and replaces only the value with the one chosen on the
        // summary.
        _timerGfx.onEventEditValueCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
        {
          if (sender.currentTimer > -1)
          {
            SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);

            SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
            if (ev != null)
            {
              byte hours = ev.hour;
              byte minutes = ev.minutes;
              byte code = ev.daysMask;

              timer.RemoveEvent(ev);

              SceneWeekTimer.Event newEvent = timer.AddEvent(hours, minutes, 0, code, summary.GetValue());
              sender.SetEventUserData(summary, newEvent);

              _seekerNode.SetTimer(timer);
            }
          }
        };

        // Uses the same replace-and-relink steps as an edit, but the time and days come from the
        // summary itself, so only the enable bit changes.
        _timerGfx.onEventStateCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
        {
          if (sender.currentTimer > -1)
          {
            int maskday = summary.maskDays;
            if (summary.disable == true)
            {
              maskday &= ~128;
            }
            else
            {
              maskday |= 128;
            }

            SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);

            SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
            if (ev != null)
            {
              string _value = ev.value;

              timer.RemoveEvent(ev);

              SceneWeekTimer.Event newEvent = timer.AddEvent(summary.hours, (byte)summary.minutes, 0, (byte)maskday, _value);

              sender.SetEventUserData(summary, newEvent);

              _seekerNode.SetTimer(timer);
            }
          }
        };

        // Closing the panel destroys it and clears _timerGfx, which stops onTimerChange from
        // refreshing it.
        _timerGfx.onBackCallback = delegate(syvelinIGui3dEveTimerProController sender)
        {
          GameObject.Destroy(_timerGfx.item.gameObject);
          _timerGfx = null;
        };

        // Shared editor for single events. Its back and delete handlers both end by hiding it.
        syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
        oEventGfx.onBackCallback += delegate(syvelinIGui3dEventProController senders)
        {
          int cycle = senders.maskDays;
          string t = string.Empty;
          if ((cycle & (1)) == 1)
          {
            t += "MO ";
          }

          if ((cycle & (2)) == 2)
          {
            t += "TU ";
          }

          if ((cycle & (4)) == 4)
          {
            t += "WE ";
          }

          if ((cycle & (8)) == 8)
          {
            t += "TH ";
          }

          if ((cycle & (16)) == 16)
          {
            t += "FR ";
          }

          if ((cycle & (32)) == 32)
          {
            t += "SA ";
          }

          if ((cycle & (64)) == 64)
          {
            t += "SU ";
          }

          oEventGfx.item.Show(false, true, 0, true);
        };
        oEventGfx.onDeleteCallback += delegate(syvelinIGui3dEventProController senders)
        {
          oEventGfx.item.Show(false, true, 0, true);
        };
        oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
        oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        // Placed 0.1 in front of the timer panel so it covers the panel when shown. It starts
        // inactive.
        oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
        oEventGfx.item.onScreenChangedCallback = delegate(float w, float h)
        {
          oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
          oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
          oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
        };
        oEventGfx.item.isActive = false;

        // Hands the editor to the panel before the panel's events are built.
        _timerGfx.SetEventController(oEventGfx);
        oEventGfx.Update();

        // Opens on today, then clears, redispatches and updates the events with the same sequence
        // onTimerChange uses after new timers arrive.
        _timerGfx.SelectToday();

        _timerGfx.RemoveAllEvents();
        _timerGfx.DispatchEvents();
        _timerGfx.Update();
        break;

      case EEditMode.EditUI:
        // EditUI opens an editor whose remove action detaches the node and, when a scene
        // controller was given, refreshes the scene view.
        editUIMVController editUI = new editUIMVController(_seekerNode, _seekerGfx, true);
        editUI.onRemoveClicked = delegate(editUIMVController sender)
        {
          _seekerNode.parent.RemoveChild(_seekerNode);
          if (_msSceneController != null) _msSceneController.RefreshCurrentNode();
        };
        break;
    }
  }

  /// <summary>
  /// Runs on every timer change. The row's timed flag and the panel's feedback bar follow the node
  /// first. Model changes dispatch the single timer through _eve, while changes marked Eve rebuild
  /// the timers copy and redraw an open panel.
  /// </summary>
  void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
  {
    _seekerGfx.baseItemRow.isTimed = _seekerNode.isTimed;
    if (_timerGfx != null)
    {
      _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
    }
    switch (eChanger)
    {
      case EChanger.Model:
        _eve.DispatchTimer(oTimer);
        break;
      case EChanger.Eve:
        {
          timers = new SceneWeekTimerCollection(sender.GetTimers());
          if (_timerGfx != null)
          {
            _timerGfx.RemoveAllEvents();
            _timerGfx.DispatchEvents();
            _timerGfx.Update();
          }
        }
        break;
    }
  }

  /// <summary>
  /// Makes a backgroundless, icon-style copy of the row with the same label, icons and current
  /// value. It serves as the value preview inside an event summary.
  /// </summary>
  private syvelinIGui3dEveRowSeekerProController CloneComponent()
  {
    syvelinIGui3dEveRowSeekerProController newSeeker = msFactory.CreateSeeker(_seekerGfx.baseItemRow.label);

    newSeeker.SetIcon(_seekerGfx.prevIcon, _seekerGfx.nextIcon);
    newSeeker.SetValue(_seekerGfx.GetValue());

    newSeeker.baseItemRow.withoutBackground = true;
    newSeeker.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
    return newSeeker;
  }
  #endregion

  #region Android callbacks (Interface)
  /// <summary>
  /// Timer and EditUI turn timer mode on, and Info, Normal and Recording turn it off. Other modes
  /// leave it unchanged.
  /// </summary>
  private void onChangeEditMode(EEditMode mode)
  {
    switch (mode)
    {
      case EEditMode.Info:
        if (_seekerGfx != null)
          _seekerGfx.isTimerMode = false;
        break;
      case EEditMode.Normal:
        if (_seekerGfx != null)
          _seekerGfx.isTimerMode = false;
        break;
      case EEditMode.Recording:
        if (_seekerGfx != null)
          _seekerGfx.isTimerMode = false;
        break;
      case EEditMode.Timer:
      case EEditMode.EditUI:
        if (_seekerGfx != null)
          _seekerGfx.isTimerMode = true;
        break;
    }
  }

  #endregion

  #region Private methods

  /// <summary>
  /// Returns false after Destroy, so callbacks that arrive late return early.
  /// </summary>
  private bool isValid()
  {
    return _seekerGfx != null && _eve != null && _seekerNode != null;
  }
  #endregion
}
