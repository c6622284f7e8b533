using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// eve_scene_main, the example host of the Eve SDK's scene component, against the stand-in gateway
	/// on the port it connects to (18000).
	public class EveSceneTests : GuiScene
	{
		public EveSceneTests() : base(init: false) { }

		[Fact]
		public void TheScenesMenuListsTheProjectsTopLevelNodes()
		{
			using (new TestGateway(18000))
			{
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetString("gateway", "127.0.0.1");
				PlayerPrefs.SetString("user", "guest");
				PlayerPrefs.SetString("password", "guest");
				new GameObject("eve_scene_main").AddComponent<eve_scene_main>();
				System.Func<string[]> menu = () => PlayerLoop.Hierarchy().Where(go => go.activeInHierarchy && go.transform.parent != null
					&& go.transform.parent.name == "syvelin.Unity.Button" && go.GetComponent<TextMesh>() != null).Select(go => go.GetComponent<TextMesh>().text).ToArray();
				until(() => menu().Length > 0);

				Assert.Equal(new[] { "Home" }, menu());
				Assert.Equal("guest", PlayerLoop.Hierarchy().Select(go => go.GetComponent<syvelin.Unity.EveClient>()).First(client => client != null).syvelinController.scene.name);
			}
		}
	}
}
