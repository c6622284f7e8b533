using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// The Eden plant built from the stand-in gateway's project file.
	public class PlantTests : GuiScene
	{
		/// The plant built from the project (changed by edit) as eden_main builds it after the download; null if it did not end.
		internal static syvelinEdenScenePlant Build(Func<string, string> edit = null)
		{
			string folder = Path.Combine(Path.GetTempPath(), "eden-tests-" + Guid.NewGuid().ToString("N"));
			string file = Path.Combine(AppContext.BaseDirectory, "project.json");
			if (edit != null)
			{
				string json = edit(File.ReadAllText(file));
				File.WriteAllText(file = Path.Combine(AppContext.BaseDirectory, Path.GetFileName(folder) + ".json"), json);
			}
			EveGateway.Project project = EveGateway.Project.Load(file, folder);
			if (edit != null)
				File.Delete(file);
			syvelinGui3dSystem.BuildSharedResources();
			syvelinIEdenClientController client = new GameObject("client").AddComponent<syvelinEdenClient>().syvelinController;
			syvelinEdenScenePlant plant = new GameObject("plant").AddComponent<syvelinEdenScenePlant>();
			bool built = false;
			plant.syvelinController.onEndBuildCallback += scene => built = true;

			plant.syvelinController.StartBuild(client, project.dbFile, "admin");
			for (int i = 0; i < 600 && !built; i++)
				PlayerLoop.Step(FRAME);
			return built ? plant : null;
		}

		[Fact]
		public void ThePlantBuildsTheDockTheTabsAndTheComponentsOfTheProject()
		{
			syvelinEdenScenePlant plant = Build();

			Assert.NotNull(plant);
			string[] names = PlayerLoop.Hierarchy().Where(go => go.transform.IsChildOf(plant.transform)).Select(go => go.name).ToArray();
			Assert.Contains("m_mainDock", names);
			Assert.Contains("Home", names);
			Assert.Contains("Comfort", names);
			Assert.Contains("Info", names);
			Assert.Contains("Light", names);
			Assert.Contains("Shutter", names);
		}

		[Fact]
		public void AComponentReferringToNoParameterIsLeftOutAndTheRestIsBuilt()
		{
			syvelinEdenScenePlant plant = Build(json => json.Replace("\"reference\": \"101\"", "\"reference\": \"4242\""));

			Assert.NotNull(plant);
			Assert.Contains(PlayerLoop.Hierarchy(), go => go.name == "Bell" && go.transform.IsChildOf(plant.transform));
		}
	}

	/// quadera_main, the Eden client in the Quadera skin, as the player starts it: it connects straight
	/// away to the stand-in gateway on the port it connects to (18000); its dock has no Logout item.
	public class QuaderaTests : GuiScene
	{
		public QuaderaTests() : base(init: false) { }

		[Fact]
		public void TheFirstPageShowsAndASwipeChangesIt()
		{
			using (new TestGateway(18000))
			{
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetString("gateway", "127.0.0.1");
				new GameObject("quadera_main").AddComponent<quadera_main>();
				Func<string, bool> shown = name => PlayerLoop.Hierarchy().Any(go => go.name == name && go.activeInHierarchy && go.transform.parent.name == "garvoVan3dDriver");
				Assert.True(until(() => shown("Comfort")));
				frames(1.5f);
				Assert.False(shown("Info"));

				float y = Screen.height * 0.15f;
				down(new Vector2(Screen.width * 0.85f, y));
				for (float x = 0.75f; x > 0.4f; x -= 0.1f)
					move(new Vector2(Screen.width * x, y));
				up(new Vector2(Screen.width * 0.4f, y));
				frames(1.5f);

				Assert.True(shown("Info"));
				Assert.False(shown("Comfort"));
			}
		}
	}
}
