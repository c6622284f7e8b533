/*
 * Gesture kinds reported to gesture callbacks, nested in a MonoBehaviour; None comes first, so it
 * is the default value 0.
 */
using UnityEngine;

using syvelin;
using syvelin.Eden;

using static syvelin.Eden.SceneGraph;



namespace syvelin.Unity {
    /// <summary>
    /// Gesture callbacks.
    /// </summary>
    public class syvelinGestureCallbacks : MonoBehaviour {

        /// <summary>
        /// e gesture.
        /// </summary>
        public enum EGesture {
            None,
            Zoom,
            Rotate,
            Swipe_Left,
            Swipe_Right,
            SimpleClick,
            DblClick,
            Click,
            GestureEvent
        }
    }
}
