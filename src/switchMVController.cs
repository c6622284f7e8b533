/*
 * Binds one scene-graph switch node to its row widget in both directions and, in timer mode,
 * builds a weekly-timer editor for it. The constructor copies the node's hide and disable flags,
 * value and send mode onto the widget. It then subscribes so that node value changes marked Model
 * go to the eve client, while those marked Eve redraw the widget; widget toggles write 0 or 1 back
 * into the node. A row click runs onBuildOptions, which opens either the timer screen or an
 * edit-UI controller, depending on the edit mode. Timer edits change the local timers copy and
 * push each edited timer to the node with SetTimer; Destroy unhooks the subscriptions.
 */
using UnityEngine;

    public class switchMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.Switch _switchNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveRowSwitchProController _switchGfx;
        /// <summary>
        /// Working copy of the node's week timers. It is built when the timer screen opens and
        /// rebuilt when eve reports a timer change. Every timer handler below looks a week timer up
        /// in it by the screen's currentTimer index, edits it, and hands it back to the node with
        /// SetTimer.
        /// </summary>
        private syvelin.Eden.SceneWeekTimerCollection timers;
        /// <summary>
        /// The open timer screen, or null when none is open. It is set in onBuildOptions and
        /// cleared by the screen's back button or by Destroy; onTimerChange checks it before
        /// touching it.
        /// </summary>
        private syvelinIGui3dEveTimerProController _timerGfx;

        private msSceneController _msSceneController;

        public switchMVController(	syvelin.Eden.SceneGraph.Switch switchNode,
                                                                    syvelin.Unity.IEveClientController eve,
                                                                    syvelinIGui3dEveRowSwitchProController switchGfx,
                                                                    msSceneController sceneController = null) {
            _switchNode = switchNode;
            _eve = eve;
            _switchGfx = switchGfx;
            _msSceneController = sceneController;

            // Applies the current edit mode at once, because the subscription below only fires on
            // later changes. The subscription is made even when node or widget is null, so every
            // instance stays hooked until Destroy removes it.
            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            // All node and widget wiring below needs both objects; with either one null, the
            // controller only follows edit-mode changes.
            if (_switchNode != null && _switchGfx != null) {
                _switchNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
                _switchNode.onValueChangeCallback += onValueChangeCallback;

                _switchGfx.baseItemRow.overflowScale = new Vector3(0.8f, 1f);
                // If the node is still waiting for a response when the row is built, the feedback
                // bar starts visible.
                _switchGfx.isFeedbackBarVisible = _switchNode.isWaitingResponse;

                // Only the values 0 and 1 map to off and on; any other byte leaves the widget's
                // state unchanged. onValueChangeCallback uses the same rule for Eve updates.
                if (switchNode.value == 0) {
                    _switchGfx.SetValue(false); 
                }
                else if(switchNode.value == 1) {
                    _switchGfx.SetValue(true); 
                }

                // The three send modes map one to one onto the widget's modes; any other node mode
                // leaves the widget's default in place.
                switch (_switchNode.switchMode) {
                    case syvelin.Eden.SceneGraph.ESwitchMode.Normal:
                        _switchGfx.switchMode = EGfxSwitchMode.Normal;
                    break;

                    case syvelin.Eden.SceneGraph.ESwitchMode.SendOnlyOff:
                        _switchGfx.switchMode = EGfxSwitchMode.SendOnlyOff;
                    break;

                    case syvelin.Eden.SceneGraph.ESwitchMode.SendOnlyOn:
                        _switchGfx.switchMode = EGfxSwitchMode.SendOnlyOn;
                    break;
                }
				
				// A user toggle on the widget is written into the node as byte 1 for on and 0 for
				// off. The node's own value callback then decides whether anything is dispatched.
				_switchGfx.onValueChangeCallback += delegate(syvelinIGui3dEveRowSwitchProController sender) {
                    bool isOn = sender.GetValue ();

					if (isOn) {
						_switchNode.SetValue((byte)1);
					} else {
						_switchNode.SetValue((byte)0);
					}
				};

				// The edit mode is read at click time, not here, so the same click can open either
				// the timer editor or the edit-UI controller.
				_switchGfx.onClickComponentCallback += onBuildOptions;

                _switchNode.onTimerChangeCallback += onTimerChange;

                // Called once by hand to copy the current hide and disable flags, since the
                // callback only fires on later changes.
                onGuiBehaviourChangeCallback (_switchNode);

                // The row's timed marker is set here and refreshed again on every timer change.
                _switchGfx.baseItemRow.isTimed = _switchNode.isTimed;
			}
		}

        public syvelin.Eden.SceneGraph.Switch SwitchNode {
			get { return _switchNode; }
		}

		public syvelin.Unity.IEveClientController Eve {
			get { return _eve; }
		}

		public syvelinIGui3dEveRowSwitchProController SwitchGfx {
			get { return _switchGfx; }
		}

		public syvelinIGui3dBaseController baseGfx {
			get { return _switchGfx; }
		}

		/// <summary>
		/// Falls back to "-1" whenever the node is null, for example after Destroy.
		/// </summary>
		public string referenceID {
			get {
				if (_switchNode != null) {
					return _switchNode.reference;
				} else {
					return "-1";
				}
			}
		}

		/// <summary>
		/// Removes the edit-mode subscription and the three node callbacks, destroys the game
		/// object of any open timer screen, then drops the references. Exceptions are caught and
		/// only their message is logged, so Destroy itself does not throw.
		/// </summary>
		public void Destroy () {
			try {
                msUtility.onChangeEditMode -= onChangeEditMode;
				if (_switchNode != null) {
				    _switchNode.onValueChangeCallback -= onValueChangeCallback;
                    _switchNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
                    _switchNode.onTimerChangeCallback -= onTimerChange;
                }

                if (_timerGfx != null) {
                    GameObject.Destroy (_timerGfx.item.gameObject);
                    _timerGfx = null;
                }

                _eve = null;
				_switchNode = null;
				_switchGfx = null;
			} catch (System.Exception e) {
				Debug.Log (e.Message);
			}
		}

		/// <summary>
		/// Does nothing once Destroy has cleared the widget.
		/// </summary>
		public void UpdatePresentation () {
			if (_switchGfx != null) {
				_switchGfx.Update ();
			}
		}

		/// <summary>
		/// Copies the sender's hide and disable flags onto the widget. This needs _switchGfx to be
		/// set; the handler is only attached when the widget exists and is detached in Destroy
		/// before the widget is cleared.
		/// </summary>
		void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
			_switchGfx.IsHide = sender.isHide;
			_switchGfx.IsDisable = sender.isDisable;
		}

		/// <summary>
		/// Routes by where the change came from. Model changes are sent to the eve client and show
		/// the feedback bar until a reply arrives. Eve changes set the bar from isWaitingResponse
		/// and update the widget with the same 0 and 1 rule as the constructor. Any other changer
		/// does nothing.
		/// </summary>
		void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger) {
			// Returns early once Destroy has cleared any of the three references.
			if (!isValid()) {
				return;
			}

            var node = sender as syvelin.Eden.SceneGraph.Switch;

			switch (eChanger) {
				
				case syvelin.Eden.SceneGraph.EChanger.Model:
					_eve.DispatchNodeValue (sender);
                    _switchGfx.isFeedbackBarVisible = true;
				break;
				
				case syvelin.Eden.SceneGraph.EChanger.Eve:
                    _switchGfx.isFeedbackBarVisible = _switchNode.isWaitingResponse;
					if (node.value == 0) {
						_switchGfx.SetValue(false); 
					}
					else if(node.value == 1) {
						_switchGfx.SetValue(true); 
					}
				break;
			}
		}

        /// <summary>
        /// In Timer mode this builds a full-screen week-timer editor and a hidden event editor
        /// panel for this switch. In EditUI mode it opens an edit-UI controller whose remove action
        /// detaches the node. Every other mode does nothing.
        /// </summary>
        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.Timer) {
                // A fresh snapshot of the node's timers is taken each time the screen opens, and
                // the handlers below index into it.
                timers = new syvelin.Eden.SceneWeekTimerCollection(_switchNode.GetTimers());

                // The screen is named after the row label, sized to the camera view width and the
                // app height, anchored top-left and placed at z -1. The event panel later sits 0.1
                // below that z.
                _timerGfx = msFactory.CreateTimer("_timer_" + _switchGfx.baseItemRow.label);
                _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);            
                _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x,
                                                                     _timerGfx.item.transform.localPosition.y,
                                                                     -1);

                // Re-applies the same size, anchor and z after every screen change, so the editor
                // keeps covering the view after a resize.
                _timerGfx.item.onScreenChangedCallback += delegate(float w, float h) {
                    _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);            
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x,
                                                                         _timerGfx.item.transform.localPosition.y,
                                                                         -1);
                };

                // Keeps the screen on the layer of the object the callback reports, and keeps its
                // transparency equal to the value the callback reports.
                _timerGfx.item.onLayerChangedCallback += delegate(GameObject Obj, int previousLayer) {
                    _timerGfx.item.layer = Obj.layer;
                };

                _timerGfx.item.onTransparencyCallback += delegate(float transparency) {
                    _timerGfx.item.transparency = transparency;
                };

                _timerGfx.item.layer = _switchGfx.item.layer;
                _timerGfx.label = _switchGfx.baseItemRow.label;

                // Adds one timer tab for each entry in msUtility.timers. Selection starts at index
                // 0, and that index is the one used to look up timers in the handlers.
                for (int i = 0; i < msUtility.timers.Count; i++) {
                    _timerGfx.AddTimer(msUtility.timers[i]);
                }

                _timerGfx.currentTimer = 0;

                // Fills the selected day. It takes the selected week timer and its events for the
                // current day mask, then adds one summary per event. The event is stored as the
                // summary's user data so the remove and edit handlers can find it again, and a
                // cloned switch showing the event's value is attached. The same method serves both
                // the day callback and the day rebuild callback.
                syvelinGui3dEveTimerProControllerEvent onDayMethod = delegate(syvelinIGui3dEveTimerProController sender) {
                    // A currentTimer of -1 means no timer is selected, and every handler in this
                    // method skips in that case.
                    if (sender.currentTimer > -1) {
                        syvelin.Eden.SceneWeekTimer currentTimer = timers.GetTimerWeekByIndex(sender.currentTimer);

                        System.Collections.Generic.List<syvelin.Eden.SceneWeekTimer.Event> currentEvents = currentTimer.GetEventsByDaysMask((byte)sender.currentDayMask);
                        for (int i = 0; i < currentEvents.Count; i++) {
                            syvelin.Eden.SceneWeekTimer.Event myEvent = currentEvents[i];

                            // The summary is marked disabled exactly when the event's mask does
                            // not contain all the Valid bits.
                            syvelinIGui3dEveEventSummaryProController summary = sender.AddEvent(myEvent.daysMask, myEvent.hour, myEvent.minutes, (myEvent.daysMask & (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Valid) == (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Valid ? false : true);
                            sender.SetEventUserData(summary, myEvent);
                            
                            // Event values are stored as text, and byte.Parse throws on text that
                            // is not a number from 0 to 255. A value of 0 shows off with the icons
                            // in their stored order; any other value shows on with the two icons
                            // swapped.
                            byte nSwitchValue = byte.Parse(myEvent.value);
                            var cloneComponent = CloneComponent();
                            if (nSwitchValue == 0) {
                                cloneComponent.SetValue(false);
								cloneComponent.SetIcon(_switchGfx.GetIcons()[0], _switchGfx.GetIcons()[1]);
                            }
                            else {
                                cloneComponent.SetValue(true);
								cloneComponent.SetIcon(_switchGfx.GetIcons()[1], _switchGfx.GetIcons()[0]);
                            }

                            summary.AddComponent(cloneComponent);
                            
                            summary.Update();
                        }
                    }
                };

                _timerGfx.onDayCallback += onDayMethod;
                _timerGfx.onDayRebuildCallback += onDayMethod;

                // A new summary becomes a new event with the summary's time, the value "0" (off)
                // and the summary's days. The Valid bit is added unless the summary is disabled,
                // so an enabled Monday summary is stored as Monday plus Valid. The edited week
                // timer is then pushed to the node.
                _timerGfx.onCreateEventSummary += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
                    if (sender.currentTimer > -1) {
                        byte nMask = (byte)(summary.maskDays);
                        nMask |= (byte)(summary.disable == true ? 0 : syvelin.Eden.SceneWeekTimer.DaysMask.Valid);

                        syvelin.Eden.SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        syvelin.Eden.SceneWeekTimer.Event newEvent = oTimer.AddEvent(summary.hours, summary.minutes, 0, nMask, "0");
                        sender.SetEventUserData(summary, newEvent);

                        _switchNode.SetTimer(oTimer);
                    }
                };

                // Finds the event through the summary's user data; a summary with none is ignored
                // and nothing is sent.
                _timerGfx.onEventRemoveCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
                    if (sender.currentTimer > -1) {
                        syvelin.Eden.SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        syvelin.Eden.SceneWeekTimer.Event myEvent = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
                        if (myEvent != null) {
                            oTimer.RemoveEvent(myEvent);
                            _switchNode.SetTimer(oTimer);
                        }
                    }
                };

                // An edit replaces the event: the old value is kept, while hour, minutes and days
                // come from the edit panel. The summary is re-linked to the replacement so that
                // later edits and removals still find it.
                _timerGfx.onEventEditCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary) {
                    if (sender.currentTimer > -1) {
                        int daysMask = edit.maskDays;
                        if (summary.disable == true) {
                            // The complement promotes the byte to int, so the AND clears only the
                            // Valid bits and keeps every day bit.
                            daysMask &= ~(byte)syvelin.Eden.SceneWeekTimer.DaysMask.Valid;
                        }
                        else {
                            daysMask |= (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Valid;
                        }

                        syvelin.Eden.SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        syvelin.Eden.SceneWeekTimer.Event myEvent = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
                        if (myEvent != null) {
                            string nValue = myEvent.value;
                            oTimer.RemoveEvent(myEvent);
                            syvelin.Eden.SceneWeekTimer.Event newEvent = oTimer.AddEvent((byte)edit.hours, (byte)edit.minutes, 0, (byte)daysMask, nValue);
                            sender.SetEventUserData(summary, newEvent);

                            _switchNode.SetTimer(oTimer);
                        }
                    }
                };

                // A value change keeps the old time and mask and takes the new value text from the
                // summary, again by removing the event and adding a replacement.
                _timerGfx.onEventEditValueCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
                    if (sender.currentTimer > -1) {
                        syvelin.Eden.SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        syvelin.Eden.SceneWeekTimer.Event myEvent = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
                        if (myEvent != null) {
                            int nHour = myEvent.hour;
                            int nMins = myEvent.minutes;
                            int nMask = myEvent.daysMask;

                            oTimer.RemoveEvent(myEvent);
                            syvelin.Eden.SceneWeekTimer.Event newEvent = oTimer.AddEvent((byte)nHour, (byte)nMins, 0, (byte)nMask, summary.GetValue());
                            sender.SetEventUserData(summary, newEvent);

                            _switchNode.SetTimer(oTimer);
                        }
                    }
                };

                // An enable or disable toggle rebuilds the mask from the summary's days plus or
                // minus Valid. It takes the time from the summary and keeps the old event's value.
                _timerGfx.onEventStateCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
                    if (sender.currentTimer > -1) {
                        int daysMask = summary.maskDays;
                        if (summary.disable == true) {
                            daysMask &= ~(byte)syvelin.Eden.SceneWeekTimer.DaysMask.Valid;
                        }
                        else {
                            daysMask |= (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Valid;
                        }

                        syvelin.Eden.SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        syvelin.Eden.SceneWeekTimer.Event myEvent = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
                        if (myEvent != null) {
                            string nValue = myEvent.value;
                            oTimer.RemoveEvent(myEvent);
                            syvelin.Eden.SceneWeekTimer.Event newEvent = oTimer.AddEvent((byte)summary.hours, (byte)summary.minutes, 0, (byte)daysMask, nValue);
                            sender.SetEventUserData(summary, newEvent);

                            _switchNode.SetTimer(oTimer);
                        }
                    }
                };

                // Plain assignment replaces any earlier back handler. Closing destroys the screen
                // and sets _timerGfx to null, which stops onTimerChange from redrawing it.
                _timerGfx.onBackCallback = delegate(syvelinIGui3dEveTimerProController sender) {
                    GameObject.Destroy (_timerGfx.item.gameObject);
                    _timerGfx = null;
                };


                // The event editor panel is handed to the timer screen and starts inactive.
                syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
                // Back and delete both just hide the panel with Show(false, true).
                oEventGfx.onBackCallback += delegate(syvelinIGui3dEventProController senders) {
                    int maskDays = senders.maskDays;

                    string mask = string.Empty;
                    if (((byte)maskDays & (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Monday) == (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Monday) {
                        mask += "MO ";
                    }
                    if (((byte)maskDays & (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Tuesday) == (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Tuesday) {
                        mask += "TU ";
                    }
                    if (((byte)maskDays & (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Wednesday) == (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Wednesday) {
                        mask += "WE ";
                    }
                    if (((byte)maskDays & (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Thurday) == (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Thurday) {
                        mask += "TH ";
                    }
                    if (((byte)maskDays & (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Friday) == (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Friday) {
                        mask += "FR ";
                    }
                    if (((byte)maskDays & (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Saturday) == (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Saturday) {
                        mask += "SA ";
                    }
                    if (((byte)maskDays & (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Sunday) == (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Sunday) {
                        mask += "SU ";
                    }
                    oEventGfx.item.Show(false, true);
                };

                oEventGfx.onDeleteCallback += delegate(syvelinIGui3dEventProController senders) {
                    oEventGfx.item.Show(false, true);
                };

                // The panel is full view size, centred, and placed 0.1 below the timer screen's z
                // so the two keep a fixed depth order; the same values are recomputed after each
                // screen change.
                oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                oEventGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x,
                                                                     oEventGfx.item.transform.localPosition.y,
                                                                     _timerGfx.item.transform.localPosition.z - 0.1f);

                oEventGfx.item.onScreenChangedCallback = delegate(float w, float h) {
                    oEventGfx.item.size = new Vector3 (syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                    oEventGfx.item.AlignToScreen (syvelinAlignUtility.EMode.Center);
                    oEventGfx.item.transform.localPosition = new Vector3 (oEventGfx.item.transform.localPosition.x,
                                                                          oEventGfx.item.transform.localPosition.y,
                                                                          _timerGfx.item.transform.localPosition.z - 0.1f);
                };

                oEventGfx.item.isActive = false;

                _timerGfx.SetEventController(oEventGfx);

                oEventGfx.Update();

                // Today is selected first; the events are then cleared, redispatched and drawn.
                _timerGfx.SelectToday();

                _timerGfx.RemoveAllEvents();
                _timerGfx.DispatchEvents();
                _timerGfx.Update();
            }
            else if (msUtility.editMode == EEditMode.EditUI) {
                // Removing in EditUI mode detaches the node from its parent in the model, then
                // asks the scene controller, if one was passed, to redraw the current node.
                editUIMVController editController = new editUIMVController(_switchNode, _switchGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _switchNode.parent.RemoveChild(_switchNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }

        /// <summary>
        /// Refreshes the row's timed marker and, if the timer screen is open, its feedback bar from
        /// the waiting state for this timer. It then routes by origin: Model changes go to eve
        /// through DispatchTimer, while Eve changes rebuild the timers copy from the node and
        /// redraw the open screen.
        /// </summary>
        void onTimerChange (syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneWeekTimer oTimer, syvelin.Eden.SceneGraph.EChanger eChanger) {
            _switchGfx.baseItemRow.isTimed = _switchNode.isTimed;
            if (_timerGfx != null) {
                _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
            }

            switch (eChanger) {
				case syvelin.Eden.SceneGraph.EChanger.Model:
					_eve.DispatchTimer(oTimer);
				break;
				
				case syvelin.Eden.SceneGraph.EChanger.Eve:
                    // Rebuilding here means later local edits start from the timers eve reported,
                    // not from the old copy.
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
        /// Builds a summary-style switch without a background, using the row's label, icons and
        /// current on or off state. onDayMethod then overrides its value and icons for each event.
        /// </summary>
        syvelinIGui3dEveRowSwitchProController CloneComponent() {
            syvelinIGui3dEveRowSwitchProController component = msFactory.CreateSwitch(_switchGfx.baseItemRow.label);
            component.SetIcon(_switchGfx.GetIcons()[0], _switchGfx.GetIcons()[1]);
            component.SetValue(_switchGfx.GetValue());
            component.baseItemRow.withoutBackground = true;
            component.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;

            return component;
        }

        /// <summary>
        /// Timer and EditUI turn the widget's timer mode on; Info, Normal and Recording turn it
        /// off; any other mode leaves it unchanged. The null checks matter because this also runs
        /// from the constructor before the widget is validated.
        /// </summary>
        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                if (_switchGfx != null) {
                    _switchGfx.isTimerMode = false;
                }
                break;

                case EEditMode.Normal:
                if (_switchGfx != null) {
                    _switchGfx.isTimerMode = false;
                }
                break;

                case EEditMode.Recording:
                if (_switchGfx != null) {
                    _switchGfx.isTimerMode = false;
                }
                break;

                case EEditMode.Timer:
                case EEditMode.EditUI:
                if (_switchGfx != null) {
                    _switchGfx.isTimerMode = true;
                }
                break;
            }
        }

        /// <summary>
        /// True only while node, widget and eve client are all set, that is, after construction
        /// with non-null arguments and before Destroy.
        /// </summary>
        private bool isValid() {
            return ( _switchGfx != null &&
                     _eve != null &&
                     _switchNode != null);
        }
    }
