using UnityEngine;

    public class infoColorMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.InfoColor _infoColorNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveRowInfoColorProController _infoColorGfx;

        private msSceneController _msSceneController;

        public infoColorMVController(   syvelin.Eden.SceneGraph.InfoColor infoColorNode,
                                        syvelin.Unity.IEveClientController eve,
                                        syvelinIGui3dEveRowInfoColorProController infoColorGfx,
                                        msSceneController msSceneController = null) {
            _infoColorNode = infoColorNode;
            _eve = eve;
            _infoColorGfx = infoColorGfx;
            _msSceneController = msSceneController;

            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            if (_infoColorNode != null && _infoColorGfx != null) {
                _infoColorNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
                _infoColorNode.onValueChangeCallback += onValueChangeCallback;

                _infoColorGfx.isFeedbackBarVisible = _infoColorNode.isWaitingResponse;
                SetValue(_infoColorNode.value);

                _infoColorGfx.onClickComponentCallback += onBuildOptions;

                onGuiBehaviourChangeCallback(_infoColorNode);
            }
        }

        public syvelin.Eden.SceneGraph.InfoColor InfoColorNode {
            get { return _infoColorNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveRowInfoColorProController InfoColorGfx {
            get { return _infoColorGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _infoColorGfx; }
        }

        public string referenceID {
            get {
                if (_infoColorNode != null) {
                    return _infoColorNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        public void Destroy () {
            msUtility.onChangeEditMode -= onChangeEditMode;
            if (_infoColorNode != null) {
                _infoColorNode.onValueChangeCallback -= onValueChangeCallback;
                _infoColorNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            }

            _eve = null;
            _infoColorNode = null;
            _infoColorGfx = null;
        }

        public void UpdatePresentation () {
            if (_infoColorGfx != null) {
                _infoColorGfx.Update ();
            }
        }

        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _infoColorGfx.IsHide = sender.isHide;
            _infoColorGfx.IsDisable = sender.isDisable;
        }

        void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger) {
            if (!isValid()) {
                return;
            }

            var node = sender as syvelin.Eden.SceneGraph.InfoColor;

            switch (eChanger) {
                case syvelin.Eden.SceneGraph.EChanger.Model:
                    _eve.DispatchNodeValue (sender);
                    _infoColorGfx.isFeedbackBarVisible = true;
                break;

                case syvelin.Eden.SceneGraph.EChanger.Eve:
                    _infoColorGfx.isFeedbackBarVisible = _infoColorNode.isWaitingResponse;
                    SetValue(node.value);
                break;
            }
        }

        // the icon of the value (0 or 1) in the node's color of that value
        void SetValue(byte value) {
            syvelin.Eden.SceneGraph.ColorByte color = null;
            if (value == 0) {
                color = _infoColorNode.color0;
            }
            else if (value == 1) {
                color = _infoColorNode.color1;
            }

            _infoColorGfx.SetValue(value);
            if (color != null) {
                _infoColorGfx.SetColor(new Color32(color.r, color.g, color.b, color.a));
            }
        }

        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_infoColorNode, _infoColorGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _infoColorNode.parent.RemoveChild(_infoColorNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }

        // an info color only shows its value: no timers, the edit options in EditUI
        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                case EEditMode.Timer:
                if (_infoColorGfx != null) {
                    _infoColorGfx.isTimerMode = false;
                }
                break;

                case EEditMode.EditUI:
                if (_infoColorGfx != null) {
                    _infoColorGfx.isTimerMode = true;
                }
                break;
            }
        }

        private bool isValid() {
            return ( _infoColorGfx != null &&
                     _eve != null &&
                     _infoColorNode != null);
        }
    }
