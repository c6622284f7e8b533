using UnityEngine;

    public class barGraphMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.BarGraph _barGraphNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveRowBarGraphProController _barGraphGfx;

        private msSceneController _msSceneController;

        public barGraphMVController(  syvelin.Eden.SceneGraph.BarGraph barGraphNode,
                                                                    syvelin.Unity.IEveClientController eve,
                                                                    syvelinIGui3dEveRowBarGraphProController barGraphGfx,
                                                                    msSceneController msSceneController = null) {
            _barGraphNode = barGraphNode;
            _eve = eve;
            _barGraphGfx = barGraphGfx;
            _msSceneController = msSceneController;

            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            if (_barGraphNode != null && _barGraphGfx != null) {
                _barGraphNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
                _barGraphNode.onValueChangeCallback += onValueChangeCallback;

                // gui/mode: 0 square, 1 increasing squares, 2 decreasing squares, 3 circle
                EBarGraphVisual eVisual = EBarGraphVisual.Square;
                switch (_barGraphNode.mode) {
                    case 1:
                        eVisual = EBarGraphVisual.SquareIncrease;
                    break;

                    case 2:
                        eVisual = EBarGraphVisual.SquareDecrease;
                    break;

                    case 3:
                        eVisual = EBarGraphVisual.Circle;
                    break;
                }

                // gui/direction: 0 horizontal, 1 vertical
                EBarGraphOrientation eOrientation = EBarGraphOrientation.Horizontal;
                if (_barGraphNode.direction == 1) {
                    eOrientation = EBarGraphOrientation.Vertical;
                }

                _barGraphGfx.SetMeshBarGraph(eVisual, eOrientation, _barGraphNode.bars);

                _barGraphGfx.min = _barGraphNode.min;
                _barGraphGfx.max = _barGraphNode.max;
                _barGraphGfx.value = _barGraphNode.value;

                _barGraphGfx.onClickComponentCallback += onBuildOptions;

                onGuiBehaviourChangeCallback(_barGraphNode);
            }
        }

        public syvelin.Eden.SceneGraph.BarGraph BarGraphNode {
            get { return _barGraphNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveRowBarGraphProController BarGraphGfx {
            get { return _barGraphGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _barGraphGfx; }
        }

        public string referenceID {
            get {
                if (_barGraphNode != null) {
                    return _barGraphNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        public void Destroy () {
            msUtility.onChangeEditMode -= onChangeEditMode;
            if (_barGraphNode != null) {
                _barGraphNode.onValueChangeCallback -= onValueChangeCallback;
                _barGraphNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            }
            _eve = null;
            _barGraphNode = null;
            _barGraphGfx = null;
        }

        public void UpdatePresentation () {
            if (_barGraphGfx != null) {
                _barGraphGfx.Update ();
            }
        }

        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _barGraphGfx.isHide = sender.isHide;
            _barGraphGfx.isDisable = sender.isDisable;
        }

        void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger) {
            if (!isValid()) {
                return;
            }

            var node = sender as syvelin.Eden.SceneGraph.BarGraph;

            switch (eChanger) {
                case syvelin.Eden.SceneGraph.EChanger.Model:
                    _eve.DispatchNodeValue(sender);
                break;

                case syvelin.Eden.SceneGraph.EChanger.Eve:
                    _barGraphGfx.value = node.value;
                break;
            }
        }

        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                if (_barGraphGfx != null) {
                    _barGraphGfx.isTimerMode = false;
                }
                break;

                case EEditMode.Timer:
                case EEditMode.EditUI:
                if (_barGraphGfx != null) {
                    _barGraphGfx.isTimerMode = true;
                }
                break;
            }
        }

        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_barGraphNode, _barGraphGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _barGraphNode.parent.RemoveChild(_barGraphNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }

        private bool isValid() {
            return ( _barGraphGfx != null &&
                     _eve != null &&
                     _barGraphNode != null);
        }
    }
