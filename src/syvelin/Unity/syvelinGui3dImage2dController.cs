/*
 * Controller for a 2D image item that holds its image controller interface.
 */
using UnityEngine;

using syvelin;
using syvelin.Eden;

using static syvelin.Eden.SceneGraph;
using syvelin.Unity;

namespace syvelin.Unity {
    /// <summary>
    /// syvelin gui3d image 2d controller.
    /// </summary>
    public class syvelinGui3dImage2dController : syvelinGui3dItemController, IRenderContainer2d {
        public virtual syvelinIGui3dImage2dController iGui3dImageController {
            get;
            set;
        }

        /// <summary>
        /// Destroys the held controller first, then this GameObject, which Unity destroys after the
        /// current update loop.
        /// </summary>
        public void Destroy() {
            iGui3dImageController.Destroy();
            GameObject.Destroy(this.gameObject);
        }
    }
}
