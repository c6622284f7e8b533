using System.Reflection.Emit;
using System.Xml.XPath;
using fastJSON;
using ArabicSupport;

using UnityEngine;

using syvelin;

using syvelin.Eden;
using static syvelin.Eden.SceneGraph;



namespace syvelin.Unity

{
    /// <summary>
    /// syvelin qr code utility.
    /// </summary>
    public class syvelinQrCodeUtility : MonoBehaviour {
    }
}
