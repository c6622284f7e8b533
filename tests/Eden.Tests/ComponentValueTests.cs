using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	/// The plant's components logged in to the stand-in gateway: the value a widget action writes
	/// (as the gateway prints it) and a value set at the gateway, shown by its component.
	public class ComponentValueTests : GuiScene
	{
		readonly HashSet<uint> m_read = new HashSet<uint>();
		readonly TestGateway m_gateway = new TestGateway();
		readonly syvelinIEdenClientController m_client;
		readonly syvelinEdenScenePlant m_plant;

		public ComponentValueTests()
		{
			// as eden_main: the plant built from the downloaded project, fed with the client's frames
			syvelinGui3dSystem.BuildSharedResources();
			m_client = new GameObject("client").AddComponent<syvelinEdenClient>().syvelinController;
			m_plant = new GameObject("plant").AddComponent<syvelinEdenScenePlant>();
			m_plant.syvelinController.onEndBuildCallback += scene => scene.RefreshValues();
			m_client.driver.onDbReadyCallback += (s, file, user) => m_plant.syvelinController.StartBuild(m_client, file, user);
			m_client.driver.onFrameCallback += (s, frame) =>
			{
				m_plant.syvelinController.DispatchData(frame);
				if (frame.scope == syvelin.EProtocolDataFrameScope.Response) m_read.Add(frame.parameterID);
			};
			m_client.LoginStart("127.0.0.1", (ushort)m_gateway.port, "admin", "password");
			Assert.True(until(() => new uint[] { 101, 102, 103, 104, 105, 106, 107, 108, 110, 120 }.All(m_read.Contains)), "no values");
			frames(2f); // the first page slides in: a tap meanwhile would miss
			written(0);
		}

		public override void Dispose()
		{
			m_client.LoginStop();
			m_gateway.Dispose();
			base.Dispose();
		}

		/// The "UID VALUE" lines the gateway printed, once count have come and nothing more follows.
		string[] written(int count)
		{
			Func<string[]> lines = () => output.ToString().Replace("\r", "").Split('\n').Where(s => Regex.IsMatch(s, @"^\d+ \S+$")).ToArray();
			until(() => lines().Length >= count);
			Stopwatch w = Stopwatch.StartNew();
			until(() => w.Elapsed.TotalSeconds > 0.3);
			string[] result = lines();
			output.GetStringBuilder().Clear();
			return result;
		}

		GameObject component(string name)
		{
			return PlayerLoop.Hierarchy().First(go => go.name == name && go.transform.IsChildOf(m_plant.transform));
		}

		/// The index-th active object of that name under the component.
		GameObject part(string name, string part, int index = 0)
		{
			Transform parent = component(name).transform;
			return PlayerLoop.Hierarchy().Where(go => go.name == part && go.activeInHierarchy && go.transform.IsChildOf(parent)).ElementAt(index);
		}

		[Theory]
		[InlineData("Light", null, 0, 0.5f, "101 1")]
		[InlineData("Bell", null, 0, 0.5f, "102 1, 102 0")]
		[InlineData("Shutter", "syvelinGui3dButton", 2, 0.5f, "104 3")]
		[InlineData("Fan speed", "syvelinGui3dButton", 2, 0.5f, "105 2")]
		[InlineData("Light level", "syvelinGui3dSlider", 0, 0.25f, "106 0.25")]
		[InlineData("Volume", "_add", 0, 0.5f, "107 25")]
		[InlineData("Thermostat", "_add", 0, 0.5f, "108 21.5")]
		[InlineData("Colour light", "_black", 0, 0.5f, "110 4278190080")]
		[InlineData("Dimmer", "_switchOn", 0, 0.5f, "101 1")]
		[InlineData("Dimmer", "_intensity", 0, 0.25f, "106 0.25")]
		[InlineData("Scenes", "syvelinGui3dButton", 1, 0.5f, "1132 1")]
		[InlineData("Evening", null, 0, 0.5f, "114 1")]
		[InlineData("Night", null, 0, 0.5f, "133 1")]
		[InlineData("Room climate", "_add", 0, 0.5f, "108 21.5")]
		[InlineData("Seat", "2|Aisle seat", 0, 0.5f, "1312 2")]
		public void ATapOnTheComponentOrOnAPartOfItsWidgetWritesTheValueOfItsKind(string name, string widgetPart, int index, float x, string values)
		{
			GameObject target = component(name);
			if (!target.activeInHierarchy)
			{
				// its page: tap its tab
				tap(PlayerLoop.Hierarchy().First(go => go.name == target.transform.parent.name && go.activeInHierarchy && go.transform.parent.name == "_driver"));
				frames(1.5f);
			}
			if (widgetPart != null)
			{
				tap(target);
				target = part(name, widgetPart, index);
			}
			down(screen(target, x));
			up(screen(target, x));

			string[] expected = values.Split(", ");
			Assert.Equal(expected, written(expected.Length));
		}

		[Fact]
		public void TheDatePickerWritesTheDayTappedInTheSharedCalendarAsDayMonthYear()
		{
			tap(component("Date"));
			GameObject first = PlayerLoop.Hierarchy().First(go => go.activeInHierarchy && go.transform.parent != null
				&& go.transform.parent.name == "_sharedYearCalendarPro" && go.GetComponent<BoxCollider>() != null
				&& go.GetComponentInChildren<TextMesh>() != null && go.GetComponentInChildren<TextMesh>().text == "01");
			tap(first);

			Assert.Equal(new[] { "118 " + new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).ToString("dd/MM/yyyy") }, written(1));
		}

		[Fact]
		public void TheChartDrawsTheChartJsonOfTheGateway()
		{
			Transform chart = component("Energy").transform.Find("syvelinGui3dChartController");
			string json = "{\"text\":[{\"name\":\"MWh\",\"x\":\"0.5\",\"y\":\"0.9\",\"r\":\"0\",\"pt\":\"12\",\"s\":\"b\",\"a\":\"mc\",\"rgba\":\"FFFFFFFF\"}],"
				+ "\"data\":[{\"type\":\"column\",\"min\":\"0\",\"max\":\"10\",\"bg_rgba\":\"00000000\",\"bars\":[{\"w\":\"0.3\",\"x\":\"0.2\",\"steps\":[\"9\"],\"rgba\":[\"FF0000FF\"]}]}]}";

			m_gateway.gateway.Set(124, json);
			until(() => chart.GetComponentsInChildren<TextMesh>().Any(t => t.text == "MWh"));

			Assert.Contains(chart.GetComponentsInChildren<TextMesh>(), t => t.text == "MWh");
			Assert.Contains(chart.GetComponentsInChildren<MeshFilter>(), f => f.mesh != null && f.mesh.vertexCount > 0);
		}

		[Fact]
		public void TheLockWritesOnlyAfterItsCodeIsTyped()
		{
			tap(component("Front door"));
			Input.PostText("0000");
			Input.PostKey(KeyCode.Return);
			Assert.Empty(written(0));

			// the box opens again after a wrong code: the right one writes at once
			Input.PostText("1234");
			Input.PostKey(KeyCode.Return);
			Assert.Equal(new[] { "103 1" }, written(1));
		}

		[Fact]
		public void DraggingAnOpenSliderDoesNotChangeThePage()
		{
			tap(component("Light level"));
			GameObject slider = part("Light level", "syvelinGui3dSlider");
			down(screen(slider, 0.9f));
			for (float x = 0.7f; x > 0.05f; x -= 0.2f)
				move(screen(slider, x));
			up(screen(slider, 0.05f));

			Assert.DoesNotContain("navigator_change", output.ToString());
			Assert.Single(written(1), v => v.StartsWith("106 "));
		}

		[Fact]
		public void ATapOnTheWidgetThermostatOpensItsClimaShowingTheLatestTemperature()
		{
			GameObject clima = component("Room climate").transform.Find("syvelinGui3dClima").gameObject;
			Assert.False(clima.activeInHierarchy);

			tap(component("Room climate"));

			Assert.True(clima.activeInHierarchy);
			TextMesh temperature = clima.transform.Find("_temperature").Find("syvelinGui3dMeshText").GetComponent<TextMesh>();
			m_gateway.gateway.Set(120, "5");
			until(() => temperature.text == "5 °C");
			Assert.Equal("5 °C", temperature.text);
		}

		[Fact]
		public void ATapOnTheRemoteScenarioIsAnsweredAndTurnsItsIcon()
		{
			syvelinIGui3dMesh mesh = component("Recorded scene").GetComponent<syvelinGui3dButton>().syvelinController.item.mesh;
			Func<bool> started = () => mesh.textureOffset == mesh.GetGraphicState(1).textureOffset;
			Assert.False(started());

			tap(component("Recorded scene"));
			until(started);

			Assert.True(started());
		}

		/// The icon shows the graphic state of the value.
		[Theory]
		[InlineData(101, "1", "Light", 1)]
		[InlineData(102, "1", "Bell", 1)]
		[InlineData(103, "1", "Front door", 1)]
		[InlineData(104, "3", "Shutter", 2)]
		[InlineData(105, "2", "Fan speed", 2)]
		[InlineData(110, "4278190080", "Colour light", 0)]
		public void AValueSetAtTheGatewayTurnsTheIconToItsState(uint uid, string value, string name, int state)
		{
			syvelinIGui3dMesh mesh = component(name).GetComponent<syvelinGui3dButton>().syvelinController.item.mesh;
			Func<int> shown = () => Enumerable.Range(0, 3).FirstOrDefault(i => mesh.GetGraphicState(i) != null && mesh.GetGraphicState(i).textureOffset == mesh.textureOffset, -1);
			Assert.NotEqual(state, shown());

			m_gateway.gateway.Set(uid, value);
			until(() => shown() == state);

			Assert.Equal(state, shown());
		}

		/// The text at that path under the component (a widget's, whether it is open or not).
		[Theory]
		[InlineData(106, "0.75", "Light level", "syvelinGui3dSlider/_textItem", "75 %")]
		[InlineData(106, "0.75", "Dimmer", "syvelinGui3dDimmer/_intensity/_textItem", "75 %")]
		[InlineData(101, "1", "Dimmer", "syvelinGui3dMeshText", "50 %")]
		[InlineData(107, "45", "Volume", "syvelinGui3dTuner/_tuner/_textItem", "45 ")]
		[InlineData(108, "19", "Thermostat", "syvelinGui3dTuner/_tuner/_textItem", "19.0 °C")]
		[InlineData(120, "18.5", "Room climate", "syvelinGui3dMeshText", "18°")]
		[InlineData(108, "19", "Room climate", "syvelinGui3dClima/_setPoint/_tuner/_textItem", "19.0 °C")]
		[InlineData(120, "23.25", "Room temperature", "syvelinGui3dMeshText", "23.2 °C")]
		[InlineData(122, "1", "Window", "syvelinGui3dMeshText", "Open")]
		public void AValueSetAtTheGatewayIsWrittenByTheComponent(uint uid, string value, string name, string path, string shown)
		{
			Transform t = component(name).transform;
			foreach (string child in path.Split('/'))
				t = t.Find(child);
			TextMesh mesh = t.GetComponent<TextMesh>();
			Assert.NotEqual(shown, mesh.text);

			m_gateway.gateway.Set(uid, value);
			until(() => mesh.text == shown);

			Assert.Equal(shown, mesh.text);
		}
	}
}
