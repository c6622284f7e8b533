using System.Net.Sockets;
using UnityEngine;
using syvelin.MediaStreaming;

namespace syvelin.MediaStreaming
{
    /// <summary>
    /// syvelin media stream.
    /// </summary>
    public class SyvelinMediaStream : MonoBehaviour {}
}
