using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// monitor_main as the player starts it.
	public class MonitorTests : GuiScene
	{
		public MonitorTests()
		{
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "eden-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Application.persistentDataPath);
			new GameObject("monitor_main").AddComponent<monitor_main>();
			frames(1f);
		}

		static GameObject shown(string name)
		{
			return PlayerLoop.Hierarchy().First(go => go.name == name && go.activeInHierarchy && go.GetComponent<BoxCollider>() != null);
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
	}
}
