using ArabicSupport;

using UnityEngine;

using syvelin;

namespace syvelin.Unity
{
    /// <summary>
    /// syvelin interactive video texture controller.
    /// </summary>
    public class syvelinInteractiveVideoTextureController : syvelinBasicVideoTextureController
    {
    }

    /// <summary>
    /// syvelin basic video texture controller.
    /// </summary>
    public class syvelinBasicVideoTextureController : syvelinUiItemController
    {
    }
}
