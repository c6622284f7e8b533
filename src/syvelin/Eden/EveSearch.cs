// Discovery of the Eve gateways on the local network, as EveSearch and the stand-in gateway speak it:
// the client broadcasts the UDP datagram "EVE?" (ASCII) to port 18000; each gateway answers the
// sender with "EVE <serial>". The address of a gateway is the one its answer comes from.
// The probe goes to the address of PlayerPrefs "searchAddress" (default the broadcast address).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace syvelin.Eden
{
    /// <summary>
    /// Searches the local network for gateways; each gateway found is queued once as a Found event.
    /// </summary>
    public class EveSearch
    {
        public const int PORT = 18000;
        private const int REPEAT_MS = 1000;

        private bool m_bRepeat;
        private IPAddress m_address = IPAddress.Broadcast;
        private UdpClient m_udp = null;
        private Thread m_worker = null;
        private volatile bool m_bRunning = false;
        private ConcurrentQueue<EdenEvent> m_events = new ConcurrentQueue<EdenEvent>();
        private HashSet<string> m_found = new HashSet<string>();

        /// <param name="bRepeat">ask again every second until Stop, else once</param>
        public EveSearch(bool bRepeat)
        {
            m_bRepeat = bRepeat;
        }

        public void Start()
        {
            if (m_bRunning)
                return;
            m_found.Clear();
            m_address = IPAddress.Parse(UnityEngine.PlayerPrefs.GetString("searchAddress", IPAddress.Broadcast.ToString()));
            m_udp = new UdpClient(0);
            m_udp.EnableBroadcast = true;
            m_udp.Client.ReceiveTimeout = REPEAT_MS;
            m_bRunning = true;
            m_worker = new Thread(co_search);
            m_worker.IsBackground = true;
            m_worker.Start();
        }

        public void Stop()
        {
            m_bRunning = false;
            if (m_udp != null)
            {
                m_udp.Close();
                m_udp = null;
            }
        }

        public IEdenEvent DequeueEvent()
        {
            EdenEvent oEvent;
            return m_events.TryDequeue(out oEvent) ? oEvent : null;
        }

        private void co_search()
        {
            UdpClient udp = m_udp;
            byte[] probe = Encoding.ASCII.GetBytes("EVE?");
            DateTime next = DateTime.MinValue;
            bool bSent = false;
            try
            {
                while (m_bRunning)
                {
                    if (!bSent || (m_bRepeat && DateTime.Now >= next))
                    {
                        udp.Send(probe, probe.Length, new IPEndPoint(m_address, PORT));
                        next = DateTime.Now.AddMilliseconds(REPEAT_MS);
                        bSent = true;
                    }
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] answer;
                    try
                    {
                        answer = udp.Receive(ref from);
                    }
                    catch (SocketException)
                    {
                        continue;
                    }
                    string text = Encoding.ASCII.GetString(answer);
                    string address = from.Address.ToString();
                    if (text.StartsWith("EVE ") && m_found.Add(address))
                    {
                        EdenEvent oEvent = new EdenEvent(EdenEvent.EType.Found);
                        oEvent.eventFound = new EdenEvenFound();
                        oEvent.eventFound.address = address;
                        m_events.Enqueue(oEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_bRunning)
                    Console.WriteLine(ex);
            }
        }
    }
}
