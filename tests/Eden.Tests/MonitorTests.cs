using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// monitor_main as the player starts it, with the stand-in gateway on the port it connects to (18000).
	public class MonitorTests : GuiScene
	{
		readonly TestGateway m_gateway = new TestGateway(18000);

		public MonitorTests() : base(init: false)
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("searchAddress", "127.0.0.1"); // the account popup's auto search asks the stand-in only
			new GameObject("monitor_main").AddComponent<monitor_main>();
			frames(1f);
		}

		public override void Dispose()
		{
			m_gateway.Dispose();
			base.Dispose();
		}

		static GameObject shown(string name)
		{
			return PlayerLoop.Hierarchy().First(go => go.name == name && go.activeInHierarchy && go.GetComponent<BoxCollider>() != null);
		}

		/// The texts of the items whose names start with name.
		static string[] texts(string name)
		{
			return PlayerLoop.Hierarchy().Where(go => go.name == "_textItem" && go.transform.parent.name.StartsWith(name))
				.Select(go => go.GetComponent<TextMesh>().text).ToArray();
		}

		/// Adds an account for the gateway with the `+` of the bar and taps it.
		static void connect(string password)
		{
			tap(PlayerLoop.Hierarchy().First(go => go.name == "_editButton" && go.transform.parent.name == "_bar"));
			frames(1f);
			foreach (var field in new[] { ("IpAddress", "127.0.0.1"), ("Username", "admin"), ("Password", password) })
			{
				tap(PlayerLoop.Hierarchy().First(go => go.name == "inputText" && go.transform.parent.parent.name == field.Item1));
				Input.PostText(field.Item2);
				Input.PostKey(KeyCode.Return);
				frames(0.1f);
			}
			Vector2 back = screen(shown("bar"), 0.02f);
			down(back);
			up(back);
			frames(1f);
			tap(shown("New account"));
		}

		[Fact]
		public void TheSettingsStartAtTheirFirstRowAndScrollToTheLast()
		{
			tap(shown("_settingButton"));
			frames(1f);
			Assert.True(screen(shown("AppVersion"), 0.5f, 1f).y >= Screen.height * 0.85f);
			Assert.True(screen(shown("AutoResolveIP")).y < 0f);

			Vector2 p = new Vector2(Screen.width * 0.25f, Screen.height * 0.15f);
			down(p);
			for (int i = 1; i <= 6; i++)
				move(p + new Vector2(0f, Screen.height * 0.07f * i));
			up(p + new Vector2(0f, Screen.height * 0.42f));
			frames(1f);

			Assert.True(screen(shown("AutoResolveIP")).y > 0f);
		}

		[Fact]
		public void AValueWrittenAtTheGatewayIsALineOfTheMonitor()
		{
			connect("password");
			Assert.True(until(() => texts("bar").Contains("Monitor 127.0.0.1")));

			m_gateway.gateway.Set(106, "42");

			Assert.True(until(() => texts("logRow_").Any(line => line.Contains("\t106\t") && line.EndsWith("\tPhysical\tFloat\t42"))));
		}

		[Fact]
		public void AfterTheGatewaysReloadTheLinesCarryTheParametersNames()
		{
			connect("password");
			Assert.True(until(() => texts("bar").Contains("Monitor 127.0.0.1")));

			m_gateway.gateway.Reload();

			Assert.True(until(() => texts("logRow_").Any(line => line.Contains("\t101\tLight\t"))));
		}

		[Fact]
		public void AWrongPasswordShowsTheAuthenticationTextInTheLoader()
		{
			connect("wrong");

			Assert.True(until(() => texts("_loginLoader").Contains("Authentication failed : please check credentials")));
			Assert.Empty(texts("bar").Where(t => t.StartsWith("Monitor")));
		}
	}
}
