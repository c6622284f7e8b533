// The device-input protocol, as TcpClientDeviceInput and the stand-in gateway speak it (port 19000):
// one event per line of UTF-8 text, "<EDeviceInputAction> [arguments]\n"; over udp each line is
// one datagram, over tcp the lines follow each other on one connection.
//   MouseLeftDown | MouseLeftUp | MouseLeftClick | MouseRightClick | MouseLeftDoubleClick
//   MouseMove <dx> <dy>          the move as a fraction of the phone's screen, times the sensitivity
//   MouseScroll <dx> <dy>        the same for a two-finger scroll
//   KeyboardString <text>        text typed on the phone
//   KeyboardVirtualKey <code>    an EVirtualKey (Back 8, Return 13, Escape 27, Delete 46)
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace syvelin.Eden
{
    /// <summary>
    /// Sends the phone's trackpad and keyboard to the gateway's device input, over udp or tcp.
    /// Events are queued and sent by a worker thread, so the frame never waits on the network.
    /// </summary>
    public class TcpClientDeviceInput
    {
        private string m_host = string.Empty;
        private ushort m_port = 19000;
        private bool m_bTcp = false;
        private float m_sensitivity = 1.0f;
        private BlockingCollection<string> m_queue = null;
        private Thread m_worker = null;

        public float sensitivity { get { return m_sensitivity; } set { m_sensitivity = value; } }

        /// <summary>host, port and "udp" or "tcp" (anything else is udp); used from the next Start.</summary>
        public void SetGateway(string host, ushort port, string type)
        {
            m_host = host;
            m_port = port;
            m_bTcp = string.Equals(type, "tcp", StringComparison.OrdinalIgnoreCase);
        }

        public void Start()
        {
            Stop();
            m_queue = new BlockingCollection<string>();
            m_worker = new Thread(co_send);
            m_worker.IsBackground = true;
            m_worker.Start(new object[] { m_queue, m_host, m_port, m_bTcp });
        }

        public void Stop()
        {
            if (m_queue != null)
            {
                m_queue.CompleteAdding();
                m_queue = null;
            }
            m_worker = null;
        }

        public void SendMouseAction(EDeviceInputAction eAction)
        {
            send(eAction.ToString());
        }

        public void SendMouseMove(float x, float y)
        {
            send(EDeviceInputAction.MouseMove + " " + number(x * m_sensitivity) + " " + number(y * m_sensitivity));
        }

        public void SendMouseScroll(float x, float y)
        {
            send(EDeviceInputAction.MouseScroll + " " + number(x * m_sensitivity) + " " + number(y * m_sensitivity));
        }

        public void SendKeyboardText(string text)
        {
            send(EDeviceInputAction.KeyboardString + " " + text);
        }

        public void SendKeyboardVirtualKey(EVirtualKey eKey)
        {
            send(EDeviceInputAction.KeyboardVirtualKey + " " + (ushort)eKey);
        }

        private static string number(float value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private void send(string line)
        {
            BlockingCollection<string> queue = m_queue;
            if (queue != null && !queue.IsAddingCompleted)
            {
                queue.Add(line);
            }
        }

        private static void co_send(object args)
        {
            object[] a = (object[])args;
            BlockingCollection<string> queue = (BlockingCollection<string>)a[0];
            string host = (string)a[1];
            ushort port = (ushort)a[2];
            bool bTcp = (bool)a[3];
            UdpClient udp = null;
            System.Net.Sockets.TcpClient tcp = null;
            NetworkStream stream = null;
            try
            {
                foreach (string line in queue.GetConsumingEnumerable())
                {
                    byte[] data = Encoding.UTF8.GetBytes(line + "\n");
                    try
                    {
                        if (bTcp)
                        {
                            if (tcp == null || !tcp.Connected)
                            {
                                if (tcp != null) tcp.Close();
                                tcp = new System.Net.Sockets.TcpClient();
                                tcp.Connect(host, port);
                                stream = tcp.GetStream();
                            }
                            stream.Write(data, 0, data.Length);
                        }
                        else
                        {
                            if (udp == null)
                            {
                                udp = new UdpClient();
                                udp.Connect(host, port);
                            }
                            udp.Send(data, data.Length);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Device input " + host + ":" + port + " " + ex.Message);
                        if (tcp != null) { tcp.Close(); tcp = null; }
                    }
                }
            }
            finally
            {
                if (udp != null) udp.Close();
                if (tcp != null) tcp.Close();
            }
        }
    }
}
