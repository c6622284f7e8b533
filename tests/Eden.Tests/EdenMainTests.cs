using System;
using System.Linq;
using static syvelin.Storage.Data;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// eden_main, the Eden client, as the player starts it: its saved logins, then the plant of the
	/// stand-in gateway on the port it connects to (18000).
	public class EdenMainTests : GuiScene
	{
		readonly TestGateway m_gateway = new TestGateway(18000);

		public EdenMainTests() : base(init: false)
		{
			PlayerPrefs.DeleteAll();
		}

		public override void Dispose()
		{
			m_gateway.Dispose();
			base.Dispose();
		}

		/// eden_main started as a new process on the data folder.
		static void start()
		{
			new GameObject("eden_main").AddComponent<eden_main>();
			frames(1f);
		}

		/// The process ends and eden_main starts again.
		static void restart()
		{
			PlayerLoop.Quit();
			PlayerLoop.Reset();
			syvelin.Unity.syvelinSystem.onScreenChangedCallback = null;
			start();
		}

		/// Frames until the condition holds (10 s at most), then half a second for what it sets going.
		static bool settled(Func<bool> condition)
		{
			until(condition);
			frames(0.5f);
			return condition();
		}

		static GameObject shown(string name, string text = null)
		{
			return PlayerLoop.Hierarchy().FirstOrDefault(go => go.name == name && go.activeInHierarchy && go.GetComponent<BoxCollider>() != null
				&& (text == null || go.GetComponentInChildren<TextMesh>().text == text));
		}

		/// A button of the login view's title bar: 0 the back arrow, 2 the + (the delete of an opened login).
		static GameObject bar(int index)
		{
			return PlayerLoop.Hierarchy().Where(go => go.name == "syvelinGui3dButton" && go.transform.parent.name == "_titleBar").ElementAt(index);
		}

		/// A part of the login of that name in the list.
		static GameObject login(string name, string part = "_slideItem")
		{
			return shown("_slideItem", name).transform.parent.Find(part).gameObject;
		}

		static void type(string field, string text)
		{
			tap(shown(field));
			Input.PostText(text);
			Input.PostKey(KeyCode.Return);
			frames(0.2f);
		}

		static void swipe(Vector2 from, Vector2 to)
		{
			down(from);
			for (float f = 0.2f; f < 1f; f += 0.2f)
				move(Vector2.Lerp(from, to, f));
			up(to);
			frames(1f);
		}

		/// The + of the title bar, the fields, then the back arrow.
		static void add_login(string host, string user, string password)
		{
			tap(bar(2));
			type("_txtHostValue", host);
			type("_txtUserValue", user);
			type("_txtPasswordValue", password);
			tap(bar(0));
		}

		/// A swipe to the left on the login, then its edit item.
		static void open_login(string name)
		{
			GameObject item = login(name);
			swipe(screen(item, 0.8f), screen(item, 0.2f));
			tap(login(name, "_editItem"));
		}

		static string[] saved()
		{
			return Setting.LoadAllLogins().Select(l => l.NAME + " " + l.HOST + " " + l.USER + " " + l.PASSWORD).ToArray();
		}

		static bool plant()
		{
			return shown("Light") != null;
		}

		/// The pages shown.
		static string[] pages()
		{
			return PlayerLoop.Hierarchy().Where(go => go.activeInHierarchy && go.transform.parent != null && go.transform.parent.name == "garvoVan3dDriver").Select(go => go.name).ToArray();
		}

		static syvelin.Eden.DriverEve driver()
		{
			return PlayerLoop.Components<syvelinEdenClient>().Single().syvelinController.driver;
		}

		/// A first start with a login added for the gateway at host and tapped: true once the plant shows.
		bool connect(string host = "127.0.0.1")
		{
			start();
			add_login(host, "admin", "password");
			tap(login("New Account"));
			return settled(plant);
		}

		[Fact]
		public void ALoginAddedEditedAndRemovedInTheLoginViewIsSavedToTheSettings()
		{
			start();
			add_login("127.0.0.1", "admin", "password");
			Assert.Equal(new[] { "New Account 127.0.0.1 admin password" }, saved());

			open_login("New Account");
			type("_txtNameValue", " home");
			tap(bar(0));
			Assert.Equal(new[] { "New Account home 127.0.0.1 admin password" }, saved());

			open_login("New Account home");
			tap(bar(2));
			Assert.Empty(saved());
		}

		[Fact]
		public void TwoLoginsAddedWithoutANameAreBothSaved()
		{
			start();
			add_login("127.0.0.1", "admin", "password");
			add_login("127.0.0.1", "guest", "guest");

			Assert.Equal(new[] { "New Account 127.0.0.1 admin password", "New Account* 127.0.0.1 guest guest" }, saved().OrderBy(s => s));
		}

		[Fact]
		public void ASecondStartThatDoesNotReachTheGatewayConnectsAtTheAddressResolvedForTheSavedSerial()
		{
			Assert.True(connect("localhost"));
			EveGateway.Http resolve = new EveGateway.Http();
			resolve.Start(18080);
			try
			{
				restart();
				m_gateway.gateway.Stop();
				tap(login("New Account"));
				Assert.True(settled(() => driver().address == "127.0.0.1"));

				m_gateway.gateway.Start(18000);
				Assert.True(settled(plant));
			}
			finally
			{
				resolve.Stop();
			}
		}

		[Fact]
		public void APauseClosesTheSessionAndTheResumeLogsInAgainAndShowsAValueChangedMeanwhile()
		{
			Assert.True(connect());
			TextMesh level = shown("Light level").transform.Find("syvelinGui3dSlider").Find("_textItem").GetComponent<TextMesh>();

			PlayerLoop.Broadcast("OnApplicationPause", true);
			Assert.False(driver().isConnected);
			m_gateway.gateway.Set(106, "0.75");
			PlayerLoop.Broadcast("OnApplicationPause", false);

			Assert.True(settled(() => driver().isConnected && level.text == "75 %"));
		}

		[Fact]
		public void APauseWhileConnectingStillBuildsThePlantAfterTheResume()
		{
			start();
			add_login("127.0.0.1", "admin", "password");
			m_gateway.gateway.Stop();
			tap(login("New Account"));

			PlayerLoop.Broadcast("OnApplicationPause", true);
			m_gateway.gateway.Start(18000);
			System.Diagnostics.Stopwatch w = System.Diagnostics.Stopwatch.StartNew();
			until(() => plant() || w.Elapsed.TotalSeconds > 4); // longer than the reconnect worker's 2 s retry
			Assert.False(plant());
			PlayerLoop.Broadcast("OnApplicationPause", false);

			Assert.True(settled(plant));
		}

		[Fact]
		public void ATapOnATabAndASwipeChangeThePageAndTellTheGatewaysShell()
		{
			Assert.True(connect());
			frames(2f); // the first page slides in
			Assert.Equal(new[] { "Comfort" }, pages());

			tap(PlayerLoop.Hierarchy().First(go => go.name == "Info" && go.transform.parent.parent.name == "tabs"));
			frames(1f);
			Assert.Equal(new[] { "Info" }, pages());
			swipe(new Vector2(Screen.width * 0.85f, Screen.height * 0.15f), new Vector2(Screen.width * 0.4f, Screen.height * 0.15f));
			Assert.Equal(new[] { "Media" }, pages());

			// the first page when the plant shows, then the tab, then the swipe
			Assert.Equal(Enumerable.Range(1, 3).Select(x => "999 navigator_change {\"1\":\"3\",\"y\":\"1\",\"x\":\"" + x + "\"}"),
				output.ToString().Replace("\r", "").Split('\n').Where(line => line.Contains("navigator_change")));
		}

		[Fact]
		public void AnAlertOfTheGatewayStopsTheTimeInAMessageBoxUntilItsOK()
		{
			Assert.True(connect());

			m_gateway.gateway.Alert("Door open");
			Assert.True(settled(() => shown("syvelinGui3dMessageBoxPro") != null));
			Assert.Equal("Door open", shown("syvelinGui3dMessageBoxPro").transform.Find("_textItem").GetComponent<TextMesh>().text);
			Assert.Equal(0f, Time.timeScale);

			tap(shown("0", "OK"));
			frames(0.5f);
			Assert.Null(shown("syvelinGui3dMessageBoxPro"));
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
