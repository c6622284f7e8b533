/*
 * Ties one scene-graph tab bar node to its icon widget. The current edit mode is mirrored onto the
 * widget's timer-mode and editable flags. In EditUI mode a click on the icon opens an edit-UI
 * controller that can remove the node from its parent. The eve client is only stored and exposed;
 * Destroy removes the edit-mode subscription and drops the references.
 */
using UnityEngine;

    public class tabBarMVController : IBaseMVController {
        private syvelin.Eden.SceneGraph.TabBar _tabBarNode;
        private syvelin.Unity.IEveClientController _eve;
        private syvelinIGui3dEveIconProController _tabBarGfx;
        
        private msSceneController _msSceneController;

        public tabBarMVController(    syvelin.Eden.SceneGraph.TabBar tabBarNode,
                                                                    syvelin.Unity.IEveClientController eve,
                                                                    syvelinIGui3dEveIconProController tabBarGfx,
                                                                    msSceneController msSceneController = null) {
            _tabBarNode = tabBarNode;
            _eve = eve;
            _tabBarGfx = tabBarGfx;
            _msSceneController = msSceneController;

            // Applies the current mode at once, since the subscription only fires on later
            // changes; it is made even when node or widget is null.
            onChangeEditMode(msUtility.editMode);
            msUtility.onChangeEditMode += onChangeEditMode;

            if (_tabBarNode != null && _tabBarGfx != null) {
                _tabBarGfx.onClickComponentCallback += onBuildOptions;
            }
        }

        public syvelin.Eden.SceneGraph.TabBar TabBarNode {
            get { return _tabBarNode; }
        }

        public syvelin.Unity.IEveClientController Eve {
            get { return _eve; }
        }

        public syvelinIGui3dEveIconProController TabBarGfx {
            get { return _tabBarGfx; }
        }

        public syvelinIGui3dBaseController baseGfx {
            get { return _tabBarGfx; }
        }

        /// <summary>
        /// Falls back to "-1" whenever the node is null, for example after Destroy.
        /// </summary>
        public string referenceID {
            get {
                if (_tabBarNode != null) {
                    return _tabBarNode.reference;
                } else {
                    return "-1";
                }
            }
        }

        /// <summary>
        /// Only the edit-mode subscription is removed here; afterwards referenceID returns "-1" and
        /// UpdatePresentation does nothing.
        /// </summary>
        public void Destroy () {
            msUtility.onChangeEditMode -= onChangeEditMode;
            _eve = null;
            _tabBarNode = null;
            _tabBarGfx = null;
        }

        public void UpdatePresentation () {
            if (_tabBarGfx != null) {
                _tabBarGfx.Update ();
            }
        }

        /// <summary>
        /// EditUI turns both timer mode and editing on. Timer turns timer mode on but leaves
        /// editing off. Info, Normal and Recording turn both off, and other modes change nothing.
        /// </summary>
        void onChangeEditMode(EEditMode mode) {
            switch (mode) {
                case EEditMode.Info:
                if (_tabBarGfx != null) {
                    _tabBarGfx.isTimerMode = false;
                    _tabBarGfx.isEditable = false;
                }
                break;

                case EEditMode.Normal:
                if (_tabBarGfx != null) {
                    _tabBarGfx.isTimerMode = false;
                    _tabBarGfx.isEditable = false;
                }
                break;

                case EEditMode.Recording:
                if (_tabBarGfx != null) {
                    _tabBarGfx.isTimerMode = false;
                    _tabBarGfx.isEditable = false;
                }
                break;

                case EEditMode.EditUI:
                if (_tabBarGfx != null) {
                    _tabBarGfx.isTimerMode = true;
                    _tabBarGfx.isEditable = true;
                }
                break;

                case EEditMode.Timer:
                if (_tabBarGfx != null) {
                    _tabBarGfx.isTimerMode = true;
                    _tabBarGfx.isEditable = false;
                }
                break;
            }
        }

        /// <summary>
        /// Only EditUI mode reacts to a click. Its remove action detaches the node from its parent
        /// and refreshes the scene controller's current node when one was given.
        /// </summary>
        void onBuildOptions() {
            if (msUtility.editMode == EEditMode.EditUI) {
                editUIMVController editController = new editUIMVController(_tabBarNode, _tabBarGfx, true);
                editController.onRemoveClicked = delegate(editUIMVController sender) {
                    // Remove from model
                    _tabBarNode.parent.RemoveChild(_tabBarNode);

                    // Refresh graphic components
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
        }
    }
