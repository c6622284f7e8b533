using UnityEngine;

namespace syvelin.Unity {
    /// <summary>
    /// syvelin animator base.
    /// </summary>
    public class syvelinAnimatorBase : MonoBehaviour {

        /// <summary>
        /// Apply this instance.
        /// </summary>
        public virtual void Apply() {
        }
    }
}
