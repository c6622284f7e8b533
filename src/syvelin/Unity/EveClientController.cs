using static syvelin.Storage.Data;
using syvelin.Eden;
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Globalization;

namespace syvelin.Unity
{
	/// <summary>
	/// The Eve SDK client: a DriverEve session whose scene database becomes a SceneGraph, kept in step with the
	/// gateway's values and week timers; the values and timers the nodes change are sent back to the gateway.
	/// </summary>
	public class EveClientController : IEveClientController
	{
		/// <summary>
		/// A query of the resolve service (EveClient.co_server_data) for the addresses and license of a gateway.
		/// </summary>
		public class JalrovexServerData
		{
			public delegate void PtrOnJalrovexServerDataCallback(string strLicenseID, string strLocalIp, string strRemoteIp);

			public string serverSerial = string.Empty;
			public string url = string.Empty;
			public PtrOnJalrovexServerDataCallback onJalrovexServerDataCallback;
		}

		// the components whose MV controllers edit week timers: their timers are kept in step with the gateway's
		static readonly List<SceneGraph.EType> _timedTypes = new List<SceneGraph.EType>
		{
			SceneGraph.EType.Switch, SceneGraph.EType.Pulse, SceneGraph.EType.Lock, SceneGraph.EType.Shutter, SceneGraph.EType.Slider,
			SceneGraph.EType.Thermostat, SceneGraph.EType.Scenario, SceneGraph.EType.RGBLight, SceneGraph.EType.Seeker, SceneGraph.EType.RemoteScenario
		};

		MonoBehaviour _mono;
		DriverEve _driver;
		SceneGraph _graph = new SceneGraph();
		EdenLogicGeneralCallback _logicGeneral = new EdenLogicGeneralCallback();
		EdenLogicTimersCallback _logicTimers = new EdenLogicTimersCallback();

		bool _syncDb = false;
		string _localDb = string.Empty;
		string _serverSerial = string.Empty;
		string _serverVersion = string.Empty;
		string _serverTimeStamp = string.Empty;
		string _serverDbMd5 = string.Empty;
		string _clientDbMd5 = string.Empty;
		string _licenseID = string.Empty;
		string _localAddress = string.Empty;
		string _remoteAddress = string.Empty;
		EPriorityLevel _clientPriority = EPriorityLevel.Level_Info;

		#region Properties
		public ushort maxFramesPerUpdate { get { return (ushort)_driver.maxMessagePerFrame; } }
		public string connectionName { get { return _driver.connectionName; } }
		public string urlServer { get { return _driver.urlResolveIP; } }
		public string localDb { get { return _localDb; } }
		public string logicName { get { return EdenLogicProtocol.name; } }
		public int logicFramesCount { get { return _driver.logic.framesCount; } }
		public string hostAddress { get { return _driver.address; } }
		public string userName { get { return _driver.user; } }
		public string userPassword { get { return _driver.password; } }
		public string localAddress { get { return _localAddress; } }
		public string remoteAddress { get { return _remoteAddress; } }
		public string currentAddress { get { return _driver.connectionAddress; } }
		public string licenseID { get { return _licenseID; } }
		public string serverSerial { get { return _serverSerial; } }
		public string serverVersion { get { return _serverVersion; } }
		public string serverTimeStamp { get { return _serverTimeStamp; } }
		public string serverDbMd5 { get { return _serverDbMd5; } }
		public string clientDbMd5 { get { return _clientDbMd5; } }
		public string clientWorkingDirectory { get { return Globals.DirectoryUserData; } }
		public EPriorityLevel clientPriority { get { return _clientPriority; } }
		public bool isReady { get { return _driver.isReady; } }

		public bool isIpV6
		{
			get
			{
				System.Net.IPAddress ip;
				return System.Net.IPAddress.TryParse(currentAddress, out ip) && ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6;
			}
		}

		public IEveCommands commands { get { return _driver.eve; } }
		public IEdenLogicController logic { get { return _driver.logic; } }
		public SceneGraph.Scene scene { get { return _graph.scene; } }

		/// <summary>
		/// A lost connection asks the resolve service for the gateway's public address and reconnects there.
		/// </summary>
		public bool autoResolveIp { get; set; }

		/// <summary>
		/// The scene database is downloaded when the gateway's differs (a new driver is made for it).
		/// </summary>
		public bool syncDb
		{
			get { return _syncDb; }
			set
			{
				if (_syncDb != value)
				{
					_syncDb = value;
					_driver.Stop();
					_driver = create_driver();
				}
			}
		}

