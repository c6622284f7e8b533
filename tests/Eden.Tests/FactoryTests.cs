using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// msFactory, the widget demo, as the player starts it.
	public class FactoryTests : GuiScene
	{
		public FactoryTests() : base(init: false) { }

		[Fact]
		public void ATapOnTheBrowseButtonAddsThreeItemsToTheList()
		{
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "eden-tests-" + Guid.NewGuid().ToString("N"));
			PlayerLoop.Load(typeof(msFactory));
			frames(0.5f);

			tap(PlayerLoop.Hierarchy().First(go => go.name == "_browserButton"));
			frames(0.5f);

			Transform list = PlayerLoop.Hierarchy().First(go => go.name == "_browsersList").transform.Find("_driver");
			Assert.Equal(3, list.Cast<Transform>().Count(item => item.gameObject.activeSelf));
		}
	}
}
