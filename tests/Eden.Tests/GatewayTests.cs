using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using syvelin.Eden;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// The Eden client of eden_main (syvelinEdenClient) logging in to the stand-in gateway: what its
	/// driver reports to the error callback that monitor_main reads.
	public class GatewayTests : GuiScene
	{
		readonly TestGateway m_gateway = new TestGateway();
		readonly List<TcpClient.EState> m_errors = new List<TcpClient.EState>();
		readonly syvelinIEdenClientController m_client;

		public GatewayTests()
		{
			m_client = new GameObject("client").AddComponent<syvelinEdenClient>().syvelinController;
			m_client.driver.onErrorCallback += (s, eType, eState, info) => m_errors.Add(eState);
		}

		public override void Dispose()
		{
			m_client.LoginStop();
			m_gateway.Dispose();
			base.Dispose();
		}

		[Fact]
		public void AWrongPasswordIsReportedAsAnAuthenticationError()
		{
			m_client.LoginStart("127.0.0.1", (ushort)m_gateway.port, "admin", "not-the-password");
			until(() => m_errors.Count > 0);

			Assert.Equal(new[] { TcpClient.EState.AuthenticationFailed }, m_errors);
			Assert.False(m_client.driver.isReady);
		}

		[Fact]
		public void NoGatewayOnThePortIsReportedAsAConnectionError()
		{
			m_client.LoginStart("127.0.0.1", (ushort)TestGateway.FreePort(), "admin", "password");
			until(() => m_errors.Count > 0);

			Assert.NotEmpty(m_errors);
			Assert.DoesNotContain(TcpClient.EState.Opened, m_errors);
			Assert.False(m_client.driver.isConnected);
		}

		[Fact]
		public void ALoginAfterAHostWithNoGatewayOpensOneSession()
		{
			StringWriter gateway = new StringWriter();
			TextWriter error = Console.Error;
			Console.SetError(gateway);
			try
			{
				m_client.LoginStart("127.0.0.1", (ushort)TestGateway.FreePort(), "admin", "password");
				until(() => m_errors.Count > 0);

				// the first login retries every 2 s: its worker ends with the next login
				m_client.LoginStart("127.0.0.1", (ushort)m_gateway.port, "admin", "password");
				Stopwatch w = Stopwatch.StartNew();
				until(() => w.Elapsed.TotalSeconds > 3);
				m_client.LoginStop();
			}
			finally
			{
				Console.SetError(error);
			}

			Assert.Single(gateway.ToString().Split('\n'), line => line.StartsWith("login: admin"));
		}
	}
}
