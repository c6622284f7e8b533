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
		[Fact]
		public void ThePlantBuildsTheDockTheTabsAndTheComponentsOfTheProject()
		{
			string folder = Path.Combine(Path.GetTempPath(), "eden-tests-" + Guid.NewGuid().ToString("N"));
			EveGateway.Project project = EveGateway.Project.Load(Path.Combine(AppContext.BaseDirectory, "project.json"), folder);
			syvelinGui3dSystem.BuildSharedResources();
			syvelinIEdenClientController client = new GameObject("client").AddComponent<syvelinEdenClient>().syvelinController;
			syvelinEdenScenePlant plant = new GameObject("plant").AddComponent<syvelinEdenScenePlant>();
			bool built = false;
			plant.syvelinController.onEndBuildCallback += scene => built = true;

			plant.syvelinController.StartBuild(client, project.dbFile, "admin");
			for (int i = 0; i < 600 && !built; i++)
				PlayerLoop.Step(FRAME);

			Assert.True(built);
			string[] names = PlayerLoop.Hierarchy().Where(go => go.transform.IsChildOf(plant.transform)).Select(go => go.name).ToArray();
			Assert.Contains("m_mainDock", names);
			Assert.Contains("Home", names);
			Assert.Contains("Comfort", names);
			Assert.Contains("Info", names);
			Assert.Contains("Light", names);
			Assert.Contains("Shutter", names);
		}
	}
}
