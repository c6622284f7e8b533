using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using TcpListener = System.Net.Sockets.TcpListener;
using System.Threading;
using syvelin.Eden;
using UnityEngine;
using Xunit;

namespace Eden.Tests
{
	/// DriverEve against the stand-in gateway on a free loopback port.
	public class GatewayTests : GuiScene
	{
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "eden-tests-" + Guid.NewGuid().ToString("N"));
		readonly List<TcpClient.EState> m_states = new List<TcpClient.EState>();
		EveGateway.Gateway m_gateway;

		public GatewayTests()
		{
			Directory.CreateDirectory(m_folder);
			Application.persistentDataPath = Path.Combine(m_folder, "client");
			Directory.CreateDirectory(Application.persistentDataPath);
		}

		static int free_port()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		int start_gateway()
		{
			int port = free_port();
			EveGateway.Project project = EveGateway.Project.Load(Path.Combine(AppContext.BaseDirectory, "project.json"), Path.Combine(m_folder, "gateway"));
			m_gateway = new EveGateway.Gateway(project);
			m_gateway.Start(port);
			return port;
		}

		DriverEve driver()
		{
			DriverEve d = new DriverEve(false, true);
			d.onConnectedCallback += (s, eState, info) => m_states.Add(eState);
			d.onErrorCallback += (s, eType, eState, info) => m_states.Add(eState);
			return d;
		}

		static void pump(DriverEve d, Func<bool> until)
		{
			Stopwatch w = Stopwatch.StartNew();
			while (!until() && w.Elapsed.TotalSeconds < 10)
			{
				d.UpdateQueueEvents();
				Thread.Sleep(10);
			}
			Assert.True(until(), "timed out");
		}

		public override void Dispose()
		{
			if (m_gateway != null) m_gateway.Stop();
			base.Dispose();
		}

		[Fact]
		public void LogsInDownloadsTheProjectAndGetsAWriteBackAsResponse()
		{
			int port = start_gateway();
			DriverEve d = driver();
			string dbFile = null;
			IFrame response = null;
			d.onDbReadyCallback += (s, file, user) => dbFile = file;
			d.onFrameCallback += (s, frame) => { if (frame.parameterID == 106 && frame.scope == syvelin.EProtocolDataFrameScope.Response) response = frame; };

			d.Start("127.0.0.1", (ushort)port, "admin", "password");
			pump(d, () => dbFile != null);
			Assert.Contains(TcpClient.EState.Opened, m_states);
			Assert.Equal("EVE-STANDIN-0001", d.serial);

			SceneGraph graph = new SceneGraph();
			graph.Parse(dbFile, "admin");
			Assert.True(graph.scene.components.ContainsKey("106"));

			d.eve.SendParameterValueAsFloat(106, 42.5f);
			pump(d, () => response != null);
			Assert.Equal(42.5f, response.GetAsFloat());
			d.Stop();
		}

		[Fact]
		public void AWrongPasswordIsRefused()
		{
			int port = start_gateway();
			DriverEve d = driver();
			d.Start("127.0.0.1", (ushort)port, "admin", "not-the-password");
			pump(d, () => m_states.Contains(TcpClient.EState.AuthenticationFailed));
			Assert.DoesNotContain(TcpClient.EState.Opened, m_states);
			Assert.False(d.isReady);
			d.Stop();
		}

		[Fact]
		public void ALoginAfterAHostWithNoGatewayOpensOneSession()
		{
			int port = start_gateway();
			StringWriter gateway = new StringWriter();
			TextWriter error = Console.Error;
			Console.SetError(gateway);
			try
			{
				syvelinIEdenClientController client = new GameObject("client").AddComponent<syvelinEdenClient>().syvelinController;
				client.driver.onErrorCallback += (s, eType, eState, info) => m_states.Add(eState);
				client.LoginStart("127.0.0.1", (ushort)free_port(), "admin", "password");
				pump(client.driver, () => m_states.Count > 0);

				// the first login retries every 2 s: its worker ends with the next login
				client.LoginStart("127.0.0.1", (ushort)port, "admin", "password");
				Stopwatch w = Stopwatch.StartNew();
				pump(client.driver, () => w.Elapsed.TotalSeconds > 3);
				client.LoginStop();
			}
			finally
			{
				Console.SetError(error);
			}

			Assert.Single(gateway.ToString().Split('\n'), line => line.StartsWith("login: admin"));
		}

		[Fact]
		public void NoGatewayOnThePortIsAConnectionFailure()
		{
			DriverEve d = driver();
			d.Start("127.0.0.1", (ushort)free_port(), "admin", "password");
			pump(d, () => m_states.Count > 0);
			Assert.DoesNotContain(TcpClient.EState.Opened, m_states);
			Assert.False(d.isConnected);
			d.Stop();
		}
	}
}