		public PtrEveClientInfo onInfoCallback { get; set; }
		public PtrEveClientInfo onErrorCallback { get; set; }
		public PtrEveClientReconnect onReconnectCallback { get; set; }
		public PtrEveClientSceneLoading onSceneLoadingCallback { get; set; }
		public PtrEveClientScene onSceneReadyCallback { get; set; }
		public PtrJalrovexCom onJalrovexComCallback { get; set; }
		#endregion

		#region Life cycle
		public EveClientController()
		{
			_driver = create_driver();

			_logicGeneral.onReadCallback = (parameterID, referenceID) => _driver.logic.SendMessage(parameterID, "remotescenario_value_get", "{}", true, "read");
			_logicGeneral.onAckCallback = on_logic_ack;
			_logicGeneral.onCommandCallback = on_logic_command;

			_logicTimers.onReadCallback = (parameterID, referenceID) => _driver.logic.SendMessage(parameterID, "timer_get", "{\"pid\":\"" + referenceID + "\"}", true, "read");
			_logicTimers.onAckCallback = on_logic_ack;
			_logicTimers.onCommandCallback = on_logic_command;
		}

		public void Init(MonoBehaviour oBehaviour)
		{
			_mono = oBehaviour;
		}

		public void Update()
		{
			_driver.UpdateQueueEvents();
		}

		public void Term()
		{
			_driver.Stop();
		}
		#endregion

		#region Methods
		public void Start(string strHost, ushort usPort, string strUserName, string strPassword, string strName)
		{
			_driver.connectionName = strName;
			_driver.Start(strHost, usPort, strUserName, strPassword);
		}

		public void Stop()
		{
			_driver.Stop();
		}

		public void Pause(bool bPause)
		{
			if (bPause)
			{
				_driver.Pause();
			}
			else
			{
				_driver.Resume();
			}
		}

		public void GetJalrovexServerData(string strServerSerial)
		{
			JalrovexServerData data = new JalrovexServerData();
			data.serverSerial = strServerSerial;
			data.url = urlServer;
			data.onJalrovexServerDataCallback = (strLicenseID, strLocalIp, strRemoteIp) =>
			{
				_licenseID = strLicenseID;
				_localAddress = strLocalIp;
				_remoteAddress = strRemoteIp;

				if (autoResolveIp && !_driver.isConnected && !string.IsNullOrEmpty(strRemoteIp) && strRemoteIp != _driver.address)
				{
					_driver.Start(strRemoteIp, _driver.port, _driver.user, _driver.password);
				}

				if (onJalrovexComCallback != null)
				{
					onJalrovexComCallback(this, new Setting.LoginResolve()
					{
						NAME = connectionName,
						DATA = "{\"serial\":\"" + strServerSerial + "\",\"ip\":\"" + strRemoteIp + ":" + _driver.port + "\"}"
					});
				}
			};

			_mono.StopCoroutine("co_server_data");
			_mono.StartCoroutine("co_server_data", data);
		}

		public void QueryAllParametersValue()
		{
			SceneGraph.Scene oScene = _graph.scene;
			List<string> aUid = new List<string>();
			foreach (string reference in oScene.components.Keys)
			{
				if (!oScene.logicComponents.ContainsKey(reference) && !oScene.weekTimers.ContainsKey(reference))
				{
					aUid.Add(reference);
				}
			}
			QueryParametesValue(aUid);

			_driver.logic.ReadGeneral();
			foreach (uint tid in oScene.timers.GetAllTimersWeekIDs())
			{
				_driver.logic.ReadTimers(tid);
			}
		}

		public void QueryParametesValue(List<string> aUid)
		{
			foreach (string reference in aUid)
			{
				uint uid;
				if (uint.TryParse(reference, out uid))
				{
					_driver.eve.QueryParameterValue(uid);
				}
			}
		}

