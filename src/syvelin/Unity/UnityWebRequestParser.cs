using UnityEngine;

using fastJSON;

namespace syvelin.Unity {
    /// <summary>
    /// Unity web request parser.
    /// </summary>
    public class UnityWebRequestParser {
    }
}
