using UnityEngine;

    public class comboMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.Combo _comboNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveRowDropDownProController _comboGfx;
        private syvelin.Eden.SceneWeekTimerCollection timers;
        private syvelinIGui3dEveTimerProController _timerGfx;
        private syvelin.Unity.ResourcesManager _m_resources;

        private msSceneController _msSceneController;
        private bool _isListView;

        // isListView: the combo is a row of a list view's pop-up, which builds no timer or edit options
        public comboMVController(   syvelin.Eden.SceneGraph.Combo comboNode,
                                    syvelin.Unity.IEveClientController eve,
                                    syvelinIGui3dEveRowDropDownProController comboGfx,
                                    syvelin.Unity.ResourcesManager m_resources,
                                    msSceneController msSceneController = null,
                                    bool isListView = false) {
            _comboNode = comboNode;
            _eve = eve;
            _comboGfx = comboGfx;
            _m_resources = m_resources;
            _msSceneController = msSceneController;
            _isListView = isListView;

            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            if (_comboNode != null && _comboGfx != null) {
                _comboNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
                _comboNode.onValueChangeCallback += onValueChangeCallback;

                _comboGfx.isFeedbackBarVisible = _comboNode.isWaitingResponse;
                _comboGfx.baseItemRow.isTimed = _comboNode.isTimed;

                // one item a description, with the icon of its value
                for (int i = 0; i < _comboNode.descriptions.Count; i++) {
                    if (i < _comboNode.icons.Count) {
                        syvelin.Eden.SceneGraph.Icon icon = _comboNode.icons[i];
                        Color32 iconColor = Color.white;
                        if (icon.enableColors) {
                            iconColor = new Color32(icon.color.r, icon.color.g, icon.color.b, icon.color.a);
                        }
                        _comboGfx.AddItem(_comboNode.descriptions[i], iconColor, _m_resources.GetTexture2D(icon.srcId), msUtility.textureTransform(icon.textureTransform.size, icon.textureTransform.offset));
                    }
                    else {
                        _comboGfx.AddItem(_comboNode.descriptions[i]);
                    }
                }
                _comboGfx.selectedItem = _comboNode.value;
                _comboGfx.Update();

                _comboGfx.onSelectionChangedCallback += delegate(syvelinIGui3dEveRowDropDownProController sender) {
                    _comboNode.SetValue((byte)sender.selectedItem);
                };

                if (!_isListView) {
                    _comboGfx.onClickComponentCallback += onBuildOptions;
                }

                _comboNode.onTimerChangeCallback += onTimerChange;

                onGuiBehaviourChangeCallback (_comboNode);
            }
        }

        public syvelin.Eden.SceneGraph.Combo ComboNode {
            get { return _comboNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveRowDropDownProController ComboGfx {
            get { return _comboGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _comboGfx; }
        }

        public string referenceID {
            get {
                if (_comboNode != null) {
                    return _comboNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        public void Destroy () {
            msUtility.onChangeEditMode -= onChangeEditMode;
            if (_comboNode != null) {
                _comboNode.onValueChangeCallback -= onValueChangeCallback;
                _comboNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
                _comboNode.onTimerChangeCallback -= onTimerChange;
            }

            if (_timerGfx != null) {
                GameObject.Destroy (_timerGfx.item.gameObject);
                _timerGfx = null;
            }

            _eve = null;
            _comboNode = null;
            _comboGfx = null;
        }

        public void UpdatePresentation () {
            if (_comboGfx != null) {
                _comboGfx.Update ();
            }
        }

        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _comboGfx.IsHide = sender.isHide;
            _comboGfx.IsDisable = sender.isDisable;
        }

        void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger) {
            if (!isValid()) {
                return;
            }

            var node = sender as syvelin.Eden.SceneGraph.Combo;

            switch (eChanger) {
                case syvelin.Eden.SceneGraph.EChanger.Model:
                    _eve.DispatchNodeValue (sender);
                    _comboGfx.isFeedbackBarVisible = true;
                break;

                case syvelin.Eden.SceneGraph.EChanger.Eve:
                    _comboGfx.isFeedbackBarVisible = _comboNode.isWaitingResponse;
                    _comboGfx.selectedItem = node.value;
                    _comboGfx.Update();
                break;
            }
        }

        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.Timer) {
                timers = new syvelin.Eden.SceneWeekTimerCollection(_comboNode.GetTimers());

                _timerGfx = msFactory.CreateTimer("_timer_" + _comboGfx.baseItemRow.label);
                _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x,
                                                                     _timerGfx.item.transform.localPosition.y,
                                                                     -1);

                _timerGfx.item.onScreenChangedCallback += delegate(float w, float h) {
                    _timerGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x,
                                                                         _timerGfx.item.transform.localPosition.y,
                                                                         -1);
                };

                _timerGfx.item.onLayerChangedCallback += delegate(GameObject Obj, int previousLayer) {
                    _timerGfx.item.layer = Obj.layer;
                };

                _timerGfx.item.onTransparencyCallback += delegate(float transparency) {
                    _timerGfx.item.transparency = transparency;
                };

                _timerGfx.item.layer = _comboGfx.item.layer;
                _timerGfx.label = _comboGfx.baseItemRow.label;

                foreach (string v in msUtility.timers) {
                    _timerGfx.AddTimer(v);
                }

                _timerGfx.currentTimer = 0;

                syvelinGui3dEveTimerProControllerEvent onDayMethod = delegate(syvelinIGui3dEveTimerProController sender) {
                    if (sender.currentTimer > -1) {
                        syvelin.Eden.SceneWeekTimer currentTimer = timers.GetTimerWeekByIndex(sender.currentTimer);

                        System.Collections.Generic.List<syvelin.Eden.SceneWeekTimer.Event> currentEvents = currentTimer.GetEventsByDaysMask((byte)sender.currentDayMask);
                        for (int i = 0; i < currentEvents.Count; i++) {
                            syvelin.Eden.SceneWeekTimer.Event myEvent = currentEvents[i];

                            syvelinIGui3dEveEventSummaryProController summary = sender.AddEvent(myEvent.daysMask, myEvent.hour, myEvent.minutes, (myEvent.daysMask & (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Valid) == (byte)syvelin.Eden.SceneWeekTimer.DaysMask.Valid ? false : true);
                            sender.SetEventUserData(summary, myEvent);

                            var cloneComponent = CloneComponent();
                            cloneComponent.selectedItem = int.Parse(myEvent.value);

                            summary.AddComponent(cloneComponent);

                            summary.Update();
                        }
                    }
                };

                _timerGfx.onDayCallback += onDayMethod;
                _timerGfx.onDayRebuildCallback += onDayMethod;

                _timerGfx.onCreateEventSummary += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
                    if (sender.currentTimer > -1) {
                        byte nMask = (byte)(summary.maskDays);
                        nMask |= (byte)(summary.disable == true ? 0 : syvelin.Eden.SceneWeekTimer.DaysMask.Valid);

                        syvelin.Eden.SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        syvelin.Eden.SceneWeekTimer.Event newEvent = oTimer.AddEvent(summary.hours, summary.minutes, 0, nMask, "0");
                        sender.SetEventUserData(summary, newEvent);

                        _comboNode.SetTimer(oTimer);
                    }
                };

                _timerGfx.onEventRemoveCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
                    if (sender.currentTimer > -1) {
                        syvelin.Eden.SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        syvelin.Eden.SceneWeekTimer.Event myEvent = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
                        if (myEvent != null) {
                            oTimer.RemoveEvent(myEvent);
                            _comboNode.SetTimer(oTimer);
                        }
                    }
                };

                _timerGfx.onEventEditCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary) {
                    if (sender.currentTimer > -1) {
                        int daysMask = edit.maskDays;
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
                            syvelin.Eden.SceneWeekTimer.Event newEvent = oTimer.AddEvent((byte)edit.hours, (byte)edit.minutes, 0, (byte)daysMask, nValue);
                            sender.SetEventUserData(summary, newEvent);

                            _comboNode.SetTimer(oTimer);
                        }
                    }
                };

                // the summary's value is the index of the selected item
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

                            _comboNode.SetTimer(oTimer);
                        }
                    }
                };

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

                            _comboNode.SetTimer(oTimer);
                        }
                    }
                };

                _timerGfx.onBackCallback = delegate(syvelinIGui3dEveTimerProController sender) {
                    GameObject.Destroy (_timerGfx.item.gameObject);
                    _timerGfx = null;
                };


                syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
                oEventGfx.onBackCallback += delegate(syvelinIGui3dEventProController senders) {
                    oEventGfx.item.Show(false, true);
                };

                oEventGfx.onDeleteCallback += delegate(syvelinIGui3dEventProController senders) {
                    oEventGfx.item.Show(false, true);
                };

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

                _timerGfx.SelectToday();

                _timerGfx.RemoveAllEvents();
                _timerGfx.DispatchEvents();
                _timerGfx.Update();
            }
            else if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_comboNode, _comboGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _comboNode.parent.RemoveChild(_comboNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }

        void onTimerChange (syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneWeekTimer oTimer, syvelin.Eden.SceneGraph.EChanger eChanger) {
            _comboGfx.baseItemRow.isTimed = _comboNode.isTimed;
            if (_timerGfx != null) {
                _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
            }

            switch (eChanger) {
                case syvelin.Eden.SceneGraph.EChanger.Model:
                    _eve.DispatchTimer(oTimer);
                break;

                case syvelin.Eden.SceneGraph.EChanger.Eve:
                    timers = new syvelin.Eden.SceneWeekTimerCollection(sender.GetTimers());

                    if (_timerGfx != null) {
                        _timerGfx.RemoveAllEvents();
                        _timerGfx.DispatchEvents();
                        _timerGfx.Update();
                    }
                break;
            }
        }

        // a drop down with the items of the row, for the summary of a timer's event
        syvelinIGui3dEveRowDropDownProController CloneComponent() {
            syvelinIGui3dEveRowDropDownProController component = msFactory.CreateDropDown(_comboGfx.baseItemRow.label);
            for (int i = 0; i < _comboGfx.countItems; i++) {
                syvelinGui3dDropDownProController.Item item = _comboGfx.GetItem(i);
                component.AddItem(item.name, item.color, item.texture, item.textureTransform);
            }
            component.selectedItem = _comboGfx.selectedItem;
            component.baseItemRow.withoutBackground = true;
            component.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;

            return component;
        }

        // a read-only combo (onlyView) keeps its drop down closed out of the timer and edit modes
        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                if (_comboGfx != null) {
                    _comboGfx.isTimerMode = false;
                    _comboGfx.isReadOnly = _comboNode.onlyView;
                }
                break;

                case EEditMode.Timer:
                case EEditMode.EditUI:
                if (_comboGfx != null) {
                    _comboGfx.isTimerMode = true;
                }
                break;
            }
        }

        private bool isValid() {
            return ( _comboGfx != null &&
                     _eve != null &&
                     _comboNode != null);
        }
    }
