using UnityEngine;

    // an image shows the scene's image of its node (gui/src), and its selected image while down
    public class imageMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.Image _imageNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveImageProController _imageGfx;
        private syvelin.Unity.ResourcesManager _m_resources;

        private msSceneController _msSceneController;

        public imageMVController(   syvelin.Eden.SceneGraph.Image imageNode,
                                    syvelin.Unity.IEveClientController eve,
                                    syvelinIGui3dEveImageProController imageGfx,
                                    syvelin.Unity.ResourcesManager m_resources,
                                    msSceneController msSceneController = null) {
            _imageNode = imageNode;
            _eve = eve;
            _imageGfx = imageGfx;
            _m_resources = m_resources;
            _msSceneController = msSceneController;

            if (_imageNode != null && _imageGfx != null) {
                _imageNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;

                // the scene's images are loaded by id, their selected images by id + "_selected"
                _imageGfx.image = _m_resources.GetTexture2D(_imageNode.image.id);
                _imageGfx.imageSelected = _m_resources.GetTexture2D(_imageNode.image.id + "_selected");

                syvelin.Eden.SceneGraph.ColorByte color = _imageNode.GetColor();
                _imageGfx.imageColor = new Color32(color.r, color.g, color.b, color.a);

                _imageGfx.onClickedCallback += onClicked;

                onGuiBehaviourChangeCallback (_imageNode);
            }
        }

        public syvelin.Eden.SceneGraph.Image ImageNode {
            get { return _imageNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveImageProController ImageGfx {
            get { return _imageGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _imageGfx; }
        }

        public string referenceID {
            get {
                if (_imageNode != null) {
                    return _imageNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        public void Destroy () {
            if (_imageNode != null) {
                _imageNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            }

            _eve = null;
            _imageNode = null;
            _imageGfx = null;
        }

        public void UpdatePresentation () {
            if (_imageGfx != null) {
                _imageGfx.Update ();
            }
        }

        // a disabled image is not interactive (the image draws half transparent)
        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _imageGfx.item.isActive = !sender.isHide;
            _imageGfx.item.isInteractive = !sender.isDisable;
        }

        void onClicked(syvelinIGui3dEveImageProController sender, int id) {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_imageNode, _imageGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController editSender) {
                    // Remove from model
                    _imageNode.parent.RemoveChild(_imageNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }
    }
