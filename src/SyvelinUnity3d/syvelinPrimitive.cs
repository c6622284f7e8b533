/*
 * Component holding a primitive's type, transparency, length, width and height, with no behavior
 * of its own.
 */
using UnityEngine;

namespace syvelin.Unity {
    /// <summary>
    /// syvelin primitive.
    /// </summary>
    public class syvelinPrimitive : MonoBehaviour {

        public EPrimitiveType type {
            get;
            set;
        }
        public float transparency;
        public float length;
        public float width;
        public float height;
    }
}
