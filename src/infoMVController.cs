using UnityEngine;

    public class infoMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.Info _infoNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveRowInfoProController _infoGfx;

        private msSceneController _msSceneController;

        public infoMVController(    syvelin.Eden.SceneGraph.Info infoNode,
                                    syvelin.Unity.IEveClientController eve,
                                    syvelinIGui3dEveRowInfoProController infoGfx,
                                    msSceneController msSceneController = null) {
            _infoNode = infoNode;
            _eve = eve;
            _infoGfx = infoGfx;
            _msSceneController = msSceneController;

            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            if (_infoNode != null && _infoGfx != null) {
                _infoNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
                _infoNode.onValueChangeCallback += onValueChangeCallback;

                _infoGfx.isFeedbackBarVisible = _infoNode.isWaitingResponse;

                syvelin.Eden.SceneGraph.ColorByte color = _infoNode.GetColor();
                _infoGfx.textColor = new Color32(color.r, color.g, color.b, color.a);
                _infoGfx.SetValue(FormatValue(_infoNode));

                _infoGfx.onClickComponentCallback += onBuildOptions;

                onGuiBehaviourChangeCallback(_infoNode);
            }
        }

        public syvelin.Eden.SceneGraph.Info InfoNode {
            get { return _infoNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveRowInfoProController InfoGfx {
            get { return _infoGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _infoGfx; }
        }

        public string referenceID {
            get {
                if (_infoNode != null) {
                    return _infoNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        public void Destroy () {
            msUtility.onChangeEditMode -= onChangeEditMode;
            if (_infoNode != null) {
                _infoNode.onValueChangeCallback -= onValueChangeCallback;
                _infoNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            }

            _eve = null;
            _infoNode = null;
            _infoGfx = null;
        }

        public void UpdatePresentation () {
            if (_infoGfx != null) {
                _infoGfx.Update ();
            }
        }

        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _infoGfx.IsHide = sender.isHide;
            _infoGfx.IsDisable = sender.isDisable;
        }

        void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger) {
            if (!isValid()) {
                return;
            }

            var node = sender as syvelin.Eden.SceneGraph.Info;

            switch (eChanger) {
                case syvelin.Eden.SceneGraph.EChanger.Model:
                    _eve.DispatchNodeValue (sender);
                    _infoGfx.isFeedbackBarVisible = true;
                break;

                case syvelin.Eden.SceneGraph.EChanger.Eve:
                    _infoGfx.isFeedbackBarVisible = _infoNode.isWaitingResponse;
                    _infoGfx.SetValue(FormatValue(node));
                break;
            }
        }

        // the value as its text formats show it (decimals, divisor and suffix by its digits)
        static string FormatValue(syvelin.Eden.SceneGraph.Info node) {
            if (node.TextFormat.Count > 0) {
                return msUtility.AsTextFormatString(node.value, node.TextFormat);
            }
            return node.value;
        }

        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_infoNode, _infoGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _infoNode.parent.RemoveChild(_infoNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }

        // an info only shows its value: no timers, the edit icon in EditUI
        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                case EEditMode.Timer:
                if (_infoGfx != null) {
                    _infoGfx.isTimerMode = false;
                }
                break;

                case EEditMode.EditUI:
                if (_infoGfx != null) {
                    _infoGfx.isTimerMode = true;
                }
                break;
            }
        }

        private bool isValid() {
            return ( _infoGfx != null &&
                     _eve != null &&
                     _infoNode != null);
        }
    }
