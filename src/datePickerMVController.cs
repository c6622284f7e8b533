using UnityEngine;

    public class datePickerMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.DatePicker _datePickerNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveRowDatePickerProController _datePickerGfx;
        private syvelinIGui3dEveDatePickerProController _datePickerPopUp;

        private msSceneController _msSceneController;

        public datePickerMVController(    syvelin.Eden.SceneGraph.DatePicker datePickerNode,
                                                                    syvelin.Unity.IEveClientController eve,
                                                                    syvelinIGui3dEveRowDatePickerProController datePickerGfx,
                                                                    msSceneController msSceneController = null) {
            _datePickerNode = datePickerNode;
            _eve = eve;
            _datePickerGfx = datePickerGfx;
            _msSceneController = msSceneController;

            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            global::msSceneController.onReloadScene += delegate() {
                if (_datePickerPopUp != null) {
                    GameObject.Destroy(_datePickerPopUp.item.gameObject);
                    _datePickerPopUp = null;
                }
            };

            if (_datePickerNode != null && _datePickerGfx != null) {
                _datePickerNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
                _datePickerNode.onValueChangeCallback += onValueChangeCallback;

                _datePickerGfx.baseItemRow.isFeedbackBarVisible = _datePickerNode.isWaitingResponse;

                // the calendar shows the node's date; back sends the chosen one
                _datePickerGfx.onDatePickerPopUpClick += delegate(syvelinIGui3dEveRowDatePickerProController sender) {
                    _datePickerPopUp = msFactory.CreateDatePicker("_datePicker_" + _datePickerNode.name);
                    _datePickerPopUp.item.layer = _datePickerGfx.item.layer;
                    _datePickerPopUp.item.transform.localPosition = new Vector3(_datePickerPopUp.item.transform.localPosition.x,
                                                                                _datePickerPopUp.item.transform.localPosition.y,
                                                                                -1);
                    _datePickerPopUp.item.onScreenChangedCallback += delegate(float w, float h) {
                        _datePickerPopUp.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
                        _datePickerPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                        _datePickerPopUp.item.transform.localPosition = new Vector3(_datePickerPopUp.item.transform.localPosition.x,
                                                                                    _datePickerPopUp.item.transform.localPosition.y,
                                                                                    -1);
                    };
                    _datePickerPopUp.SetValue(_datePickerNode.value);

                    _datePickerPopUp.onBackCallback = delegate(syvelinIGui3dEveDatePickerProController senderPopUp) {
                        _datePickerNode.SetValue(senderPopUp.GetValue());

                        GameObject.Destroy(senderPopUp.item.gameObject);
                        _datePickerPopUp = null;
                    };

                    _datePickerPopUp.Update();
                };

                _datePickerGfx.onClickComponentCallback += onBuildOptions;

                onGuiBehaviourChangeCallback(_datePickerNode);
            }
        }

        public syvelin.Eden.SceneGraph.DatePicker DatePickerNode {
            get { return _datePickerNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveRowDatePickerProController DatePickerGfx {
            get { return _datePickerGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _datePickerGfx; }
        }

        public string referenceID {
            get {
                if (_datePickerNode != null) {
                    return _datePickerNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        public void Destroy () {
            msUtility.onChangeEditMode -= onChangeEditMode;
            if (_datePickerNode != null) {
                _datePickerNode.onValueChangeCallback -= onValueChangeCallback;
                _datePickerNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            }

            if (_datePickerPopUp != null) {
                GameObject.Destroy(_datePickerPopUp.item.gameObject);
                _datePickerPopUp = null;
            }

            _eve = null;
            _datePickerNode = null;
            _datePickerGfx = null;
        }

        public void UpdatePresentation () {
            if (_datePickerGfx != null) {
                _datePickerGfx.Update ();
            }

            if (_datePickerPopUp != null) {
                _datePickerPopUp.Update ();
            }
        }

        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _datePickerGfx.IsHide = sender.isHide;
            _datePickerGfx.IsDisable = sender.isDisable;
        }

        void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger) {
            if (!isValid()) {
                return;
            }

            var node = sender as syvelin.Eden.SceneGraph.DatePicker;

            switch (eChanger) {
                case syvelin.Eden.SceneGraph.EChanger.Model:
                    _eve.DispatchNodeValue(sender);
                    _datePickerGfx.baseItemRow.isFeedbackBarVisible = true;
                break;

                case syvelin.Eden.SceneGraph.EChanger.Eve:
                    _datePickerGfx.baseItemRow.isFeedbackBarVisible = _datePickerNode.isWaitingResponse;
                    if (_datePickerPopUp != null) {
                        _datePickerPopUp.SetValue(node.value);
                    }
                break;
            }
        }

        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                if (_datePickerGfx != null) {
                    _datePickerGfx.isTimerMode = false;
                }
                break;

                case EEditMode.Timer:
                case EEditMode.EditUI:
                if (_datePickerGfx != null) {
                    _datePickerGfx.isTimerMode = true;
                }
                break;
            }
        }

        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_datePickerNode, _datePickerGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _datePickerNode.parent.RemoveChild(_datePickerNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }

        private bool isValid() {
            return ( _datePickerGfx != null &&
                     _eve != null &&
                     _datePickerNode != null);
        }
    }
