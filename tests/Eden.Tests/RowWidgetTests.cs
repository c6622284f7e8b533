using UnityEngine;
using Xunit;

namespace Eden.Tests
{
	/// The Eve rows that msFactory creates, used by taps on their parts.
	public class RowWidgetTests : GuiScene
	{
		[Fact]
		public void TheTunerRowStepsByItsIncrementAndStaysInsideItsRange()
		{
			syvelinIGui3dEveRowTunerProController tuner = msFactory.CreateTuner("tuner", 18f, 19f, 0.5f, 1, "C");
			tuner.SetValue(18.5);

			tap(child(tuner, "_buttonRight"));
			Assert.Equal(19.0, tuner.GetValue(), 6);
			tap(child(tuner, "_buttonRight"));
			Assert.Equal(19.0, tuner.GetValue(), 6);

			for (int i = 0; i < 4; i++)
				tap(child(tuner, "_buttonLeft"));
			Assert.Equal(18.0, tuner.GetValue(), 6);
		}

		[Fact]
		public void TheInfoColourRowShowsTheIconColourOfItsValue()
		{
			syvelinIGui3dEveRowInfoColorProController info = msFactory.CreateInfoColor("info");
			IconModel icon = new IconModel();
			icon.Init(null, Vector3.one, Vector3.zero, Color.red, null, Vector3.one, Vector3.zero, Color.green);
			info.SetIcon(icon);
			Renderer light = child(info, "_infoColor").GetComponent<Renderer>();

			info.SetValue(1);
			Assert.Equal(Color.green, light.material.color);
			info.SetValue(0);
			Assert.Equal(Color.red, light.material.color);
		}
	}
}
