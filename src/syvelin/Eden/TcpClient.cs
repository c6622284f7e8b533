using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace syvelin.Eden
{
    /// <summary>
    /// A TCP connection that carries EdenFrames (see DriverEve for the bytes). A reader thread
    /// splits the stream into frames and hands them, and the changes of state, to the owner.
    /// </summary>
    public class TcpClient : ITcpClient
    {
        public enum EType
        {
            Eve,
            DeviceInput,
        }

        public enum EState
        {
            Closed,
            Opening,
            Opened,
            AuthenticationFailed,
            CanNotReachTheHost,
            ConnectionError,
            MaxClientsReached,
            StreamError,
        }

        public delegate void PtrOnFrame(TcpClient sender, IFrame iFrame);
        public delegate void PtrOnClosed(TcpClient sender, EState eState, string info);

        protected System.Net.Sockets.TcpClient m_socket = null;
        protected NetworkStream m_stream = null;
        private Thread m_reader = null;
        private readonly object m_sendLock = new object();
        private static uint s_uid = 0;

        protected EType m_type = EType.Eve;
        protected string m_user = string.Empty;
        protected string m_password = string.Empty;
        protected string m_host = string.Empty;
        protected ushort m_port = 0;
        protected EState m_state = EState.Closed;
        protected uint m_uid = 0;

        public PtrOnFrame onFrame { get; set; }
        public PtrOnClosed onClosed { get; set; }

        public EType type { get { return m_type; } }
        public string user { get { return m_user; } }
        public string password { get { return m_password; } }
        public string host { get { return m_host; } }
        public ushort port { get { return m_port; } }
        public EState state { get { return m_state; } }
        public uint uid { get { return m_uid; } }
        public string localAddress { get { return endpoint(true, true); } }
        public ushort localPort { get { return (ushort)endpointPort(true); } }
        public string remoteAddress { get { return endpoint(false, true); } }
        public ushort remotePort { get { return (ushort)endpointPort(false); } }
        public AddressFamily addressFamily { get { return m_socket != null && m_socket.Client != null ? m_socket.Client.AddressFamily : AddressFamily.InterNetwork; } }

        string endpoint(bool local, bool address)
        {
            try
            {
                IPEndPoint ep = (local ? m_socket.Client.LocalEndPoint : m_socket.Client.RemoteEndPoint) as IPEndPoint;
                return ep == null ? string.Empty : (ep.Address.IsIPv4MappedToIPv6 ? ep.Address.MapToIPv4() : ep.Address).ToString();
            }
            catch { return string.Empty; }
        }

        int endpointPort(bool local)
        {
            try
            {
                IPEndPoint ep = (local ? m_socket.Client.LocalEndPoint : m_socket.Client.RemoteEndPoint) as IPEndPoint;
                return ep == null ? 0 : ep.Port;
            }
            catch { return 0; }
        }

        /// <summary>
        /// Opens the socket; the state tells CanNotReachTheHost on failure.
        /// </summary>
        protected bool Connect(string host, ushort port, int msTimeout)
        {
            m_host = host;
            m_port = port;
            m_state = EState.Opening;
            try
            {
                m_socket = new System.Net.Sockets.TcpClient();
                if (!m_socket.ConnectAsync(host, port).Wait(msTimeout) || !m_socket.Connected)
                {
                    throw new SocketException((int)SocketError.TimedOut);
                }
                m_socket.NoDelay = true;
                m_stream = m_socket.GetStream();
                m_uid = ++s_uid;
                return true;
            }
            catch (Exception)
            {
                Close(EState.CanNotReachTheHost);
                return false;
            }
        }

        /// <summary>
        /// Reads one frame, waiting for it; null when the stream ends or breaks.
        /// </summary>
        protected IFrame ReadFrame()
        {
            try
            {
                byte[] header = new byte[EdenFrame.HEADER_SIZE];
                if (!read_exactly(header, 0, header.Length) || header[0] != EdenFrame.START)
                {
                    return null;
                }
                int size = (int)BitConverter.ToUInt32(header, 7);
                byte[] buffer = new byte[EdenFrame.HEADER_SIZE + size + 1];
                header.CopyTo(buffer, 0);
                if (!read_exactly(buffer, EdenFrame.HEADER_SIZE, size + 1))
                {
                    return null;
                }
                EdenFrame frame = new EdenFrame(buffer);
                return frame.hasValidChk ? frame : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        bool read_exactly(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = m_stream.Read(buffer, offset, count);
                if (n <= 0) return false;
                offset += n;
                count -= n;
            }
            return true;
        }

        public bool Send(IFrame iFrame)
        {
            try
            {
                lock (m_sendLock)
                {
                    if (m_stream == null) return false;
                    m_stream.Write(iFrame.bufferPtr, 0, (int)iFrame.bufferSize);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts the reader thread, which hands every frame to onFrame until the stream ends.
        /// </summary>
        protected void StartReader()
        {
            m_reader = new Thread(() =>
            {
                while (m_state == EState.Opened)
                {
                    IFrame frame = ReadFrame();
                    if (frame == null)
                    {
                        if (m_state == EState.Opened)
                        {
                            Close(EState.StreamError);
                        }
                        break;
                    }
                    if (onFrame != null)
                    {
                        onFrame(this, frame);
                    }
                }
            });
            m_reader.IsBackground = true;
            m_reader.Start();
        }

        public void Close(EState eState = EState.Closed, string info = "")
        {
            bool wasOpen = m_state == EState.Opened;
            m_state = eState;
            try
            {
                if (m_stream != null) m_stream.Close();
                if (m_socket != null) m_socket.Close();
            }
            catch (Exception) { }
            m_stream = null;
            m_socket = null;
            if (wasOpen && onClosed != null)
            {
                onClosed(this, eState, string.IsNullOrEmpty(info) ? eState.ToString() : info);
            }
        }
    }
}
