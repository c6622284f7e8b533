/*
 * Unity scene component whose controller, on Awake, adds an EveClient component and subscribes to
 * its info, error, loading and scene-ready events. Info, error and loading progress are written to
 * the console. Each time a scene is reported ready, earlier resources are destroyed and demo
 * builds a vertical menu again. It first creates textures from the scene's images, then adds one
 * button per child node using that node's first icon region. On destroy, all tracked resources are
 * destroyed, and any exception is printed instead of propagated.
 */
using System;

namespace syvelin.Unity {
    public class EveScene : UnityEngine.MonoBehaviour {
        /// <summary>
        /// Created at field initialisation, so syvelinController is non-null even before Awake
        /// runs.
        /// </summary>
        private EveSceneController _controller = new EveSceneController();

        public IEveSceneController syvelinController {
            get { return _controller; }
        }

        private void Awake() {
            useGUILayout = false;
            _controller.Init(this);
        }

        private void OnDestroy() {
            _controller.Term();
        }
        
        private void Start() {
        }
        
        private void Update() {
		}
    }

    public class EveSceneController : IEveSceneController {
        /// <summary>
        /// Holds the textures created in demo; it is emptied on each scene-ready and on Term.
        /// </summary>
        private ResourcesManager m_resources = new ResourcesManager();
        
        private UnityEngine.MonoBehaviour m_mono;
        private IEveClientController m_eve;

        public void Init(UnityEngine.MonoBehaviour oBehaviour) {
            m_mono = oBehaviour;
            // The client is added to the same GameObject as this scene, and all four callbacks are
            // wired before Init returns.
            m_eve = m_mono.gameObject.AddComponent<EveClient>().syvelinController;
            m_eve.syncDb = true;
            m_eve.onInfoCallback += onInfo;
            m_eve.onErrorCallback += onError;
            m_eve.onSceneReadyCallback += onSceneReady;
            m_eve.onSceneLoadingCallback += onSceneLoading;
        }

        public void Term() {
            try {
                m_resources.DestroyAllResources();
            }
            catch (Exception e) {
                Console.WriteLine(e);
            }
        }
        
        private void onInfo(IEveClientController sender, syvelin.Eden.TcpClient.EState eState, string strInfo) {
            Console.WriteLine("Info:" + strInfo);
        }

        private void onError(IEveClientController sender, syvelin.Eden.TcpClient.EState eState, string strInfo) {
            Console.WriteLine("Error:" + strInfo);
        }

        private void onSceneReady(IEveClientController sender) {
            // The profiler section wraps the whole rebuild, and End is reached even if demo
            // throws, because the exception is caught in between.
            syvelin.Profiler.Begin("Build Scene", true);
            try {
                // Clearing first stops textures from the previous build from piling up when
                // scene-ready fires again.
                m_resources.DestroyAllResources();
                demo();
            }
            catch (Exception e) {
                Console.WriteLine(e);
            }
            syvelin.Profiler.End(true);
        }

        private void onSceneLoading(IEveClientController sender, syvelin.Eden.TcpClientEve.IDownloadConfiguration iDonwload) {
            // percentage is scaled by 100 and truncated by the int cast, so 0.456 prints 45 %.
            Console.WriteLine("Loading " + (int)(iDonwload.percentage*100) + " %");
        }
        
        private void demo() {
            try {
                var oScene = m_eve.scene;

                if (oScene.isGuiMapStyle) {
                    Console.WriteLine("Map Interface");
                }
                else {
                    Console.WriteLine("List Interface");
                }

                // Each image can give two textures, keyed id for data and id + "_selected" for
                // dataSelected; null payloads are skipped.
                foreach (var oKeyValue in oScene.images) {
                    if (oKeyValue.Value.data != null) {
                        m_resources.CreateTexture2D(oKeyValue.Value.id, oKeyValue.Value.data);
                    }

                    if (oKeyValue.Value.dataSelected != null) {
                        m_resources.CreateTexture2D(oKeyValue.Value.id + "_selected", oKeyValue.Value.dataSelected);
                    }
                }

                // Bar width as a fraction of canvas width, computed with float casts; for example,
                // 300 over 1200 gives 0.25. It is used for the menu width and for each square
                // button.
                var iItemWidth  = (float)oScene.mainBarWidth / (float)oScene.canvas.w;

                var iMenu = syvelin.Unity.Factory.CreateMenu(m_mono.transform, false);
                
                iMenu.titleBar.item.isActive   = true;
                iMenu.label     = "eVe";
                iMenu.itemPixelHeight = 150;
                iMenu.scrollBar.item.isActive = true;
                iMenu.scrollBar.orientation = EScrollBarOrientation.LeftVertical;
                iMenu.horizontal        = false;
                iMenu.item.size         = new UnityEngine.Vector3(iItemWidth, 2);
                iMenu.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);

                for (int i = 0; i < oScene.children.Count; i++) {
                    // Each child must be a Base with at least one icon; otherwise the exception is
                    // caught below, and later children and the final menu Update are skipped.
                    syvelin.Eden.SceneGraph.Base oNc = oScene.children[i] as syvelin.Eden.SceneGraph.Base;
                    
                    syvelin.Eden.SceneGraph.Icon oIcon = oNc.icons[0];

                    var iBtn = syvelin.Unity.Gui.System.CreateButton();
                    iBtn.text.text = oNc.name;
                    // The texture is looked up by the icon's srcId, which matches the image ids
                    // loaded above.
                    iBtn.item.mesh.texture = m_resources.GetTexture2D(oIcon.srcId);
                    iBtn.item.mesh.textureSize   = new UnityEngine.Vector2(oIcon.textureTransform.size[0], oIcon.textureTransform.size[1]);
                    iBtn.item.mesh.textureOffset = new UnityEngine.Vector2(oIcon.textureTransform.offset[0], oIcon.textureTransform.offset[1]);
                    iBtn.item.size = new UnityEngine.Vector3(iItemWidth, iItemWidth);
                    iBtn.Update();
                    iBtn.onDownCallback += sender => {
                                           };

                    iMenu.AddItem(iBtn);
                }
                
                // Plain assignment replaces any handlers already on the callback, then aligns the
                // menu top-left again whenever the screen changes.
                iMenu.item.onScreenChangedCallback = (w, h) => { 
                    iMenu.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                };
                
                iMenu.Update();
            }
            catch (Exception e) {
                Console.WriteLine(e);
            }
        }
    }
}
