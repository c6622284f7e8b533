using UnityEngine;

    public class browserMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.Browser _browserNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveRowBrowserProController _browserGfx;

        private msSceneController _msSceneController;

        public browserMVController(   syvelin.Eden.SceneGraph.Browser browserNode,
                                                                    syvelin.Unity.IEveClientController eve,
                                                                    syvelinIGui3dEveRowBrowserProController browserGfx,
                                                                    msSceneController msSceneController = null) {
            _browserNode = browserNode;
            _eve = eve;
            _browserGfx = browserGfx;
            _msSceneController = msSceneController;

            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            if (_browserNode != null && _browserGfx != null) {
                _browserNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;

                // the page opens in the system browser
                _browserGfx.onOpenBrowserCallback += delegate(syvelinIGui3dEveRowBrowserProController sender) {
                    if (_browserNode.url != string.Empty) {
                        Application.OpenURL(_browserNode.url);
                    }
                };

                _browserGfx.onClickComponentCallback += onBuildOptions;

                onGuiBehaviourChangeCallback(_browserNode);
            }
        }

        public syvelin.Eden.SceneGraph.Browser BrowserNode {
            get { return _browserNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveRowBrowserProController BrowserGfx {
            get { return _browserGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _browserGfx; }
        }

        public string referenceID {
            get {
                if (_browserNode != null) {
                    return _browserNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        public void Destroy () {
            msUtility.onChangeEditMode -= onChangeEditMode;
            if (_browserNode != null) {
                _browserNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            }
            _eve = null;
            _browserNode = null;
            _browserGfx = null;
        }

        public void UpdatePresentation () {
            if (_browserGfx != null) {
                _browserGfx.Update ();
            }
        }

        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _browserGfx.IsHide = sender.isHide;
            _browserGfx.IsDisable = sender.isDisable;
        }

        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                if (_browserGfx != null) {
                    _browserGfx.isTimerMode = false;
                }
                break;

                case EEditMode.Timer:
                case EEditMode.EditUI:
                if (_browserGfx != null) {
                    _browserGfx.isTimerMode = true;
                }
                break;
            }
        }

        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_browserNode, _browserGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _browserNode.parent.RemoveChild(_browserNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }
    }
