using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// tecno_main as the player starts it, its options panel driven through its uGUI fields, against
	/// the stand-in gateway's device input on a free port.
	public class TecnoTests : Scene
	{
		readonly EveGateway.DeviceInput m_input = new EveGateway.DeviceInput();
		readonly int m_port = TestGateway.FreePort();
		readonly tecno_main m_tecno;

		public TecnoTests()
		{
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "eden-tests-" + Guid.NewGuid().ToString("N"));
			PlayerPrefs.DeleteAll();
			m_input.Start(m_port);
			m_tecno = (tecno_main)PlayerLoop.Load(typeof(tecno_main));
			PlayerLoop.Run(0.5f);
		}

		public override void Dispose()
		{
			m_tecno.m_start.isOn = false;
			m_input.Stop();
			base.Dispose();
		}

		static void touch(TouchPhase phase)
		{
			Input.PostTouches(new Touch { fingerId = 0, phase = phase, position = new Vector2(640f, 400f) });
		}

		[Theory]
		[InlineData("udp")]
		[InlineData("tcp")]
		public void ATapAndATypedLineReachTheGatewaysDeviceInput(string transport)
		{
			m_tecno.m_gateway.text = "127.0.0.1:" + m_port + ":" + transport;
			m_tecno.m_start.isOn = true;
			touch(TouchPhase.Began);
			touch(TouchPhase.Ended);
			PlayerLoop.Run(0.1f);
			m_tecno.m_text.text = "hello";
			m_tecno.m_text.onEndEdit.Invoke(m_tecno.m_text.text);

			Stopwatch w = Stopwatch.StartNew();
			while (!output.ToString().Contains("input KeyboardVirtualKey 13") && w.Elapsed.TotalSeconds < 5)
				Thread.Sleep(10);
			Assert.Equal(new[] { "input MouseLeftClick", "input KeyboardString hello", "input KeyboardVirtualKey 13" },
				output.ToString().Replace("\r", "").Split('\n').Where(line => line.StartsWith("input ")));
		}
	}
}
