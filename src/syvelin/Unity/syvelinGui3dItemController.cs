using ArabicSupport;

using UnityEngine;

using syvelin;
using syvelin.Eden;

using static syvelin.Eden.SceneGraph;
using syvelin.Unity;


namespace syvelin.Unity {
    /// <summary>
    /// syvelin gui3d container controller.
    /// </summary>
    public class syvelinGui3dContainerController : syvelinUiItemController
    {
        protected syvelinIGui3dContainerController m_iGui3dController = null;
        public virtual syvelinIGui3dContainerController iGui3dController {
            get {
                return m_iGui3dController;
            }
            set {
                m_iGui3dController = value;
            }
        }
    }
    /// <summary>
    /// Gui3d video stream controller.
    /// </summary>
    public class Gui3dVideoStreamController : syvelinGui3dItemController {
        public virtual syvelinIGui3dVideoStreamController iGui3dVideoStreamController {
            get;
            set;
        }
    }
    /// <summary>
    /// syvelin gui3d login controller.
    /// </summary>
    public class syvelinGui3dLoginController : syvelinUiItemController {
        public virtual syvelinIGui3dLoginController iGui3dController {
            get;
            set;
        }
    }
    /// <summary>
    /// syvelin gui3d slider controller.
    /// </summary>
    public class syvelinGui3dSliderController : syvelinGui3dContainerController {
        public virtual syvelinIGui3dSliderController iGui3dController {
            get;
            set;
        }
    }
    /// <summary>
    /// syvelin gui3d cloth controller.
    /// </summary>
    public class syvelinGui3dClothController : syvelinItemController {
        public virtual syvelinIGui3dClothController iGui3dController {
            get;
            set;
        }
    }
    /// <summary>
    /// syvelin gui3d text controller.
    /// </summary>
    public class syvelinGui3dTextController : syvelinGui3dItemController {
        public virtual syvelinIGui3dTextController iGui3dText3d {
            get;
            set;
        }
    }
    /// <summary>
    /// syvelin gui3d tooltip controller.
    /// </summary>
    public class syvelinGui3dTooltipController : syvelinItemController {
        public virtual syvelinIGui3dTooltipController iGui3dController {
            get;
            set;
        }
    }
}
