using System;
using System.IO;
using System.Net;
using TcpListener = System.Net.Sockets.TcpListener;
using UnityEngine;

namespace Eden.Tests
{
	/// The stand-in gateway serving the project beside the tests on a loopback port (a free one
	/// unless given), with a fresh data folder for the client.
	public sealed class TestGateway : IDisposable
	{
		public readonly EveGateway.Gateway gateway;
		public readonly int port;
		public readonly string folder = Path.Combine(Path.GetTempPath(), "eden-tests-" + Guid.NewGuid().ToString("N"));

		public TestGateway(int port = 0)
		{
			Application.persistentDataPath = Path.Combine(folder, "client");
			Directory.CreateDirectory(Application.persistentDataPath);
			this.port = port != 0 ? port : FreePort();
			gateway = new EveGateway.Gateway(EveGateway.Project.Load(Path.Combine(AppContext.BaseDirectory, "project.json"), Path.Combine(folder, "gateway")));
			gateway.Start(this.port);
		}

		public static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public void Dispose()
		{
			gateway.Stop();
		}
	}
}
