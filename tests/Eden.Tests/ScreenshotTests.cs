using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// JalrovexScreenshot as the player starts it, in a fresh working folder.
	public class ScreenshotTests : Scene
	{
		readonly string m_directory = Environment.CurrentDirectory;
		readonly int m_width = Screen.width, m_height = Screen.height;
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "eden-tests-" + Guid.NewGuid().ToString("N"));

		public ScreenshotTests()
		{
			Directory.CreateDirectory(m_folder);
			Environment.CurrentDirectory = m_folder;
			PlayerLoop.Load(typeof(JalrovexScreenshot));
			PlayerLoop.Run(0.1f);
		}

		public override void Dispose()
		{
			base.Dispose();
			Environment.CurrentDirectory = m_directory;
			Screen.SetResolution(m_width, m_height, false);
		}

		[Fact]
		public void KeyOneWritesTheFirstScreenshotAtItsSize()
		{
			Input.PostKey(KeyCode.Alpha1);
			PlayerLoop.Run(1.2f);

			byte[] png = File.ReadAllBytes(Path.Combine(m_folder, "Screenshots", "_3_5_0.png"));
			Assert.Equal(640, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
			Assert.Equal(960, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
		}
	}
}
