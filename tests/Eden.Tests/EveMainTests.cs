using syvelin.Eden;
using syvelin.Unity;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// eve_main, the Eve SDK sample, against the stand-in gateway of PlayerPrefs `gateway` on 18000.
	public class EveMainTests : GuiScene
	{
		readonly TestGateway m_gateway = new TestGateway(18000);

		public EveMainTests() : base(init: false) { }

		public override void Dispose()
		{
			m_gateway.Dispose();
			base.Dispose();
		}

		[Fact]
		public void ItPrintsTheSceneTreeAndItsComponentsThenReadsTheValues()
		{
			PlayerPrefs.SetString("gateway", "127.0.0.1");
			m_gateway.gateway.Set(106, "42");
			GameObject root = new GameObject("eve_main");
			root.AddComponent<eve_main>();
			IEveClientController eve = root.GetComponent<EveClient>().syvelinController;
			System.Func<float> level = () => eve.scene != null && eve.scene.components.ContainsKey("106") ? ((SceneGraph.Slider)eve.scene.components["106"][0]).value : 0f;
			until(() => level() == 42f);

			string printed = output.ToString();
			Assert.Contains("-> [MainBar] type=MainBar,reference=,name=Home", printed);
			Assert.Contains("---- [Switch] type=Switch,reference=101,name=Light", printed);
			Assert.Contains("\n153\n", printed.Replace("\r", ""));
			Assert.Equal(42f, level());
		}
	}
}