		public void DispatchNodeValue(SceneGraph.Base oNode)
		{
			IEveCommands eve = _driver.eve;
			uint uid = uint.Parse(oNode.reference);

			switch (oNode)
			{
				case SceneGraph.Switch oSwitch: eve.SendParameterValueAsByte(uid, oSwitch.value); break;
				case SceneGraph.Pulse oPulse: eve.SendParameterValueAsByte(uid, oPulse.value); break;
				case SceneGraph.Lock oLock: eve.SendParameterValueAsByte(uid, oLock.value); break;
				case SceneGraph.Combo oCombo: eve.SendParameterValueAsByte(uid, oCombo.value); break;
				case SceneGraph.InfoColor oInfoColor: eve.SendParameterValueAsByte(uid, oInfoColor.value); break;
				case SceneGraph.InfoText oInfoText: eve.SendParameterValueAsByte(uid, oInfoText.value); break;
				case SceneGraph.Scenario oScenario: eve.SendParameterValueAsByte(uid, oScenario.value); break;
				case SceneGraph.Shutter oShutter: eve.SendParameterValueAsByte(uid, (byte)oShutter.value); break;
				case SceneGraph.Slider oSlider: eve.SendParameterValueAsFloat(uid, oSlider.value); break;
				case SceneGraph.Tuner oTuner: eve.SendParameterValueAsFloat(uid, oTuner.value); break;
				case SceneGraph.Thermostat oThermostat: eve.SendParameterValueAsFloat(uid, oThermostat.value); break;
				case SceneGraph.BarGraph oBarGraph: eve.SendParameterValueAsFloat(uid, oBarGraph.value); break;
				case SceneGraph.RGBLight oRGBLight: eve.SendParameterValueAsUint(uid, oRGBLight.value); break;
				case SceneGraph.ColorPreset oColorPreset: eve.SendParameterValueAsUint(uid, oColorPreset.value); break;
				case SceneGraph.Info oInfo: eve.SendParameterValueAsString(uid, oInfo.value); break;
				case SceneGraph.Chart oChart: eve.SendParameterValueAsString(uid, oChart.value); break;
				case SceneGraph.WeekTimerCalendar oCalendar: eve.SendParameterValueAsString(uid, oCalendar.value); break;
				case SceneGraph.LogicDataTunnel oTunnel: eve.SendParameterValueAsString(uid, oTunnel.value); break;
				case SceneGraph.Dynamic oDynamic: eve.SendParameterValueAsString(uid, oDynamic.value); break;
				case SceneGraph.Seat oSeat: eve.SendParameterValueAsString(uid, oSeat.value); break;
				case SceneGraph.DatePicker oDatePicker: eve.SendParameterValueAsString(uid, oDatePicker.value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)); break;

				case SceneGraph.TimedThermostat oTimedThermostat:
				{
					// [mode][7 * 24 float temperatures], as the node reads it
					float[] temperatures = oTimedThermostat.temperatures;
					byte[] data = new byte[1 + temperatures.Length * 4];
					data[0] = oTimedThermostat.mode;
					Buffer.BlockCopy(temperatures, 0, data, 1, temperatures.Length * 4);
					eve.SendParameterValueAsArray(uid, data);
				}
				break;

				case SceneGraph.Seeker oSeeker:
				{
					// play (1) or stop (0) on the prev or next scenario
					if (oSeeker.value != SceneGraph.ESeekerValue.Idle)
					{
						bool bPrev = oSeeker.value == SceneGraph.ESeekerValue.PrevPlay || oSeeker.value == SceneGraph.ESeekerValue.PrevStop;
						bool bPlay = oSeeker.value == SceneGraph.ESeekerValue.PrevPlay || oSeeker.value == SceneGraph.ESeekerValue.NextPlay;
						eve.SendParameterValueAsByte(uint.Parse((bPrev ? oSeeker.prev : oSeeker.next).reference), (byte)(bPlay ? 1 : 0));
					}
				}
				break;

				case SceneGraph.RemoteScenario oRemoteScenario:
				{
					SceneGraph.LogicCommand oCommand = oRemoteScenario.logicCommand;
					_driver.logic.SendMessage(uid, oCommand.command, oCommand.args, oCommand.wantsReturn, oCommand.wantsReturn ? "return" : "set");
				}
				break;
			}
		}

		public void DispatchTimer(SceneWeekTimer oTimer)
		{
			_driver.logic.AddReference(oTimer.tid, oTimer.pid, _logicTimers);
			_driver.logic.SendMessage(oTimer.tid, "timer_set", oTimer.ToString(), false, "set");
		}
		#endregion

