using UnityEngine;

    public class ipCameraMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.IPCamera _ipCameraNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveIPCameraProController _ipCameraGfx;
        private string _streamUrl = string.Empty;

        private msSceneController _msSceneController;

        public ipCameraMVController(  syvelin.Eden.SceneGraph.IPCamera ipCameraNode,
                                                                    syvelin.Unity.IEveClientController eve,
                                                                    syvelinIGui3dEveIPCameraProController ipCameraGfx,
                                                                    syvelin.Unity.ResourcesManager m_resources,
                                                                    msSceneController msSceneController = null) {
            _ipCameraNode = ipCameraNode;
            _eve = eve;
            _ipCameraGfx = ipCameraGfx;
            _msSceneController = msSceneController;

            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            if (_ipCameraNode != null && _ipCameraGfx != null) {
                _ipCameraNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
                _ipCameraNode.onValueChangeCallback += onValueChangeCallback;

                // icon shown until the first frame
                syvelin.Eden.SceneGraph.Icon icon = _ipCameraNode.icons[0];
                IconModel iconModel = new IconModel();
                Color32 iconColor = Color.white;
                if (icon.enableColors) {
                    iconColor = new Color32(icon.color.r, icon.color.g, icon.color.b, icon.color.a);
                }
                iconModel.Init(m_resources.GetTexture2D(icon.srcId),
                               new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                               new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]),
                               iconColor,
                               null, Vector3.zero, Vector3.zero, Color.clear,
                               string.Empty, false, false, -1f, EEditMode.Normal);
                _ipCameraGfx.setIcon(iconModel);

                _ipCameraGfx.onClickComponentCallback += onBuildOptions;

                onGuiBehaviourChangeCallback(_ipCameraNode);

                startStream();
            }
        }

        public syvelin.Eden.SceneGraph.IPCamera IPCameraNode {
            get { return _ipCameraNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveIPCameraProController IPCameraGfx {
            get { return _ipCameraGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _ipCameraGfx; }
        }

        public string referenceID {
            get {
                if (_ipCameraNode != null) {
                    return _ipCameraNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        public void Destroy () {
            msUtility.onChangeEditMode -= onChangeEditMode;
            if (_ipCameraNode != null) {
                _ipCameraNode.onValueChangeCallback -= onValueChangeCallback;
                _ipCameraNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            }
            _eve = null;
            _ipCameraNode = null;
            _ipCameraGfx = null;
        }

        public void UpdatePresentation () {
            if (_ipCameraGfx != null) {
                _ipCameraGfx.Update ();
            }
        }

        // the camera joins the stream of the node's url (MediaStreamManager shares one per url);
        // frames come to the view through setImage
        void startStream() {
            if (_ipCameraNode.url == string.Empty || _ipCameraNode.url == _streamUrl) {
                return;
            }

            _streamUrl = _ipCameraNode.url;
            _ipCameraGfx.ShowLoader();

            Texture2D texture = MediaStreamManager.GetTexture(_streamUrl, _ipCameraNode.format, _ipCameraGfx);
            if (texture != null) {
                _ipCameraGfx.setImage(texture);
                _ipCameraGfx.HideLoader();
            }
        }

        void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
            _ipCameraGfx.IsHide = sender.isHide;
            _ipCameraGfx.IsDisable = sender.isDisable;
        }

        void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger) {
            if (!isValid()) {
                return;
            }

            switch (eChanger) {
                case syvelin.Eden.SceneGraph.EChanger.Eve:
                    startStream();
                break;
            }
        }

        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                if (_ipCameraGfx != null) {
                    _ipCameraGfx.isTimerMode = false;
                }
                break;

                case EEditMode.Timer:
                case EEditMode.EditUI:
                if (_ipCameraGfx != null) {
                    _ipCameraGfx.isTimerMode = true;
                }
                break;
            }
        }

        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_ipCameraNode, _ipCameraGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _ipCameraNode.parent.RemoveChild(_ipCameraNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }

        private bool isValid() {
            return ( _ipCameraGfx != null &&
                     _eve != null &&
                     _ipCameraNode != null);
        }
    }
