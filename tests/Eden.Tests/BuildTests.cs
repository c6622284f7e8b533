using System.Collections.Generic;
using System.Text.Json;
using GarvoTix.libs.Charts;
using syvelin;
using syvelin.Eden;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Eden.Tests
{
	public class BuildTests : Scene
	{
		[Fact]
		public void TreeMovesAChildToItsNewParentAndTraversesDepthFirst()
		{
			Tree root = new Tree(), a = new Tree(), b = new Tree(), leaf = new Tree();
			root.AddChild(a);
			root.AddChild(b);
			a.AddChild(leaf);
			b.AddChild(leaf);

			Assert.Empty(a.children);
			Assert.Same(b, leaf.parent);
			Assert.Same(root, leaf.GetRoot());
			Assert.Null(root.GetChildByIndex(2));

			Tree.Traverse(root);
			Assert.Equal("> syvelin.Tree\n-- syvelin.Tree\n-> syvelin.Tree\n--- syvelin.Tree\n", output.ToString().Replace("\r", "").TrimEnd('\n') + "\n");
		}

		[Fact]
		public void ChartContainerWritesTheTextsAndDataOfItsCharts()
		{
			LineChart line = new LineChart { lineTitle = "power" };
			line.setMinMax(0, 10);
			line.makeDistribution(new List<double> { 2.5, 7.25 });
			BarChart bars = new BarChart();
			bars.setMinMax(0, 4);
			bars.makeDistribution(new List<double> { 1, 3 }, 0.1, 0.0);
			AreaChart area = new AreaChart();
			area.makeDistribution(new List<double> { 1, 3 });
			ChartContainer container = new ChartContainer();
			container.Add(line);
			container.Add(bars);

			JsonElement json = JsonDocument.Parse(container.toJSONString()).RootElement;

			Assert.Equal("power", json.GetProperty("text")[0].GetProperty("name").GetString());
			JsonElement data = json.GetProperty("data");
			Assert.Equal("line", data[0].GetProperty("type").GetString());
			Assert.Equal("0.5", data[0].GetProperty("points")[1].GetProperty("x").GetString());
			Assert.Equal("7.25", data[0].GetProperty("points")[1].GetProperty("y").GetString());
			Assert.Equal("column", data[1].GetProperty("type").GetString());
			Assert.Equal("3", data[1].GetProperty("bars")[1].GetProperty("steps")[0].GetString());
			Assert.Equal("0.5", JsonDocument.Parse(area.toJSONString()).RootElement.GetProperty("points")[1].GetProperty("x").GetString());
		}

		[Fact]
		public void SceneMathEqualComparesTheTextOfTheValues()
		{
			Assert.True(SceneMath.SimpleLogic(SceneMath.EOperands.Equal, 1, "1"));
			Assert.False(SceneMath.SimpleLogic(SceneMath.EOperands.Equal, 1, 2));
			Assert.False(SceneMath.SimpleLogic(SceneMath.EOperands.Lower, 1, 2));
			Assert.Contains("not implemented", output.ToString());
		}

		[Fact]
		public void WeekTimersAreReadFromTheirJsonAndWrittenBack()
		{
			const string json = "{\"timers\":[{\"tid\":\"7\",\"name\":\"heating\",\"enable\":\"0\",\"pid\":\"3\",\"events\":[{\"time\":\"0730001F\",\"value\":\"21\"},{\"time\":\"22000060\",\"value\":\"16\"}]}]}";
			SceneWeekTimerCollection timers = new SceneWeekTimerCollection();
			timers.BuildFromJsonData(json);

			SceneWeekTimer timer = timers.GetTimerWeekByID(7);
			Assert.False(timer.enable);
			List<SceneWeekTimer.Event> monday = timer.GetEventsByDaysMask(0x01);
			Assert.Single(monday);
			Assert.Equal("21", monday[0].value);
			Assert.Equal(2, timer.GetEventsByDaysMask(0x00).Count);
			Assert.Equal(json, timers.ToString());

			timers.BuildFromJsonData("{\"timers\":[{\"pid\":\"3\"}]}");
			Assert.Equal(0, timers.GetTimerWeekByIndex(0).EventsCount);
			timers.BuildFromJsonData("{\"timers\":[");
			Assert.Equal(0, timers.timerWeekCount);
		}

		[Fact]
		public void EaseOutExpoStartsFastAndReachesTheEnd()
		{
			Assert.Equal(10f, syvelinAnimatorEase.GetEaseDelta(syvelinAnimatorEase.EType.OutExpo, 10f, 20f, 0f), 3);
			Assert.Equal(15f, syvelinAnimatorEase.GetEaseDelta(syvelinAnimatorEase.EType.OutExpo, 10f, 20f, 0.1f), 3);
			Assert.Equal(19.99f, syvelinAnimatorEase.GetEaseDelta(syvelinAnimatorEase.EType.OutExpo, 10f, 20f, 1f), 2);
			Assert.Equal(20f, syvelinAnimatorEase.GetEaseDelta(syvelinAnimatorEase.EType.OutLinear, 10f, 20f, 2f), 3);
		}

		[Fact]
		public void MomentumScrollingSlowsDownToRestFrameByFrame()
		{
			syvelinMomentumScrolling scrolling = new syvelinMomentumScrolling();
			scrolling.time = new Vector3(0.1f, 0f, 0f);
			scrolling.Start(new Vector3(100f, 50f, 0f));
			Assert.True(scrolling.isActive);

			PlayerLoop.Step(0.1f);
			scrolling.Update();
			Assert.Equal(100f / Mathf.Exp(1f), scrolling.deltaPosition.x, 2);
			Assert.Equal(0f, scrolling.deltaPosition.y);

			for (int i = 0; i < 10; i++) { PlayerLoop.Step(0.1f); scrolling.Update(); }
			Assert.False(scrolling.isActive);
			Assert.Equal(0f, scrolling.deltaPosition.x);
		}

		[Fact]
		public void StateMachineTimerStopsAfterItsDuration()
		{
			syvelinStateMachineTimer timer = new syvelinStateMachineTimer { duration = 0.5f };
			timer.Start();
			PlayerLoop.Step(0.2f);
			Assert.True(timer.Update());
			Assert.Equal(0.4f, timer.GetNormalizedTime(), 3);
			PlayerLoop.Step(0.4f);
			timer.Update();
			Assert.False(timer.isActive);
			Assert.Equal(1f, timer.GetNormalizedTime());
		}

		[Fact]
		public void AtlasGivesTheUvRectangleOfAnIconCountedFromTheTopLeft()
		{
			syvelinGui3dAtlas atlas = new syvelinGui3dAtlas(new Texture2D(512, 256), new Vector2(128f, 128f));
			atlas.RegisterName("home", 5);

			Assert.Equal(new Vector4(0.25f, 0.5f, 0.25f, 0f), atlas.Get("home"));
			Assert.Equal(Vector4.zero, atlas.Get("missing"));
		}
	}
}
