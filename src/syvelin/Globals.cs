/*
 * Provides process-wide helpers. Profiler times one named block at a time, and Console mirrors log
 * output to Unity's log and optionally to a UDP endpoint. Globals holds shared constants, a UTF-8
 * encoder and byte-packing helpers. Inside the syvelin namespace, Console.WriteLine resolves to
 * this Console rather than System.Console, so Profiler and the other code here log through the
 * Unity and UDP path.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using UnityEngine;

namespace syvelin
{
	#region profiler
	public static class Profiler
	{
		#region methods
		public static void Begin(string strBlock, bool bLog = true)
		{
			// Only one block is tracked; calling Begin again before End replaces both the name and
			// the start time.
			m_strBlockName = strBlock;
			m_dateTime = DateTime.Now;
			if (bLog)
			{
				Console.WriteLine("[Profile][" + m_strBlockName + "]");
			}
		}
		public static string End(bool bLog = true)
		{
			TimeSpan diffTime = DateTime.Now - m_dateTime;
			// Fields are not zero-padded and hours are dropped: 1.5 seconds reads 0:1:500.
			string strResult = m_strBlockName + " : " + diffTime.Minutes + ":" + diffTime.Seconds + ":" + diffTime.Milliseconds;
			if (bLog)
			{
				Console.WriteLine("[Profile][" + strResult + "]");
			}
			return strResult;
		}
		#endregion // methods

		#region objects
		static DateTime m_dateTime;
		static string m_strBlockName = null;
		#endregion
	}
	#endregion

	#region console
	public static class Console
	{
		#region methods
		/// <summary>
		/// A null or empty host shuts down and drops the forwarding socket; otherwise a UDP socket
		/// is opened toward the given address. IPAddress.Parse accepts only a literal IP, so a host
		/// name throws into the catch, and the stored host and port are not updated.
		/// </summary>
		static public void ForwardTo(string udpHost, ushort udpPort)
		{
			if (string.IsNullOrEmpty(udpHost))
			{
				try
				{
					if (null != m_so)
					{
						m_so.Shutdown(SocketShutdown.Both);
						m_so.Close();
					}
				}
				catch (SocketException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
				catch (Exception x)
				{
					UnityEngine.Debug.Log(x);
				}
				m_so = null;
				m_endPoint = null;
			}
			else
			{
				try
				{
					m_so = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
					m_endPoint = new IPEndPoint(IPAddress.Parse(udpHost), udpPort);
					m_udpHost = udpHost;
					m_udpPort = udpPort;
				}
				catch (Exception x)
				{
					UnityEngine.Debug.Log(x);
				}
			}
		}
		/// <summary>
		/// Every message goes to the Unity log; it is also sent as one UTF-8 datagram when
		/// forwarding is set up, and send errors are only logged.
		/// </summary>
		static public void WriteLine(System.Object obj)
		{
			UnityEngine.Debug.Log(obj);
			if (m_so != null && m_endPoint != null)
			{
				try
				{
					m_so.SendTo(Globals.encoding.GetBytes(obj.ToString()), m_endPoint);
				}
				catch (Exception x)
				{
					UnityEngine.Debug.Log(x);
				}
			}
		}
		private static void Write(System.Object obj)
		{
			UnityEngine.Debug.Log(obj);
			if (m_so != null && m_endPoint != null)
			{
				try
				{
					m_so.SendTo(Globals.encoding.GetBytes(obj.ToString()), m_endPoint);
				}
				catch (Exception x)
				{
					UnityEngine.Debug.Log(x);
				}
			}
		}
		#endregion // methods

		#region attributes
		/// <summary>
		/// These report the last host and port that forwarding was set to; turning forwarding off
		/// does not reset them.
		/// </summary>
		public static string udpHost
		{
			get { return m_udpHost; }
		}
		public static ushort udpPort
		{
			get { return m_udpPort; }
		}
		#endregion // attributes

		#region objects
		static private string m_udpHost = "127.0.0.1";
		static private ushort m_udpPort = 10000;
		static private Socket		m_so;
		static private IPEndPoint	m_endPoint;
		#endregion
	}
	#endregion // console

	#region global utility
	public static class Globals
	{
		#region utility methods
		/// <summary>
		/// Packs l as the low byte and h as the high byte: MakeWord(0x34, 0x12) gives 0x1234.
		/// </summary>
		public static UInt16 MakeWord(byte l, byte h)	{	return (UInt16)(((byte)((l) & 0xff)) | ((byte)((h) & 0xff)) << 8);}
		/// <summary>
		/// Same packing for 16-bit halves: MakeDWord(0x5678, 0x1234) gives 0x12345678.
		/// </summary>
		public static UInt32 MakeDWord(UInt16 l, UInt16 h) { return (UInt32)(((UInt16)((l) & 0xffff)) | ((UInt16)((h) & 0xffff)) << 16); }
		#endregion // utility methods

		#region attributes
		public static string				version { get { return _S_VERSION; } }
		public static System.Text.UTF8Encoding encoding { get { return _S_ENCODING; } }
		public static char					DirectorySeparatorChar	{ get { return Path.DirectorySeparatorChar; } }
		public static string				DirectoryUserData		{ get { return Application.persistentDataPath; } }
		#endregion // attributes

		#region objects
		private static string				_S_VERSION = "3.1.1";
		private static System.Text.UTF8Encoding		_S_ENCODING = new System.Text.UTF8Encoding();
		#endregion
	}
	#endregion // global
}
