/*
 * Binds a scene-graph slider node to a 3D slider row widget and keeps the two in step both ways.
 * Node values are stored normalized and scaled by the widget's max for display. Releasing the
 * widget writes the value back divided by max, and the node's model-side change path forwards it
 * to the client controller. In timer edit mode, tapping the row opens a weekly timer screen. Its
 * add, edit, remove, value and state callbacks rewrite events in a local timer collection and push
 * the affected week back to the node. Destroy must be called to unhook the static edit-mode
 * handler and the node callbacks.
 */
using System;
using System.Collections.Generic;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using UnityEngine;
using syvelin.Unity.Gui;
using ArabicSupport;

public class sliderMVController: IBaseMVController
{
    private syvelin.Eden.SceneGraph.Slider _sliderNode;
    private IEveClientController _eve;
	private syvelinIGui3dEveRowSliderProController _sliderGfx;
	/// <summary>
	/// Non-null only while the timer screen is open; the screen's back callback and Destroy both
	/// clear it, and onTimerChange checks it before touching the screen.
	/// </summary>
	private syvelinIGui3dEveTimerProController _timerGfx;
	/// <summary>
	/// Local copy of the node's weekly timers. It is rebuilt when the timer screen opens and when
	/// Eve reports a timer change. The timer callbacks edit this copy and then send one week to the
	/// node through SetTimer.
	/// </summary>
	private syvelin.Eden.SceneWeekTimerCollection timers;
	private ResourcesManager _m_resources;
	private msSceneController _msSceneController;
	public sliderMVController(syvelin.Eden.SceneGraph.Slider sliderNode, IEveClientController eve, syvelinIGui3dEveRowSliderProController sliderGfx, ResourcesManager m_resources, msSceneController msSceneController=null)
    {
		_sliderNode = sliderNode;
		_eve = eve;
		_sliderGfx = sliderGfx;
		_m_resources = m_resources;
		_msSceneController = msSceneController;

		// The mode is applied and the static handler subscribed before the null check below. So
		// even a controller with no node or widget is subscribed and still needs Destroy.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += onChangeEditMode;

		// Returning here leaves no node callbacks registered; Destroy's null check on the node
		// covers that case.
		if (_sliderNode == null || _sliderGfx == null) {
			return;
		}


		_sliderGfx.isFeedbackBarVisible = _sliderNode.isWaitingResponse;

		_sliderGfx.baseItemRow.isTimed = _sliderNode.isTimed;
		_sliderNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
		_sliderNode.onValueChangeCallback += onValueChangeCallback;

		// Range must be set before SetValue, because the value shown is derived from max.
		_sliderGfx.min = _sliderNode.min;
		_sliderGfx.max = _sliderNode.max;
		_sliderGfx.step = _sliderNode.step;

		// The node value is normalized, so it is scaled for display: node value 0.25 with max 100
		// shows 25.
		_sliderGfx.SetValue(_sliderNode.value*_sliderGfx.max);
		//icon
		IconModel model = new IconModel ();
		// Only the first icon entry is used, so the node needs at least one icon or this indexing
		// throws.
		Texture2D texture2D = _m_resources.GetTexture2D (_sliderNode.icons [0].srcId);
		Vector3 from = new Vector3 (_sliderNode.icons [0].textureTransform.offset [0], _sliderNode.icons [0].textureTransform.offset [1]);
		Vector3 baseSize = new Vector3 (_sliderNode.icons [0].textureTransform.size [0], _sliderNode.icons [0].textureTransform.size [1]);
		Color32 colorReset = new Color32 (_sliderNode.icons [0].color.r, _sliderNode.icons [0].color.g, _sliderNode.icons [0].color.b,_sliderNode.icons [0].color.a);
		model.Init (texture2D, baseSize, from, colorReset, null, Vector2.one, Vector2.zero, Color.clear, EEditMode.Normal);
		_sliderGfx.SetIcon(model);

		// The suffix is copied only when the node shows a label; otherwise the widget keeps its
		// own suffix.
		if (_sliderNode.noLabel == false) {
			_sliderGfx.suffix = _sliderNode.suffix;
		}

		_sliderGfx.digits = _sliderNode.digits;

		// On release the widget value is normalized back: 25 with max 100 stores 0.25. A max of 0
		// stores 0 instead of dividing by zero.
		_sliderGfx.onSliderUpCallback = delegate(syvelinIGui3dEveRowSliderProController sender) {
			if (_sliderGfx.max == 0f) {
				_sliderNode.SetValue(0f);
			} else {
				_sliderNode.SetValue(_sliderGfx.value / _sliderGfx.max);
			}
		};

		_sliderGfx.onClickComponentCallback += onBuildOptions;

		_sliderNode.onTimerChangeCallback += onTimerChange;
		// Applies the node's current hide and disable flags once, since the callback only fires on
		// later changes.
		onGuiBehaviourChangeCallback (sliderNode);
    }

