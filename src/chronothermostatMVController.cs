using UnityEngine;

    public class chronothermostatMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.TimedThermostat _chronothermostatNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveRowChronothermostatProController _chronothermostatGfx;
        private syvelinIGui3dEvePopUpProController _popUpGfx;
        private syvelinIGui3dEveChronothermostatProController _chronothermostatPopUp;
        private syvelin.Eden.SceneGraph.Icon _iconPopUp;
        private IconModel _rowIcon;

        private msSceneController _msSceneController;

        public chronothermostatMVController(  syvelin.Eden.SceneGraph.TimedThermostat chronothermostatNode,
                                                                    syvelin.Unity.IEveClientController eve,
                                                                    syvelinIGui3dEveRowChronothermostatProController chronothermostatGfx,
                                                                    syvelin.Unity.ResourcesManager m_resources,
                                                                    syvelin.Eden.SceneGraph.Icon iconPopUp,
                                                                    IconModel rowIcon,
                                                                    bool isListViewCmp = false,
                                                                    msSceneController msSceneController = null) {
            _chronothermostatNode = chronothermostatNode;
            _eve = eve;
            _chronothermostatGfx = chronothermostatGfx;
            _iconPopUp = iconPopUp;
            _rowIcon = rowIcon;
            _msSceneController = msSceneController;

            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            global::msSceneController.onReloadScene += delegate() {
                if (_popUpGfx != null) {
                    GameObject.Destroy(_popUpGfx.item.gameObject);
                    _popUpGfx = null;
                }
            };

            if (_chronothermostatNode != null && _chronothermostatGfx != null && m_resources != null) {
                _chronothermostatNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
                _chronothermostatNode.onValueChangeCallback += onValueChangeCallback;

                _chronothermostatGfx.isFeedbackBarVisible = _chronothermostatNode.isWaitingResponse;
                _chronothermostatGfx.SetValue(_chronothermostatNode.mode == 1);

                // the switch of the row turns the week program on (1) or off (0)
                _chronothermostatGfx.onValueChangeCallback += delegate(syvelinIGui3dEveRowChronothermostatProController sender) {
                    if (sender.GetValue()) {
                        _chronothermostatNode.SetValue((byte)1);
                    } else {
                        _chronothermostatNode.SetValue((byte)0);
                    }
                };

                // the week program: 7 days of 24 hourly temperatures
                _chronothermostatGfx.onChronothermostatPopUpClick += delegate(syvelinIGui3dEveRowChronothermostatProController sender) {
                    _popUpGfx = msFactory.CreatePopUp();
                    _popUpGfx.iconTexture = m_resources.GetTexture2D(_iconPopUp.srcId);
                    if (_iconPopUp.enableColors) {
                        _popUpGfx.iconColor = new Color32(_iconPopUp.color.r, _iconPopUp.color.g, _iconPopUp.color.b, _iconPopUp.color.a);
                    } else {
                        _popUpGfx.iconColor = Color.white;
                    }
                    _popUpGfx.iconTextureOffset = new Vector2(_iconPopUp.textureTransform.offset[0], _iconPopUp.textureTransform.offset[1]);
                    _popUpGfx.iconTextureSize = new Vector2(_iconPopUp.textureTransform.size[0], _iconPopUp.textureTransform.size[1]);
                    _popUpGfx.title = _chronothermostatNode.name;
                    _popUpGfx.item.transform.localPosition = new Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y, -1.0f);

                    _chronothermostatPopUp = msFactory.CreateChronothermostat(_popUpGfx.title);
                    _chronothermostatPopUp.SetIcon(nodeIcon(m_resources, 4), nodeIcon(m_resources, 2), nodeIcon(m_resources, 3), _rowIcon);
                    _chronothermostatPopUp.item.size = new Vector3(_popUpGfx.item.size.x, _popUpGfx.item.size.y - msUtility.CalculateHeightRow(0));
                    _chronothermostatPopUp.item.transform.localPosition = new Vector3(_popUpGfx.item.transform.localPosition.x,
                                                                                      _popUpGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0),
                                                                                      _popUpGfx.item.transform.localPosition.z - 1.0f);
                    _popUpGfx.list.AddItem(_chronothermostatPopUp);

                    _chronothermostatPopUp.valueMin = _chronothermostatNode.min;
                    _chronothermostatPopUp.valueMax = _chronothermostatNode.max;
                    _chronothermostatPopUp.valueStep = _chronothermostatNode.step;

                    _chronothermostatPopUp.SetValue(_chronothermostatNode.mode == 1);
                    _chronothermostatPopUp.SetValue(_chronothermostatNode.temperatures);

                    _popUpGfx.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController senderPopUp) {
                        if (!isListViewCmp) {
                            syvelin.Unity.Gui.System.HideLayerPopUp();
                        }

                        GameObject.Destroy(_chronothermostatPopUp.item.gameObject);
                        _chronothermostatPopUp = null;
                        _popUpGfx = null;
                    };

                    _chronothermostatPopUp.onStateChangeCallback = delegate(syvelinIGui3dEveChronothermostatProController senderChrono) {
                        if (senderChrono.GetStateValue()) {
                            _chronothermostatNode.SetValue((byte)1);
                        } else {
                            _chronothermostatNode.SetValue((byte)0);
                        }
                    };

                    _chronothermostatPopUp.onTemperatureChangeCallback = delegate(syvelinIGui3dEveChronothermostatProController senderChrono, int day, int hour, float value) {
                        _chronothermostatNode.SetValue(day, hour, value);
                    };

                    _chronothermostatPopUp.onTemperaturesChangeCallback = delegate(syvelinIGui3dEveChronothermostatProController senderChrono) {
                        _chronothermostatNode.SetValue(senderChrono.GetTemperaturesValue());
                    };

                    syvelin.Unity.Gui.System.ShowLayerPopUp(_popUpGfx);
                };

                _chronothermostatGfx.onClickComponentCallback += onBuildOptions;

                onGuiBehaviourChangeCallback(_chronothermostatNode);
            }
        }

        public syvelin.Eden.SceneGraph.TimedThermostat ChronothermostatNode {
            get { return _chronothermostatNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveRowChronothermostatProController ChronothermostatGfx {
            get { return _chronothermostatGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _chronothermostatGfx; }
        }

        public string referenceID {
            get {
                if (_chronothermostatNode != null) {
                    return _chronothermostatNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        public void Destroy () {
            msUtility.onChangeEditMode -= onChangeEditMode;
            if (_chronothermostatNode != null) {
                _chronothermostatNode.onValueChangeCallback -= onValueChangeCallback;
                _chronothermostatNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            }

            if (_popUpGfx != null) {
                GameObject.Destroy(_popUpGfx.item.gameObject);
                _popUpGfx = null;
            }

            _eve = null;
            _chronothermostatNode = null;
            _chronothermostatGfx = null;
        }

        public void UpdatePresentation () {
            if (_chronothermostatGfx != null) {
                _chronothermostatGfx.Update ();
            }

            if (_chronothermostatPopUp != null) {
                _chronothermostatPopUp.Update ();
            }

            if (_popUpGfx != null) {
                _popUpGfx.Update ();
            }
        }

        // edit (4), copy (2) and paste (3) buttons of the week program take the node's icons;
        // a node with fewer icons shows its row icon on them
        IconModel nodeIcon(syvelin.Unity.ResourcesManager m_resources, int index) {
            if (index >= _chronothermostatNode.icons.Count) {
                return _rowIcon;
            }

            syvelin.Eden.SceneGraph.Icon icon = _chronothermostatNode.icons[index];
            Color32 iconColor = Color.white;
            if (icon.enableColors) {
                iconColor = new Color32(icon.color.r, icon.color.g, icon.color.b, icon.color.a);
            }

            IconModel model = new IconModel();
            model.Init(m_resources.GetTexture2D(icon.srcId),
                       new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                       new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]),
                       iconColor,
                       null, Vector3.zero, Vector3.zero, Color.clear,
                       string.Empty, false, false, -1.0f, EEditMode.Normal);
            return model;
        }

        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _chronothermostatGfx.IsHide = sender.isHide;
            _chronothermostatGfx.IsDisable = sender.isDisable;
        }

        void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger) {
            if (!isValid()) {
                return;
            }

            var node = sender as syvelin.Eden.SceneGraph.TimedThermostat;

            switch (eChanger) {
                case syvelin.Eden.SceneGraph.EChanger.Model:
                    _eve.DispatchNodeValue(sender);
                    _chronothermostatGfx.isFeedbackBarVisible = true;
                break;

                case syvelin.Eden.SceneGraph.EChanger.Eve:
                    _chronothermostatGfx.isFeedbackBarVisible = _chronothermostatNode.isWaitingResponse;
                    _chronothermostatGfx.SetValue(node.mode == 1);
                    if (_chronothermostatPopUp != null) {
                        _chronothermostatPopUp.SetValue(node.temperatures);
                        _chronothermostatPopUp.SetValue(node.mode == 1);
                    }
                break;
            }
        }

        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                if (_chronothermostatGfx != null) {
                    _chronothermostatGfx.isTimerMode = false;
                }
                break;

                case EEditMode.Timer:
                case EEditMode.EditUI:
                if (_chronothermostatGfx != null) {
                    _chronothermostatGfx.isTimerMode = true;
                }
                break;
            }
        }

        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_chronothermostatNode, _chronothermostatGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _chronothermostatNode.parent.RemoveChild(_chronothermostatNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }

        private bool isValid() {
            return ( _chronothermostatGfx != null &&
                     _eve != null &&
                     _chronothermostatNode != null);
        }
    }
