using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using syvelin.Unity;
using TcpListener = System.Net.Sockets.TcpListener;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// The Eve-classic program: the Eve client logged in to the stand-in gateway, the plant shown by
	/// msSceneController as eve_model joins them.
	public class MsProgramTests : GuiScene
	{
		[Fact]
		public void TheMapNavigatorOpensTheTabsAndComponentsOfTheMainBarItemTapped()
		{
			string folder = Path.Combine(Path.GetTempPath(), "eden-tests-" + Guid.NewGuid().ToString("N"));
			Application.persistentDataPath = Path.Combine(folder, "client");
			Directory.CreateDirectory(Application.persistentDataPath);
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			EveGateway.Gateway gateway = new EveGateway.Gateway(EveGateway.Project.Load(Path.Combine(AppContext.BaseDirectory, "project.json"), Path.Combine(folder, "gateway")));
			gateway.Start(port);
			try
			{
				IEveClientController eve = new GameObject("eve").AddComponent<EveClient>().syvelinController;
				eve.syncDb = true;
				bool ready = false;
				eve.onSceneReadyCallback += sender => ready = true;
				msUtility.eveController = eve;
				eve.Start("127.0.0.1", (ushort)port, "admin", "password", "test");
				Stopwatch w = Stopwatch.StartNew();
				while (!ready && w.Elapsed.TotalSeconds < 10)
				{
					PlayerLoop.Step(FRAME);
					Thread.Sleep(5);
				}
				Assert.True(ready);

				ResourcesManager resources = new ResourcesManager();
				msSceneController scene = new msSceneController();
				scene.EveController = eve;
				scene.PopulateList(eve.scene, resources, eve.scene.isGuiMapStyle, false);
				frames(1f);
				Func<string, GameObject> shown = name => PlayerLoop.Hierarchy().FirstOrDefault(go => go.name == name && go.activeInHierarchy && go.GetComponent<BoxCollider>() != null);
				Assert.Null(shown("Comfort"));

				tap(shown("Home"));
				frames(1f);

				Assert.NotNull(shown("Comfort"));
				Assert.NotNull(shown("Info"));
				Assert.NotNull(shown("Light"));
				Assert.NotNull(shown("Shutter"));
				eve.Stop();
			}
			finally
			{
				gateway.Stop();
			}
		}
	}
}