	public syvelin.Eden.SceneGraph.Slider SliderNode {
		get {
			return _sliderNode;
		}
	}

	public IEveClientController Eve {
		get {
			return _eve;
		}
	}

	public syvelinIGui3dEveRowSliderProController SliderGfx {
		get {
			return _sliderGfx;
		}
	}

	public syvelinIGui3dBaseController baseGfx {
		get {
			return _sliderGfx;
		}
	}

	/// <summary>
	/// Falls back to "-1" when there is no node, including after Destroy has cleared it.
	/// </summary>
	public string referenceID {
		get {
			if (_sliderNode != null) {
				return _sliderNode.reference;
			}
			return "-1";
		}
	}

	public void Destroy() {
		// The edit-mode event is static, so until it is removed it keeps this controller reachable
		// and calling into it.
		msUtility.onChangeEditMode -= onChangeEditMode;

		if (_sliderNode != null) {
			_sliderNode.onValueChangeCallback -= onValueChangeCallback;
			_sliderNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
			_sliderNode.onTimerChangeCallback -= onTimerChange;
		}
		// An open timer screen belongs to this controller and is destroyed with it.
		if (_timerGfx != null) {
			UnityEngine.Object.Destroy(_timerGfx.item.gameObject);
			_timerGfx = null;
		}
		_eve = null;
		_sliderNode = null;
		_sliderGfx = null;
	}

	public void UpdatePresentation() {
		if (_sliderGfx != null) {
			_sliderGfx.Update ();
		}
	}

