using UnityEngine;

using static syvelin.Eden.SceneGraph;

namespace syvelin.Unity {
    /// <summary>
    /// i gui3d menu list.
    /// </summary>
    public interface IGui3dMenuList {
    }

    /// <summary>
    /// syvelin gui3d rating.
    /// </summary>
    public class syvelinGui3dRating : MonoBehaviour {
    }
}
