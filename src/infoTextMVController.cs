using UnityEngine;

    public class infoTextMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.InfoText _infoTextNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveRowInfoColorTextProController _infoTextGfx;

        private msSceneController _msSceneController;

        public infoTextMVController(    syvelin.Eden.SceneGraph.InfoText infoTextNode,
                                        syvelin.Unity.IEveClientController eve,
                                        syvelinIGui3dEveRowInfoColorTextProController infoTextGfx,
                                        msSceneController msSceneController = null) {
            _infoTextNode = infoTextNode;
            _eve = eve;
            _infoTextGfx = infoTextGfx;
            _msSceneController = msSceneController;

            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            if (_infoTextNode != null && _infoTextGfx != null) {
                _infoTextNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
                _infoTextNode.onValueChangeCallback += onValueChangeCallback;

                _infoTextGfx.isFeedbackBarVisible = _infoTextNode.isWaitingResponse;
                SetValue(_infoTextNode.value);

                _infoTextGfx.onClickComponentCallback += onBuildOptions;

                onGuiBehaviourChangeCallback(_infoTextNode);
            }
        }

        public syvelin.Eden.SceneGraph.InfoText InfoTextNode {
            get { return _infoTextNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveRowInfoColorTextProController InfoTextGfx {
            get { return _infoTextGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _infoTextGfx; }
        }

        public string referenceID {
            get {
                if (_infoTextNode != null) {
                    return _infoTextNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        public void Destroy () {
            msUtility.onChangeEditMode -= onChangeEditMode;
            if (_infoTextNode != null) {
                _infoTextNode.onValueChangeCallback -= onValueChangeCallback;
                _infoTextNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            }

            _eve = null;
            _infoTextNode = null;
            _infoTextGfx = null;
        }

        public void UpdatePresentation () {
            if (_infoTextGfx != null) {
                _infoTextGfx.Update ();
            }
        }

        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _infoTextGfx.IsHide = sender.isHide;
            _infoTextGfx.IsDisable = sender.isDisable;
        }

        void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger) {
            if (!isValid()) {
                return;
            }

            var node = sender as syvelin.Eden.SceneGraph.InfoText;

            switch (eChanger) {
                case syvelin.Eden.SceneGraph.EChanger.Model:
                    _eve.DispatchNodeValue (sender);
                    _infoTextGfx.isFeedbackBarVisible = true;
                break;

                case syvelin.Eden.SceneGraph.EChanger.Eve:
                    _infoTextGfx.isFeedbackBarVisible = _infoTextNode.isWaitingResponse;
                    SetValue(node.value);
                break;
            }
        }

        // the node's text of the value (0 or 1) in its color
        void SetValue(byte value) {
            if (value == 0) {
                _infoTextGfx.SetColor(new Color32(_infoTextNode.color0.r, _infoTextNode.color0.g, _infoTextNode.color0.b, _infoTextNode.color0.a));
                _infoTextGfx.SetText(_infoTextNode.text0);
            }
            else if (value == 1) {
                _infoTextGfx.SetColor(new Color32(_infoTextNode.color1.r, _infoTextNode.color1.g, _infoTextNode.color1.b, _infoTextNode.color1.a));
                _infoTextGfx.SetText(_infoTextNode.text1);
            }
        }

        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_infoTextNode, _infoTextGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _infoTextNode.parent.RemoveChild(_infoTextNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }

        // an info text only shows its value: no timers, the edit options in EditUI
        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                case EEditMode.Timer:
                if (_infoTextGfx != null) {
                    _infoTextGfx.isTimerMode = false;
                }
                break;

                case EEditMode.EditUI:
                if (_infoTextGfx != null) {
                    _infoTextGfx.isTimerMode = true;
                }
                break;
            }
        }

        private bool isValid() {
            return ( _infoTextGfx != null &&
                     _eve != null &&
                     _infoTextNode != null);
        }
    }
