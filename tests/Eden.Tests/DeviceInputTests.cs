using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using syvelin.Eden;
using Xunit;

namespace Eden.Tests
{
	/// The events TcpClientDeviceInput sends, read by a listener on the loopback.
	public class DeviceInputTests
	{
		static void send(TcpClientDeviceInput input)
		{
			input.sensitivity = 2f;
			input.SendMouseAction(EDeviceInputAction.MouseLeftClick);
			input.SendMouseMove(0.25f, -0.5f);
			input.SendMouseScroll(0f, 0.125f);
			input.SendKeyboardText("ciao");
			input.SendKeyboardVirtualKey(EVirtualKey.Escape);
		}

		static readonly string[] EXPECTED =
		{
			"MouseLeftClick", "MouseMove 0.5 -1", "MouseScroll 0 0.25", "KeyboardString ciao", "KeyboardVirtualKey 27"
		};

		[Fact]
		public void OverUdpEachEventIsOneDatagram()
		{
			using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			{
				listener.Client.ReceiveTimeout = 5000;
				TcpClientDeviceInput input = new TcpClientDeviceInput();
				input.SetGateway("127.0.0.1", (ushort)((IPEndPoint)listener.Client.LocalEndPoint).Port, "udp");
				input.Start();
				send(input);

				IPEndPoint from = null;
				foreach (string line in EXPECTED)
					Assert.Equal(line + "\n", Encoding.UTF8.GetString(listener.Receive(ref from)));
				input.Stop();
			}
		}

		[Fact]
		public void OverTcpTheEventsAreLinesOnOneConnection()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			try
			{
				TcpClientDeviceInput input = new TcpClientDeviceInput();
				input.SetGateway("127.0.0.1", (ushort)((IPEndPoint)listener.LocalEndpoint).Port, "TCP");
				input.Start();
				send(input);

				using (System.Net.Sockets.TcpClient client = listener.AcceptTcpClient())
				{
					client.ReceiveTimeout = 5000;
					StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
					foreach (string line in EXPECTED)
						Assert.Equal(line, reader.ReadLine());
				}
				input.Stop();
			}
			finally
			{
				listener.Stop();
			}
		}
	}
}
