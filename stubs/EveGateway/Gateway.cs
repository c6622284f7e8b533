// Stand-in for the Eve/Eden gateway (home-automation server): the server. It speaks the protocol
// written at the top of src/syvelin/Eden/DriverEve.cs with the clients' own frames
// (EdenFrame, read by their TcpClient): the login against the project's users, the scene database
// (its md5, then its download), the parameters' UIDs and configurations, the values (a Read is
// answered with a Response; a Write or Physical is kept, printed as "<uid> <value>" and sent to
// every client as a Response), the JSON logic messages of EdenLogicParser on the logic parameters
// (week timers, remote scenarios: kept and answered, never played), and the discovery of EveSearch
// on UDP ("EVE?" answered "EVE <serial>"). Only on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using syvelin;
using syvelin.Eden;
using Console = System.Console;

namespace EveGateway
{
	/// A client's connection, read with the clients' own frame reader.
	class Session : syvelin.Eden.TcpClient
	{
		public Session(System.Net.Sockets.TcpClient socket)
		{
			m_socket = socket;
			m_socket.NoDelay = true;
			m_stream = socket.GetStream();
		}

		public IFrame Receive()
		{
			return ReadFrame();
		}

		/// Logged in: the reader thread hands the frames to onFrame.
		public void Open(string user)
		{
			m_user = user;
			m_state = EState.Opened;
			StartReader();
		}
	}

	public class Gateway
	{
		public const string SERIAL = "EVE-STANDIN-0001";
		public const string VERSION = "stand-in 1.0";
		const int BLOCK_SIZE = 65536;

		readonly Project m_project;
		readonly object m_lock = new object();
		readonly List<Session> m_sessions = new List<Session>();
		readonly Dictionary<uint, Value> m_values;
		// logic state: week timers by "tid/pid" (the args of timer_set), remote scenarios by UId
		readonly Dictionary<string, Dictionary<string, object>> m_timers = new Dictionary<string, Dictionary<string, object>>();
		readonly Dictionary<uint, string> m_scenarioValues = new Dictionary<uint, string>();
		TcpListener m_listener;
		UdpClient m_discovery;

		public Gateway(Project project)
		{
			m_project = project;
			m_values = new Dictionary<uint, Value>(project.values);
			EdenLogicProtocol.name = "gateway";
		}

		public void Start(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			m_discovery = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
			background(accept);
			background(discovery);
		}

		public void Stop()
		{
			m_listener.Stop();
			m_discovery.Close();
			lock (m_lock)
			{
				foreach (Session session in m_sessions.ToArray())
				{
					session.Close();
				}
			}
		}

		/// A device changed in the field: kept and sent to every client with scope Physical.
		/// False when the project has no such value.
		public bool Set(uint uid, string text)
		{
			Value value;
			lock (m_lock)
			{
				if (!m_values.TryGetValue(uid, out value))
				{
					return false;
				}
				value = Value.Parse(value.type, text);
				m_values[uid] = value;
			}
			broadcast(new EdenFrame(uid, EProtocolDataFrameScope.Physical, value.type, value.data));
			return true;
		}

		/// The broadcast message (CmdEdenMessage) at level Alert, which the clients show in a box.
		public void Alert(string text)
		{
			string xml = "<msg level=\"" + (int)EPriorityLevel.Level_Alert + "\">" + SecurityElement.Escape(text) + "</msg>";
			broadcast(EdenFrame.FromString((uint)EEveCommand.CmdEdenMessage, EProtocolDataFrameScope.Physical, xml));
		}

		/// The project changed (CmdSystemReload): the clients may ask for its parameters again.
		public void Reload()
		{
			broadcast(EdenFrame.FromString((uint)EEveCommand.CmdSystemReload, EProtocolDataFrameScope.Physical, string.Empty));
		}

		/// A command of the gateway to the clients' shell (the logic parameter of the project's shell).
		public void Shell(uint uid, string command, string jsonArgs)
		{
			int fid, mid;
			string frame;
			EdenLogicProtocol.BuildMessage(command, jsonArgs, out fid, out mid, out frame);
			broadcast(EdenFrame.FromString(uid, EProtocolDataFrameScope.Response, frame));
		}

		static void background(ThreadStart work)
		{
			Thread thread = new Thread(work);
			thread.IsBackground = true;
			thread.Start();
		}

		void broadcast(IFrame frame)
		{
			Session[] sessions;
			lock (m_lock)
			{
				sessions = m_sessions.ToArray();
			}
			foreach (Session session in sessions)
			{
				session.Send(frame);
			}
		}

