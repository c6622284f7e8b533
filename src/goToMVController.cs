using UnityEngine;

    public class goToMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.GoTo _goToNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveIconProController _goToGfx;

        private msSceneController _msSceneController;

        public goToMVController(  syvelin.Eden.SceneGraph.GoTo goToNode,
                                                                    syvelin.Unity.IEveClientController eve,
                                                                    syvelinIGui3dEveIconProController goToGfx,
                                                                    msSceneController msSceneController = null) {
            _goToNode = goToNode;
            _eve = eve;
            _goToGfx = goToGfx;
            _msSceneController = msSceneController;

            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            if (_goToNode != null && _goToGfx != null) {
                _goToNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;

                // a click jumps to the main bar x and its tab bar y (both from 1)
                _goToGfx.onValueChange += delegate(syvelinIGui3dEveIconProController sender) {
                    goTo();
                };

                _goToGfx.onClickComponentCallback += onBuildOptions;

                onGuiBehaviourChangeCallback(_goToNode);
            }
        }

        public syvelin.Eden.SceneGraph.GoTo GoToNode {
            get { return _goToNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveIconProController GoToGfx {
            get { return _goToGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _goToGfx; }
        }

        public string referenceID {
            get {
                if (_goToNode != null) {
                    return _goToNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        public void Destroy () {
            msUtility.onChangeEditMode -= onChangeEditMode;
            if (_goToNode != null) {
                _goToNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            }
            _eve = null;
            _goToNode = null;
            _goToGfx = null;
        }

        public void UpdatePresentation () {
            if (_goToGfx != null) {
                _goToGfx.Update ();
            }
        }

        void goTo() {
            if (_msSceneController == null || _msSceneController.onClickedCallback == null) {
                return;
            }

            int x = _goToNode.x;
            int y = _goToNode.y;
            syvelin.Eden.SceneGraph.Scene scene = _goToNode.scene;
            if (x < 1 || x > scene.children.Count) {
                return;
            }

            syvelin.Eden.SceneGraph.Base target = scene.children[x - 1] as syvelin.Eden.SceneGraph.Base;
            if (y >= 1 && y <= target.children.Count) {
                target = target.children[y - 1] as syvelin.Eden.SceneGraph.Base;
            }

            _msSceneController.onClickedCallback(target, true, true, true, x, y);
        }

        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _goToGfx.IsHide = sender.isHide;
            _goToGfx.IsDisable = sender.isDisable;
        }

        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                if (_goToGfx != null) {
                    _goToGfx.isTimerMode = false;
                    _goToGfx.isEditable = false;
                }
                break;

                case EEditMode.EditUI:
                if (_goToGfx != null) {
                    _goToGfx.isTimerMode = true;
                    _goToGfx.isEditable = true;
                }
                break;

                case EEditMode.Timer:
                if (_goToGfx != null) {
                    _goToGfx.isTimerMode = true;
                    _goToGfx.isEditable = false;
                }
                break;
            }
        }

        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_goToNode, _goToGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _goToNode.parent.RemoveChild(_goToNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }
    }
