using System.Resources;
using UnityEngine;

namespace syvelin.Unity {
    /// <summary>
    /// syvelin chart lib data.
    /// </summary>
    public class syvelinChartLibData : MonoBehaviour {
        /// <summary>
        /// GameObject deprecate
        /// </summary>
        public GameObject lib {
            // Auto-property: Unity does not serialize it, so it is not saved with the scene.
            get;
            set;
        }
        /// <summary>
        /// GameObject deprecate
        /// </summary>
        public GameObject plotline {
            get;
            set;
        }
    }
}