		#region Driver
		DriverEve create_driver()
		{
			DriverEve driver = new DriverEve(true, _syncDb);

			driver.onConnectedCallback = (sender, eState, info) =>
			{
				if (eState == TcpClient.EState.Opened)
				{
					_serverSerial = sender.serial;
					_serverVersion = sender.version;
				}
				if (onInfoCallback != null)
				{
					onInfoCallback(this, eState, info.ToString());
				}
			};

			driver.onErrorCallback = (sender, eType, eState, info) =>
			{
				if (onErrorCallback != null)
				{
					onErrorCallback(this, eState, info.ToString());
				}
			};

			driver.onReconnectCallback = sender =>
			{
				if (autoResolveIp && !string.IsNullOrEmpty(_serverSerial))
				{
					GetJalrovexServerData(_serverSerial);
				}
				if (onReconnectCallback != null)
				{
					onReconnectCallback(this);
				}
			};

			driver.onDonwloadingDbCallback = (sender, iDownload) =>
			{
				if (onSceneLoadingCallback != null)
				{
					onSceneLoadingCallback(this, iDownload);
				}
			};

			driver.onDbReadyCallback = on_db_ready;
			driver.onRefreshCallback = on_refresh;
			driver.onResumeCallback = on_refresh;
			driver.onFrameCallback = on_frame;
			return driver;
		}

		// the scene database is there: the scene is built and its logic references registered
		void on_db_ready(DriverEve sender, string strDbFile, string strUser)
		{
			_localDb = strDbFile;
			Setting.LocalDbMb5 oMd5 = Setting.LoadLocalDbMd5(_serverSerial);
			_serverDbMd5 = oMd5 == null ? string.Empty : oMd5.MD5;
			_clientDbMd5 = syvelin.Utility.GetMD5File(strDbFile);

			_graph.Parse(strDbFile, strUser);

			SceneGraph.Scene oScene = _graph.scene;
			uint[] tids = oScene.timers.GetAllTimersWeekIDs();
			sender.logic.ClearAllParameters();
			sender.logic.ClearAllMessages();
			foreach (KeyValuePair<string, List<SceneGraph.Base>> entry in oScene.components)
			{
				uint uid;
				if (!uint.TryParse(entry.Key, out uid))
				{
					continue;
				}
				if (oScene.logicComponents.ContainsKey(entry.Key))
				{
					sender.logic.AddReference(uid, uid, _logicGeneral);
				}
				if (entry.Value.Exists(node => _timedTypes.Contains(node.eType)))
				{
					foreach (uint tid in tids)
					{
						sender.logic.AddReference(tid, uid, _logicTimers);
					}
				}
			}

			sender.eve.QueryServerTimeStamp();
			sender.eve.QueryClientLevel();

			if (onSceneReadyCallback != null)
			{
				onSceneReadyCallback(this);
			}
		}

		// the session is back (reconnected or resumed): the values are read again
		void on_refresh(DriverEve sender)
		{
			if (_graph.scene != null)
			{
				QueryAllParametersValue();
			}
		}

		void on_frame(DriverEve sender, IFrame iFrame)
		{
			switch ((EEveCommand)iFrame.parameterID)
			{
				case EEveCommand.CmdQueryServerTimeStamp:
					_serverTimeStamp = iFrame.GetAsObject().ToString();
					break;
				case EEveCommand.CmdQueryClientLevel:
					_clientPriority = (EPriorityLevel)iFrame.GetAsUChar();
					break;
			}

			List<SceneGraph.Base> nodes;
			if (_graph.scene != null && _graph.scene.components.TryGetValue(iFrame.parameterID.ToString(), out nodes))
			{
				foreach (SceneGraph.Base node in nodes)
				{
					node.SetValue(iFrame);
				}
			}
		}

		// a logic reply or command (timer_get / timer_set on a week timer, a logic component's value) for a component;
		// every component registered on a week timer hears it, the timer's "pid" tells whose it is
		void on_logic_command(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
		{
			object pid;
			if (jsonArgs != null && jsonArgs.TryGetValue("pid", out pid) && pid.ToString() != referenceID.ToString())
			{
				return;
			}

			foreach (SceneGraph.Base node in _graph.scene.components[referenceID.ToString()])
			{
				node.SetValue(null, source, senderCommand, parameterID, source.mid, strCommandType, jsonArgs);
			}
		}

		// the ack of a message sent without return is its only answer: the component takes what was sent,
		// unless it waits for no answer (a remote scenario entering Recording sends 0 and stays Recording)
		void on_logic_ack(IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
		{
			if (source.tag == "set" && (strCommandType.StartsWith("timer_") || _graph.scene.components[referenceID.ToString()].Exists(node => node.isWaitingResponse)))
			{
				on_logic_command(source, source.source, parameterID, referenceID, strCommandType, jsonArgs);
			}
		}
		#endregion
	}
}
