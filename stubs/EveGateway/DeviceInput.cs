// Stand-in for the Eve/Eden gateway (home-automation server): its device input, the port where a
// phone (tecno_main, TcpClientDeviceInput) sends the mouse and keyboard of the PC the gateway
// drives. It listens on 127.0.0.1 (udp and tcp, default 19000) and prints each event it decodes
// as "input <action> <arguments>"; there is no PC mouse behind it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace EveGateway
{
	public class DeviceInput
	{
		UdpClient m_udp;
		TcpListener m_tcp;

		public void Start(int port)
		{
			m_udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
			m_tcp = new TcpListener(IPAddress.Loopback, port);
			m_tcp.Start();
			new Thread(receive_udp) { IsBackground = true }.Start();
			new Thread(accept_tcp) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			m_tcp.Stop();
			m_udp.Close();
		}

		static void print(string line)
		{
			string[] words = line.TrimEnd('\r', '\n').Split(' ', 2);
			Console.WriteLine("input " + words[0] + (words.Length > 1 ? " " + words[1] : ""));
		}

		void receive_udp()
		{
			IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
			while (true)
			{
				byte[] datagram;
				try { datagram = m_udp.Receive(ref from); }
				catch (ObjectDisposedException) { return; }
				catch (SocketException) { continue; }
				print(Encoding.UTF8.GetString(datagram));
			}
		}

		void accept_tcp()
		{
			while (true)
			{
				TcpClient client;
				try { client = m_tcp.AcceptTcpClient(); }
				catch (Exception) { return; }
				new Thread(() =>
				{
					using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8))
					{
						try
						{
							string line;
							while ((line = reader.ReadLine()) != null)
								print(line);
						}
						catch (IOException) { }
					}
					client.Close();
				}) { IsBackground = true }.Start();
			}
		}
	}
}