		void accept()
		{
			while (true)
			{
				System.Net.Sockets.TcpClient socket;
				try
				{
					socket = m_listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				background(() => login(new Session(socket)));
			}
		}

		void discovery()
		{
			byte[] answer = Encoding.ASCII.GetBytes("EVE " + SERIAL);
			while (true)
			{
				IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
				try
				{
					if (Encoding.ASCII.GetString(m_discovery.Receive(ref from)) == "EVE?")
					{
						m_discovery.Send(answer, answer.Length, from);
					}
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				catch (SocketException)
				{
				}
			}
		}

		// the first frame: Application, Write, {"user","password","name"}
		void login(Session session)
		{
			string where = session.remoteAddress + ":" + session.remotePort;
			IFrame frame = session.Receive();
			Dictionary<string, object> login = null;
			try
			{
				if (frame != null && frame.parameterID == (uint)EEdenSystemParameters.Application && frame.typeValue == EValue.CharString)
				{
					login = fastJSON.JSON.Parse(frame.GetAsString()) as Dictionary<string, object>;
				}
			}
			catch (Exception)
			{
			}
			string user = login != null && login.ContainsKey("user") ? login["user"].ToString() : null;
			string password;
			if (user == null || !m_project.users.TryGetValue(user, out password) || !login.ContainsKey("password") || login["password"].ToString() != password)
			{
				answer(session, "AuthenticationFailed");
				session.Close(syvelin.Eden.TcpClient.EState.AuthenticationFailed);
				Console.Error.WriteLine("login refused: " + (user ?? "?") + " from " + where);
				return;
			}
			answer(session, "Opened");
			session.onFrame = on_frame;
			session.onClosed = (sender, eState, info) =>
			{
				lock (m_lock)
				{
					m_sessions.Remove((Session)sender);
				}
				Console.Error.WriteLine("closed: " + user + " from " + where);
			};
			lock (m_lock)
			{
				m_sessions.Add(session);
			}
			session.Open(user);
			Console.Error.WriteLine("login: " + user + " (" + (login.ContainsKey("name") ? login["name"] : string.Empty) + ") from " + where);
		}

		static void answer(Session session, string result)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["result"] = result;
			if (result == "Opened")
			{
				answer["serial"] = SERIAL;
				answer["version"] = VERSION;
				answer["license"] = string.Empty;
			}
			session.Send(EdenFrame.FromString((uint)EEdenSystemParameters.Application, EProtocolDataFrameScope.Response, fastJSON.JSON.ToJSON(answer)));
		}

		// a reader thread: a logged-in client's frame
		void on_frame(syvelin.Eden.TcpClient sender, IFrame frame)
		{
			try
			{
				Session session = (Session)sender;
				uint id = frame.parameterID;
				if (frame.scope == EProtocolDataFrameScope.Read)
				{
					read(session, frame);
				}
				else if (frame.typeValue == EValue.CharString && m_project.logicParameters.Contains(id))
				{
					logic(session, id, frame.GetAsString());
				}
				else if (frame.scope == EProtocolDataFrameScope.Write || frame.scope == EProtocolDataFrameScope.Physical)
				{
					byte[] data = new byte[frame.dataSize];
					Array.Copy(frame.bufferPtr, frame.dataPtrIndex, data, 0, data.Length);
					Value value = new Value(frame.typeValue, data);
					lock (m_lock)
					{
						m_values[id] = value;
					}
					Console.WriteLine(id + " " + value);
					broadcast(new EdenFrame(id, EProtocolDataFrameScope.Response, value.type, value.data));
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("bad frame " + frame + ": " + e.Message);
			}
		}

		void read(Session session, IFrame frame)
		{
			uint id = frame.parameterID;
			if (id == (uint)EEveCommand.CmdQueryParametersUID)
			{
				// the UIDs of the project's parameters, uint32 each
				List<byte> uids = new List<byte>();
				foreach (uint uid in m_project.names.Keys)
				{
					uids.AddRange(BitConverter.GetBytes(uid));
				}
				session.Send(new EdenFrame(id, EProtocolDataFrameScope.Response, EValue.BinaryData, uids.ToArray()));
				return;
			}
			if (id == (uint)EEveCommand.CmdQueryParameterConfiguration)
			{
				// the parameter (its UId the argument) as XML: <parameter id="UID"><name>NAME</name></parameter>
				uint uid = frame.GetAsUInt();
				string name;
				if (m_project.names.TryGetValue(uid, out name))
				{
					session.Send(EdenFrame.FromString(id, EProtocolDataFrameScope.Response, "<parameter id=\"" + uid + "\"><name>" + SecurityElement.Escape(name) + "</name></parameter>"));
				}
				return;
			}
			if (id == (uint)EEveCommand.CmdQueryDbMd5)
			{
				session.Send(EdenFrame.FromString(id, EProtocolDataFrameScope.Response, m_project.md5));
				return;
			}
			if (id == (uint)EEveCommand.CmdQueryDownloadConfiguration)
			{
				// blocks of [uint32 total size][uint32 offset][bytes]
				byte[] db = m_project.db;
				for (int offset = 0; offset < db.Length; offset += BLOCK_SIZE)
				{
					int count = Math.Min(BLOCK_SIZE, db.Length - offset);
					byte[] block = new byte[8 + count];
					BitConverter.GetBytes((uint)db.Length).CopyTo(block, 0);
					BitConverter.GetBytes((uint)offset).CopyTo(block, 4);
					Array.Copy(db, offset, block, 8, count);
					session.Send(new EdenFrame(id, EProtocolDataFrameScope.Response, EValue.BinaryData, block));
				}
				return;
			}
			Value value;
			lock (m_lock)
			{
				if (!m_values.TryGetValue(id, out value))
				{
					return;
				}
			}
			session.Send(new EdenFrame(id, EProtocolDataFrameScope.Response, value.type, value.data));
		}

		// A logic message {"src","fid","msg":{"mid","cmd","args"}} is acked to its sender; a command
		// that has an answer gets it with the same mid (what the client's parser takes for the reply):
		// to the sender for a *_get, to every client for a *_set, and to every client for a *_value_set
		// that changes the stored value (default "0"; none when it is the same). An ack from a client
		// (no "msg") ends there.
		void logic(Session session, uint id, string text)
		{
			Dictionary<string, object> root = null;
			try
			{
				root = fastJSON.JSON.Parse(text) as Dictionary<string, object>;
			}
			catch (Exception)
			{
			}
			if (root == null || !root.ContainsKey("msg") || !root.ContainsKey("fid"))
			{
				return;
			}
			Dictionary<string, object> message = (Dictionary<string, object>)root["msg"];
			string command = message["cmd"].ToString();
			Dictionary<string, object> args = (message.ContainsKey("args") ? message["args"] as Dictionary<string, object> : null) ?? new Dictionary<string, object>();
			session.Send(EdenFrame.FromString(id, EProtocolDataFrameScope.Response, EdenLogicProtocol.BuildMessageAck(int.Parse(root["fid"].ToString()))));
			Console.WriteLine(id + " " + command + " " + fastJSON.JSON.ToJSON(args));

			Dictionary<string, object> reply = null;
			bool toAll = false;
			lock (m_lock)
			{
				switch (command)
				{
					case "timer_get":
					{
						string pid = args.ContainsKey("pid") ? args["pid"].ToString() : string.Empty;
						if (!m_timers.TryGetValue(id + "/" + pid, out reply))
						{
							reply = new Dictionary<string, object>();
							reply["tid"] = id.ToString();
							reply["pid"] = pid;
							reply["enable"] = "0";
							reply["events"] = new List<object>();
						}
						command = "timer_set";
					}
					break;
					case "timer_set":
						m_timers[id + "/" + (args.ContainsKey("pid") ? args["pid"].ToString() : string.Empty)] = args;
						reply = args;
						toAll = true;
						break;
					case "remotescenario_value_get":
					{
						string value;
						reply = new Dictionary<string, object>();
						reply["value"] = m_scenarioValues.TryGetValue(id, out value) ? value : "0";
					}
					break;
					case "remotescenario_value_set":
					{
						string value = args.ContainsKey("value") ? args["value"].ToString() : "0";
						string previous;
						if ((m_scenarioValues.TryGetValue(id, out previous) ? previous : "0") != value)
						{
							m_scenarioValues[id] = value;
							reply = new Dictionary<string, object>();
							reply["value"] = value;
							toAll = true;
						}
					}
					break;
					case "remotescenario_set":
						reply = new Dictionary<string, object>();
						reply["error"] = "0";
						break;
				}
			}
			if (reply == null)
			{
				return;
			}
			int fid;
			string frame;
			EdenLogicProtocol.BuildMessageReturn(command, fastJSON.JSON.ToJSON(reply), int.Parse(message["mid"].ToString()), out fid, out frame);
			EdenFrame answer = EdenFrame.FromString(id, EProtocolDataFrameScope.Response, frame);
			if (toAll)
			{
				broadcast(answer);
			}
			else
			{
				session.Send(answer);
			}
		}
	}
}
