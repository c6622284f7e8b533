using System;
using System.Linq;
using syvelin;
using static syvelin.Storage.Data;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// eve_model, the Eve-classic program, against the stand-in gateway on the port it connects to
	/// (18000): the saved favourite account connects by itself.
	public class EveModelTests : GuiScene
	{
		readonly TestGateway m_gateway = new TestGateway(18000);

		public EveModelTests() : base(init: false) { }

		public override void Dispose()
		{
			m_gateway.Dispose();
			base.Dispose();
		}

		/// eve_model started with one saved favourite account; true once its plant is shown.
		bool start(string user, string password)
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("notifyServer", "127.0.0.1:" + TestGateway.FreePort()); // no notification service here
			msUtility.editMode = EEditMode.Normal; // as a new process starts
			Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
			Setting.Create();
			new syvelinAccounts().AddStorage(new syvelinAccount { name = "Gateway", host = "127.0.0.1", user = user, password = password, color = "FFFFFFFF", colorName = "FFFFFFFF", isFavorite = true });
			new GameObject("eve_model").AddComponent<eve_model>();
			bool plant = until(() => shown("Home") != null);
			frames(0.5f);
			return plant;
		}

		static GameObject shown(string name)
		{
			return PlayerLoop.Hierarchy().FirstOrDefault(go => go.name == name && go.activeInHierarchy && go.GetComponent<BoxCollider>() != null);
		}

		/// Taps the items of those names one after the other, as a user opens a page.
		static void open(params string[] names)
		{
			foreach (string name in names)
			{
				tap(shown(name));
				frames(1f);
			}
		}

		static void long_press(GameObject go)
		{
			down(screen(go));
			frames(1f);
			move(screen(go));
			up(screen(go));
		}

		[Fact]
		public void AWrongPasswordShowsTheAuthenticationText()
		{
			Assert.False(start("admin", "wrong"));
			Assert.Contains(PlayerLoop.Hierarchy(), go => go.name == "_textItem" && go.transform.parent.name == "_loginLoader"
				&& go.GetComponent<TextMesh>().text == "Authentication failed : please check credentials");
		}

		[Fact]
		public void AGoToMovesTheNavigatorToItsTab()
		{
			Assert.True(start("admin", "password"));
			open("Home", "Info");
			Assert.Null(shown("Light"));

			tap(shown("Go to lights"));
			frames(1f);

			Assert.NotNull(shown("Light"));
		}

		[Fact]
		public void TheModesOfferTimerWithTheProjectsWeekTimersAndEditUI()
		{
			Assert.True(start("admin", "password"));
			long_press(shown("_homeButton"));
			frames(0.5f);

			Assert.Equal(new[] { "Heating timer", "Holiday timer" }, msUtility.timers);
			Assert.Equal(new[] { EEditMode.Timer, EEditMode.Info, EEditMode.EditUI }, IconModel.OptionIcons.Select(icon => icon.editMode));
			Assert.Equal(3, PlayerLoop.Hierarchy().Count(go => go.transform.parent != null && go.transform.parent.name == "_buttonMatrix"
				&& go.GetComponent<BoxCollider>() != null && go.GetComponent<BoxCollider>().bounds.size.x > 0f));
		}

		[Fact]
		public void AnEventAddedInTheSwitchsTimerViewIsSavedAtTheGateway()
		{
			Assert.True(start("admin", "password"));
			open("Home");
			long_press(shown("_homeButton"));
			frames(0.5f);
			tap(shown("0"));
			frames(0.5f);
			open("Light", "_btnRight", "M");
			tap(shown("_btnLeft"));
			frames(0.5f);

			string saved = Assert.Single(output.ToString().Split('\n'), line => line.StartsWith("116 timer_set"));
			Assert.Contains("\"pid\":\"101\"", saved);
			Assert.Contains("\"events\":[{", saved);
		}

		[Fact]
		public void ALongPressRecordsTheRowsOperatedAndTheNextSavesThem()
		{
			Assert.True(start("admin", "password"));
			open("Home");
			GameObject scenario = shown("Recorded scene");

			long_press(scenario);
			tap(shown("Light"));
			tap(shown("Bell"));
			long_press(scenario);
			until(() => output.ToString().Contains("remotescenario_set"));

			string saved = output.ToString().Split('\n').First(line => line.StartsWith("115 remotescenario_set"));
			Assert.Contains("\"pid\":\"101\"", saved);
			Assert.Contains("\"pid\":\"102\"", saved);
		}
	
		/// The lines the gateway printed for that component ("UID VALUE").
		string[] written(string uid)
		{
			return output.ToString().Replace("\r", "").Split('\n').Where(line => line.StartsWith(uid + " ")).ToArray();
		}

		[Fact]
		public void TheShutterRowWritesItsThreeValuesAndKeepsItsSize()
		{
			Assert.True(start("classic", "classic"));
			open("Home", "Comfort");
			frames(0.5f);
			GameObject shutter = shown("Shutter");
			float width = shutter.GetComponent<BoxCollider>().bounds.size.x;

			foreach (string part in new[] { "_arrowLeft", "_arrowRight", "_hand" })
			{
				tap(shutter.transform.Find(part).gameObject);
				frames(0.3f);
			}

			Assert.Equal(new[] { "104 1", "104 3", "104 2" }, written("104"));
			Assert.Equal(width, shutter.GetComponent<BoxCollider>().bounds.size.x);
		}

		[Fact]
		public void TheRemoteControlPopUpWritesTheNavigatorsNode()
		{
			Assert.True(start("admin", "password"));
			open("Home", "Media", "TV");

			tap(shown("_axis"));
			frames(0.5f);

			Assert.Equal(new[] { "139 1", "139 0" }, written("139"));
		}

		[Fact]
		public void TheListViewsRowsLieInsideItsListAndTheirSwitchWrites()
		{
			Assert.True(start("admin", "password"));
			open("Home", "Media", "Device list");
			Transform rows = shown("list").transform.Find("_driver");
			Bounds list = shown("list").GetComponent<BoxCollider>().bounds;

			foreach (Transform row in rows)
				Assert.InRange(row.GetComponent<BoxCollider>().bounds.max.x, list.min.x, list.max.x + 0.001f);
			tap(rows.Find("Light").Find("_switch").gameObject);
			frames(0.5f);

			Assert.Equal(new[] { "101 1" }, written("101"));
		}

		[Fact]
		public void ARightDragOfTheNavigatorsJoystickWritesRight()
		{
			Assert.True(start("admin", "password"));
			open("Home", "Media", "TV");
			Vector2 p = screen(shown("_remoteControllerButton"));

			down(p);
			for (int i = 1; i <= 5; i++)
				move(p + Vector2.right * 20f * i);
			up(p + Vector2.right * 100f);
			frames(0.5f);

			Assert.Empty(written("137"));
			Assert.Equal("138 1", written("138").First());
		}

		[Fact]
		public void TheMediaControllerAndTheCheckInBuildTheirRows()
		{
			Assert.True(start("admin", "password"));
			open("Home", "Media");

			Assert.NotNull(shown("Media player").GetComponent<syvelinGui3dEveRemoteControlRowPro>());
			Assert.NotNull(shown("Check-in").GetComponent<syvelinGui3dEveRowCheckInPro>());
		}
	}
}
