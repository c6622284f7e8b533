using UnityEngine;

namespace syvelin.Unity {
    /// <summary>
    /// syvelin logic string.
    /// </summary>
    public class syvelinLogicString {
        /// <summary>
        /// e directive zoom type.
        /// </summary>
        public enum EDirectiveZoomType {
            /// <summary>
            /// None is 0, the default, and Unknown is last at 6.
            /// </summary>
            None,
            ZoomIn,
            ZoomOut,
            ZoomActive,
            ZoomDeactive,
            ResetAllView,
            Unknown
        }
    }
}
