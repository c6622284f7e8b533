using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using TcpListener = System.Net.Sockets.TcpListener;
using System.Threading;
using syvelin;
using syvelin.Eden;
using UnityEngine;
using Xunit;

namespace Eden.Tests
{
	/// The logic messages of DriverEve's logic layer against the stand-in gateway: the week timer 116
	/// of the switch 101 (timer_get, timer_set).
	public class LogicTests : Scene
	{
		const uint TIMER = 116, SWITCH = 101;

		readonly string m_folder = Path.Combine(Path.GetTempPath(), "eden-tests-" + Guid.NewGuid().ToString("N"));
		readonly List<DriverEve> m_drivers = new List<DriverEve>();
		readonly EveGateway.Gateway m_gateway;
		readonly int m_port;

		public LogicTests()
		{
			Directory.CreateDirectory(m_folder);
			Application.persistentDataPath = Path.Combine(m_folder, "client");
			Directory.CreateDirectory(Application.persistentDataPath);
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			m_port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			m_gateway = new EveGateway.Gateway(EveGateway.Project.Load(Path.Combine(AppContext.BaseDirectory, "project.json"), Path.Combine(m_folder, "gateway")));
			m_gateway.Start(m_port);
		}

		public override void Dispose()
		{
			foreach (DriverEve d in m_drivers) d.Stop();
			m_gateway.Stop();
			base.Dispose();
		}

		/// A client logged in, its project downloaded.
		DriverEve client()
		{
			DriverEve d = new DriverEve(false, true);
			bool ready = false;
			d.onDbReadyCallback += (s, file, user) => ready = true;
			m_drivers.Add(d);
			d.Start("127.0.0.1", (ushort)m_port, "admin", "password");
			pump(() => ready);
			return d;
		}

		void pump(Func<bool> until)
		{
			Stopwatch w = Stopwatch.StartNew();
			while (!until() && w.Elapsed.TotalSeconds < 10)
			{
				foreach (DriverEve d in m_drivers) d.UpdateQueueEvents();
				Thread.Sleep(10);
			}
			Assert.True(until(), "timed out");
		}

		/// The switch's week timer callbacks: a read asks timer_get for the switch; a timer_set from
		/// the gateway (the answer to timer_get, or to a save) fills the timer's events.
		void timers(DriverEve d, SceneWeekTimer timer, List<string> log)
		{
			EdenLogicTimersCallback callback = new EdenLogicTimersCallback();
			callback.onReadCallback = (parameterID, referenceID) => d.logic.SendMessage(parameterID, "timer_get", "{\"pid\":\"" + referenceID + "\"}", true, "read");
			callback.onAckCallback = (source, parameterID, referenceID, cmd, args) => log.Add("ack " + source.tag);
			callback.onCommandCallback = (source, sender, parameterID, referenceID, cmd, args) =>
			{
				log.Add(cmd);
				if (cmd == "timer_set") timer.BuildEventsFromJson(args["events"] as List<object>);
			};
			d.logic.AddReference(TIMER, SWITCH, callback);
		}

		static SceneWeekTimer timer()
		{
			SceneWeekTimer t = new SceneWeekTimer("Heating timer", TIMER);
			t.pid = SWITCH;
			return t;
		}

		[Fact]
		public void AWeekTimerIsSavedWithTimerSetAndReadByAnotherClientWithTimerGet()
		{
			SceneWeekTimer saved = timer();
			saved.AddEvent(7, 30, 0, (byte)(SceneWeekTimer.DaysMask.Monday | SceneWeekTimer.DaysMask.Valid), "1");
			saved.AddEvent(22, 0, 0, 0x7F, "0");
			DriverEve writer = client();
			SceneWeekTimer echoed = timer();
			List<string> log = new List<string>();
			timers(writer, echoed, log);

			writer.logic.SendMessage(TIMER, "timer_set", saved.ToString(), false, "save");
			pump(() => log.Contains("timer_set"));
			Assert.Contains("ack save", log);
			Assert.Contains("116 timer_set " + saved.ToString(), output.ToString());
			Assert.Equal(saved.ToString(), echoed.ToString());

			DriverEve reader = client();
			SceneWeekTimer read = timer();
			List<string> readLog = new List<string>();
			timers(reader, read, readLog);
			reader.logic.ReadTimers(TIMER);
			pump(() => readLog.Contains("timer_set"));
			Assert.Contains("116 timer_get {\"pid\":\"101\"}", output.ToString());
			Assert.Equal(saved.ToString(), read.ToString());
			SceneWeekTimer.Event monday = Assert.Single(read.GetEventsByDaysMask((byte)(SceneWeekTimer.DaysMask.Monday | SceneWeekTimer.DaysMask.Valid)));
			Assert.Equal(new object[] { (byte)7, (byte)30, "1" }, new object[] { monday.hour, monday.minutes, monday.value });
		}

		[Fact]
		public void AnEventTheTimerViewChangesIsSavedAsValidTimerJson()
		{
			DriverEve d = client();
			SceneWeekTimer echoed = timer();
			List<string> log = new List<string>();
			timers(d, echoed, log);
			SceneWeekTimer edited = timer();
			SceneWeekTimer.Event e = edited.AddEvent(7, 0, 0, 0x88, "1");

			// disabled in the view: removed, then added again with the new days mask
			edited.RemoveEvent(e);
			edited.AddEvent(7, 0, 0, 0x08, "1");
			d.logic.SendMessage(TIMER, "timer_set", edited.ToString(), false, "save");
			pump(() => log.Contains("timer_set"));

			Assert.Equal(1, echoed.EventsCount);
			Assert.Equal(edited.ToString(), echoed.ToString());
		}
	}
}
