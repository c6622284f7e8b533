namespace syvelin.Unity {
    /// <summary>
    /// syvelin item controller: the base of the controllers of the scene's items, a component of the item's object.
    /// </summary>
    public class syvelinItemController : UnityEngine.MonoBehaviour {
    }
    /// <summary>
    /// syvelin ui item controller: the base of the controllers of the user-interface items.
    /// </summary>
    public class syvelinUiItemController : syvelinItemController {
    }
    /// <summary>
    /// syvelin gui3d item controller: the base of the controllers of the gui3d items.
    /// </summary>
    public class syvelinGui3dItemController : syvelinUiItemController {
    }
}