	/// <summary>
	/// Has no null checks, so it relies on Destroy unsubscribing before the widget is cleared.
	/// </summary>
	private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
		_sliderGfx.IsHide = sender.isHide;
		_sliderGfx.IsDisable = sender.isDisable;
	}

	/// <summary>
	/// Model means the change started locally: it is sent through the client controller and the
	/// feedback bar is shown while waiting. Eve means a remote update: the bar follows the node's
	/// waiting flag and the widget shows the new value times max.
	/// </summary>
	private void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger) {
		if (!isValid ()) return;

		syvelin.Eden.SceneGraph.Slider node = sender as syvelin.Eden.SceneGraph.Slider;

    	switch (eChanger) 
    	{
    	case EChanger.Model:
			_eve.DispatchNodeValue(sender);
    		_sliderGfx.isFeedbackBarVisible = true;
        	break;

    	case EChanger.Eve:
			_sliderGfx.isFeedbackBarVisible = _sliderNode.isWaitingResponse;
			_sliderGfx.SetValue(node.value*_sliderGfx.max);	
			break;
		}
	}

	/// <summary>
	/// Row click handler; what it opens depends on the current edit mode.
	/// </summary>
	private void onBuildOptions() {
		switch (msUtility.editMode) {
		case EEditMode.Timer:
			// Takes a fresh snapshot of the node's timers that the callbacks below edit.
			timers = new syvelin.Eden.SceneWeekTimerCollection(_sliderNode.GetTimers());

			// The timer screen spans the camera's view width and the app height, is aligned
			// top-left and moved to z -1 so it sits in front of the row. The screen-change handler
			// repeats this layout.
			_timerGfx = msFactory.CreateTimer("_timer_"+_sliderGfx.baseItemRow.label);
			_timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
			_timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
			_timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);
			_timerGfx.item.onScreenChangedCallback += delegate(float w, float h) {
				_timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
				_timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
				_timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);
			};
			// Copies the new layer and transparency reported by the item back onto the item's own
			// properties.
			_timerGfx.item.onLayerChangedCallback += delegate(GameObject Obj, int previousLayer) {
				_timerGfx.item.layer = Obj.layer;
			};
			_timerGfx.item.onTransparencyCallback += delegate(float transparency) {
				_timerGfx.item.transparency = transparency;
			};
			_timerGfx.item.layer = _sliderGfx.item.layer;
			_timerGfx.label = _sliderGfx.baseItemRow.label;

			// One timer entry per name in msUtility.timers, with the first one selected.
			foreach (string v in msUtility.timers) {
				_timerGfx.AddTimer(v);
			}
			_timerGfx.currentTimer = 0;

			// Builds one summary per event of the selected timer on the selected days. Bits 0x01
			// to 0x40 are Monday to Sunday, as the day-name mapping below shows, and 0x80 marks an
			// enabled event. The fourth AddEvent argument is true exactly when 0x80 is clear.
			syvelinGui3dEveTimerProControllerEvent onDayCallback = delegate(syvelinIGui3dEveTimerProController sender)  {
				if (sender.currentTimer > -1) {
					//Eventos del dia
					syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
					List<syvelin.Eden.SceneWeekTimer.Event> events= timerWeek.GetEventsByDaysMask((byte)sender.currentDayMask);
					for (int n=0; n<events.Count; n++) {
						syvelin.Eden.SceneWeekTimer.Event o = events[n];
						syvelinIGui3dEveEventSummaryProController oSummary = sender.AddEvent (o.daysMask, o.hour, o.minutes, ((o.daysMask & 0x80) == 0x80) ? false : true);
						sender.SetEventUserData(oSummary, o);

						// Event values are invariant-culture strings of the normalized value:
						// "0.5" with max 100 shows 50 in the cloned slider.
						float previousValue = float.Parse(o.value, System.Globalization.CultureInfo.InvariantCulture);
						syvelinIGui3dEveRowSliderProController sliderUnit = CloneComponent();
						sliderUnit.SetValue(previousValue*sliderUnit.max);
						oSummary.AddComponent(sliderUnit);
						oSummary.Update();
					}
				}
			};

			// The same builder serves both picking a day and rebuilding the day.
			_timerGfx.onDayCallback += onDayCallback;
			_timerGfx.onDayRebuildCallback += onDayCallback;

			// A new event starts with value "0" and gets 0x80 unless the summary is disabled. It
			// is stored as the summary's user data so the later callbacks can find it.
			_timerGfx.onCreateEventSummary += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
				if (sender.currentTimer > -1) {
					byte mask = (byte)summary.maskDays;
					if (summary.disable == false) {
						mask |= 0x80;
					}
					syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
					syvelin.Eden.SceneWeekTimer.Event o = timerWeek.AddEvent(summary.hours, summary.minutes, 0, mask, "0");
					sender.SetEventUserData(summary, o);
					_sliderNode.SetTimer(timerWeek);
				}
			};
			_timerGfx.onEventRemoveCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
				if (sender.currentTimer > -1) {
					syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
					syvelin.Eden.SceneWeekTimer.Event o = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
					if (o != null) {
						timerWeek.RemoveEvent(o);
						_sliderNode.SetTimer(timerWeek);
					}
				}
			};
			// Events are replaced rather than changed: the old one is removed and a new one added
			// with the editor's time and days and the old value. The summary's user data is then
			// pointed at the new event.
			_timerGfx.onEventEditCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary) {
				if (sender.currentTimer > -1) {
					int mask = edit.maskDays;
					if (summary.disable) {
						mask &= ~0x80;
					} else {
						mask |= 0x80;
					}
					syvelin.Eden.SceneWeekTimer w = timers.GetTimerWeekByIndex(sender.currentTimer);
					syvelin.Eden.SceneWeekTimer.Event o = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
					if (o != null) {
						string previousValue = o.value;
						w.RemoveEvent(o);
						syvelin.Eden.SceneWeekTimer.Event o2 = w.AddEvent(edit.hours, edit.minutes, 0, (byte)mask, previousValue);
						sender.SetEventUserData(summary, o2);
						_sliderNode.SetTimer(w);
					}
				}
			};

			// Keeps the time and mask but stores the widget value divided by the node max: "30"
			// with max 60 becomes "0.5".
			_timerGfx.onEventEditValueCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
				if (sender.currentTimer > -1) {
					syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
					syvelin.Eden.SceneWeekTimer.Event o = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
					if (o != null) {
						byte hour=o.hour;
						byte minutes=o.minutes;
						byte mask=o.daysMask;
						timerWeek.RemoveEvent(o);

						string value = (float.Parse(summary.GetValue())/_sliderNode.max).ToString(System.Globalization.CultureInfo.InvariantCulture);
						syvelin.Eden.SceneWeekTimer.Event o2 = timerWeek.AddEvent(hour, minutes, 0, mask, value);
						sender.SetEventUserData(summary, o2);
						_sliderNode.SetTimer(timerWeek);
					}
				}
			};

			// Enables or disables the event by setting or clearing 0x80 on the summary's mask,
			// using the same remove-and-add replacement as an edit.
			_timerGfx.onEventStateCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
				if (sender.currentTimer > -1) {
					int mask = summary.maskDays;
					if (summary.disable) {
						mask &= ~0x80;
					} else {
						mask |= 0x80;
					}
					syvelin.Eden.SceneWeekTimer w = timers.GetTimerWeekByIndex(sender.currentTimer);
					syvelin.Eden.SceneWeekTimer.Event o = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
					if (o != null) {
						string value = o.value;
						w.RemoveEvent(o);
						syvelin.Eden.SceneWeekTimer.Event o2 = w.AddEvent(summary.hours, summary.minutes, 0, (byte)mask, value);
						sender.SetEventUserData(summary, o2);
						_sliderNode.SetTimer(w);
					}
				}
			};
	
			//Lista de eventos, que hacer cuando desea volver
			_timerGfx.onBackCallback = delegate(syvelinIGui3dEveTimerProController sender) {
				UnityEngine.GameObject.Destroy(_timerGfx.item.gameObject);

				_timerGfx = null;
			};

			//Crear edit evento
			syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
			oEventGfx.onBackCallback += delegate(syvelinIGui3dEventProController senders) {
				int mask = senders.maskDays;
				string msg_days = "";
				if ((mask & 0x1) == 0x1)
					msg_days+="MO ";
				if ((mask & 0x2) == 0x2)
					msg_days+="TU ";
				if ((mask & 0x4) == 0x4)
					msg_days+="WE ";
				if ((mask & 0x8) == 0x8)
					msg_days+="TH ";
				if ((mask & 0x10) == 0x10)
					msg_days+="FR ";
				if ((mask & 0x20) == 0x20)
					msg_days+="SA ";
				if ((mask & 0x40) == 0x40)
					msg_days+="SU ";
				oEventGfx.item.Show(false, true, 0f, true);
			};
			oEventGfx.onDeleteCallback += delegate(syvelinIGui3dEventProController senders) {
				oEventGfx.item.Show(false, true, 0f, true);
			};
			oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
			oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z-0.1f);
			oEventGfx.item.onScreenChangedCallback = delegate(float w, float h) {
				oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
				oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z-0.1f);
			};
			oEventGfx.item.isActive = false;
			_timerGfx.SetEventController(oEventGfx);
			oEventGfx.Update();

			//Seleccion el "Hoy"
			_timerGfx.SelectToday();
			_timerGfx.RemoveAllEvents();
			_timerGfx.DispatchEvents();
			_timerGfx.Update();
		break;
		case EEditMode.EditUI:
			// The EditUI overlay's remove action detaches the node from its parent. It refreshes
			// the scene controller only when one was passed in.
			editUIMVController aUI=new editUIMVController(_sliderNode, _sliderGfx, true);
			aUI.onRemoveClicked=delegate(editUIMVController sender) {
				_sliderNode.parent.RemoveChild(_sliderNode);
				if (_msSceneController != null) {
					_msSceneController.RefreshCurrentNode ();
				}
			};
		break;
		}
	}

	/// <summary>
	/// Model sends the changed week through the client controller. Eve rebuilds the local
	/// collection from the node and, if the screen is open, clears and redispatches its events.
	/// </summary>
	private void onTimerChange(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneWeekTimer oTimer, EChanger eChanger) {
		_sliderGfx.baseItemRow.isTimed = _sliderNode.isTimed;

		if (_timerGfx != null) {
			_timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
		}

		switch (eChanger) {
		case EChanger.Model:
			_eve.DispatchTimer(oTimer);
			break;
		case EChanger.Eve:
			timers = new syvelin.Eden.SceneWeekTimerCollection(sender.GetTimers());
			if (_timerGfx != null) {
				_timerGfx.RemoveAllEvents();
				_timerGfx.DispatchEvents();
				_timerGfx.Update();
			}
			break;
		}
	}

	/// <summary>
	/// Makes a background-less, icon-style copy of the row slider for event summaries. The value is
	/// set here before max and step are copied, so the caller in the day builder sets it again
	/// afterwards.
	/// </summary>
	private syvelinIGui3dEveRowSliderProController CloneComponent() {
		syvelinIGui3dEveRowSliderProController oResult = msFactory.CreateSlider(_sliderGfx.baseItemRow.label);
		oResult.SetValue(_sliderGfx.value);
		oResult.digits = _sliderGfx.digits;
		oResult.suffix = _sliderGfx.suffix;
		oResult.max = _sliderGfx.max;
		oResult.min = _sliderGfx.min;
		oResult.step = _sliderGfx.step;
		oResult.baseItemRow.withoutBackground = true;
		oResult.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
		return oResult;
	}

	/// <summary>
	/// Timer and EditUI modes turn on the widget's timer look; Info, Normal and Recording turn it
	/// off. Any other mode leaves it unchanged.
	/// </summary>
	private void onChangeEditMode(EEditMode mode) {
		switch (mode) {
		case EEditMode.Info:
			if (_sliderGfx != null) {
				_sliderGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Normal:
			if (_sliderGfx != null) {
				_sliderGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Recording:
			if (_sliderGfx != null) {
				_sliderGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Timer:
		case EEditMode.EditUI:
			if (_sliderGfx != null) {
				_sliderGfx.isTimerMode = true;
			}
			break;
		}
	}

	/// <summary>
	/// Fails after Destroy, which blocks value callbacks from reaching cleared references.
	/// </summary>
	private bool isValid() {
		return _sliderGfx != null && _eve != null && _sliderNode != null;
	}
}
