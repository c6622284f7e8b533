using UnityEngine;

    // a text entry writes the text typed in its row to its info (gui/info) and shows the info's value
    public class inputMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.TextEntry _textEntryNode;
        private syvelin.Eden.SceneGraph.Info _infoNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveInputTextProController _inputGfx;

        private msSceneController _msSceneController;

        public inputMVController(   syvelin.Eden.SceneGraph.TextEntry textEntryNode,
                                    syvelin.Unity.IEveClientController eve,
                                    syvelinIGui3dEveInputTextProController inputGfx,
                                    msSceneController msSceneController = null) {
            _textEntryNode = textEntryNode;
            _eve = eve;
            _inputGfx = inputGfx;
            _msSceneController = msSceneController;

            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            if (_textEntryNode != null && _inputGfx != null) {
                _textEntryNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;

                // the info is optional in the project (gui/info)
                _infoNode = _textEntryNode.infoValue;
                if (_infoNode != null) {
                    _infoNode.onValueChangeCallback += onValueChangeCallback;

                    _inputGfx.isFeedbackBarVisible = _infoNode.isWaitingResponse;
                    _inputGfx.SetValue(_infoNode.value);

                    _inputGfx.onValueChange += delegate(syvelinIGui3dEveInputTextProController sender) {
                        _infoNode.SetValue(sender.GetValue());
                    };
                }

                _inputGfx.onClickComponentCallback += onBuildOptions;

                onGuiBehaviourChangeCallback (_textEntryNode);
            }
        }

        public syvelin.Eden.SceneGraph.TextEntry TextEntryNode {
            get { return _textEntryNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveInputTextProController InputGfx {
            get { return _inputGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _inputGfx; }
        }

        // the parameter read for the row: the info's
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
            if (_textEntryNode != null) {
                _textEntryNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            }
            if (_infoNode != null) {
                _infoNode.onValueChangeCallback -= onValueChangeCallback;
            }

            _eve = null;
            _textEntryNode = null;
            _infoNode = null;
            _inputGfx = null;
        }

        public void UpdatePresentation () {
            if (_inputGfx != null) {
                _inputGfx.Update ();
            }
        }

        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _inputGfx.IsHide = sender.isHide;
            _inputGfx.IsDisable = sender.isDisable;
        }

        void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger) {
            if (!isValid()) {
                return;
            }

            var node = sender as syvelin.Eden.SceneGraph.Info;

            switch (eChanger) {
                case syvelin.Eden.SceneGraph.EChanger.Model:
                    _eve.DispatchNodeValue (sender);
                    _inputGfx.isFeedbackBarVisible = true;
                break;

                case syvelin.Eden.SceneGraph.EChanger.Eve:
                    _inputGfx.isFeedbackBarVisible = node.isWaitingResponse;
                    _inputGfx.SetValue(node.value);
                break;
            }
        }

        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_textEntryNode, _inputGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _textEntryNode.parent.RemoveChild(_textEntryNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }

        // a text entry has no timers: its text is not editable in EditUI, where its row gives the edit options
        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                case EEditMode.Timer:
                if (_inputGfx != null) {
                    _inputGfx.isTimerMode = false;
                }
                break;

                case EEditMode.EditUI:
                if (_inputGfx != null) {
                    _inputGfx.isTimerMode = true;
                }
                break;
            }
        }

        private bool isValid() {
            return ( _inputGfx != null &&
                     _eve != null &&
                     _infoNode != null);
        }
    }
