// The Eve gateway protocol, as DriverEve and the stand-in gateway speak it.
//
// Transport: one TCP connection (port 18000). Everything is a frame (EdenFrame), little-endian:
//   [0]      0xEE
//   [1]      scope       EProtocolDataFrameScope: 0 Read, 1 Write, 2 Response, 3 Physical
//   [2]      value type  EValue: 0 UChar, 1 UInt, 2 Float, 3 CharString, 4 BinaryData
//   [3..6]   parameterID uint32 (a component UId, an EEdenSystemParameters or an EEveCommand id)
//   [7..10]  data size N uint32
//   [11..]   N data bytes: UChar 1 byte, UInt 4, Float 4 (IEEE), CharString UTF-8, BinaryData raw
//   [11+N]   checksum: XOR of all the bytes before it
//
// Login: the client sends Application (1000000), Write, CharString {"user","password","name"};
//   the gateway answers Application, Response, CharString {"result":"Opened"|"AuthenticationFailed"|
//   "MaxClientsReached","serial","version","license"} and closes the connection unless Opened.
// Scene database: the client sends CmdQueryDbMd5 (Read); the gateway answers on it (Response,
//   CharString md5). If the copy kept for that serial differs, the client sends
//   CmdQueryDownloadConfiguration (Read, CharString md5) and the gateway sends the file in Response
//   BinaryData frames on that command: [uint32 total size][uint32 offset][bytes].
// Values: the client writes a value with scope Write (or Physical) and the gateway sends it back to
//   every client with scope Response; a Read frame on a parameter asks for its value (Response).
// Logic: JSON messages of EdenLogicParser as CharString frames (Write from the client, Response
//   from the gateway) on the logic parameter.
// Other commands (EEveCommand) are frames on their id; their argument is the frame's value.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;

namespace syvelin.Eden
{
    /// <summary>
    /// The client side of an Eve gateway: connection, login, scene database, values and logic
    /// messages. The network thread queues events; UpdateQueueEvents hands them to the callbacks
    /// on the main thread, maxMessagePerFrame at a time.
    /// </summary>
    public class DriverEve
    {
        public delegate void PrtOnStartCallback(DriverEve sender);
        public delegate void PrtOnStopCallback(DriverEve sender);
        public delegate void PrtOnConnectedCallback(DriverEve sender, TcpClient.EState eState, object info);
        public delegate void PrtOnDonwloadingDbCallback(DriverEve sender, TcpClientEve.IDownloadConfiguration iDonwload);
        public delegate void PrtOnDbReadyCallback(DriverEve sender, string strDbFile, string strUser);
        public delegate void PrtOnRefreshCallback(DriverEve sender);
        public delegate void PrtOnResumeCallback(DriverEve sender);
        public delegate void PrtOnErrorCallback(DriverEve sender, TcpClient.EType eType, TcpClient.EState eState, object info);
        public delegate void PrtOnFrameCallback(DriverEve sender, IFrame iFrame);
        public delegate void PtrOnReconnectCallback(DriverEve sender);

        private bool m_bAutoReconnect;
        private bool m_bSyncDb;
        private TcpClientEve m_client = null;
        private EveCommands m_eve;
        private EdenLogicController m_logic;
        private ConcurrentQueue<EdenEvent> m_events = new ConcurrentQueue<EdenEvent>();
        private Thread m_worker = null;
        private int m_session = 0;
        private volatile bool m_bRunning = false;
        private volatile bool m_bPaused = false;
        private volatile bool m_bResuming = false;
        private volatile bool m_bConnected = false;
        private volatile bool m_bReady = false;
        private volatile bool m_bSessionReady = false;

        private string m_host = string.Empty;
        private ushort m_port = 0;
        private string m_user = string.Empty;
        private string m_password = string.Empty;
        private string m_connectionName = string.Empty;
        private string m_connectionAddress = string.Empty;

        /// <summary>
        /// bAutoReconnect: a connection lost is opened again; bSyncDb: the scene database is kept
        /// in step with the gateway's after the login.
        /// </summary>
        public DriverEve(bool bAutoReconnect, bool bSyncDb)
        {
            m_bAutoReconnect = bAutoReconnect;
            m_bSyncDb = bSyncDb;
            m_eve = new EveCommands(this);
            m_logic = new EdenLogicController((parameterID, strFrame) => Send(EdenFrame.FromString(parameterID, EProtocolDataFrameScope.Write, strFrame)));
        }

        #region Properties
        public IEveCommands eve { get { return m_eve; } }
        public IEdenLogicController logic { get { return m_logic; } }
        public int maxMessagePerFrame { get; set; } = 10;
        public bool isConnected { get { return m_bConnected; } }
        public bool isReady { get { return m_bReady; } }
        public string serial { get { return m_client == null ? string.Empty : m_client.serial; } }
        public string version { get { return m_client == null ? string.Empty : m_client.version; } }
        public string address { get { return m_host; } }
        public ushort port { get { return m_port; } }
        public string user { get { return m_user; } }
        public string password { get { return m_password; } }
        public string connectionName { get { return m_connectionName; } set { m_connectionName = value; } }
        public string connectionAddress { get { return m_connectionAddress; } }
        /// <summary>The service that gives the public address of a gateway from its serial.</summary>
        public string urlResolveIP { get { return "http://" + m_host + ":18080/resolveip"; } }

        public PrtOnStartCallback onStartCallback { get; set; }
        public PrtOnStopCallback onStopCallback { get; set; }
        public PrtOnConnectedCallback onConnectedCallback { get; set; }
        public PrtOnDonwloadingDbCallback onDonwloadingDbCallback { get; set; }
        public PrtOnDbReadyCallback onDbReadyCallback { get; set; }
        public PrtOnRefreshCallback onRefreshCallback { get; set; }
        public PrtOnResumeCallback onResumeCallback { get; set; }
        public PrtOnErrorCallback onErrorCallback { get; set; }
        public PrtOnFrameCallback onFrameCallback { get; set; }
        public PtrOnReconnectCallback onReconnectCallback { get; set; }
        #endregion

        #region Methods
        public void Start(string host, ushort port, string user, string password)
        {
            Stop();
            m_host = host;
            m_port = port;
            m_user = user;
            m_password = password;
            EdenLogicProtocol.name = user;
            m_bRunning = true;
            m_bPaused = false;
            m_bSessionReady = false;
            m_events.Enqueue(new EdenEvent(EdenEvent.EType.Started));
            start_worker(false);
        }

        public void Stop()
        {
            bool wasRunning = m_bRunning;
            m_bRunning = false;
            m_bPaused = false;
            close();
            if (wasRunning)
            {
                m_events.Enqueue(new EdenEvent(EdenEvent.EType.Stopped));
            }
        }

        public void Pause()
        {
            if (m_bRunning && !m_bPaused)
            {
                m_bPaused = true;
                close();
            }
        }

        public void Resume()
        {
            if (m_bRunning && m_bPaused)
            {
                m_bPaused = false;
                m_bResuming = true;
                start_worker(false);
            }
        }

        /// <summary>
        /// Hands the queued events to the callbacks (call it every frame).
        /// </summary>
        public void UpdateQueueEvents()
        {
            EdenEvent e;
            for (int n = 0; n < maxMessagePerFrame && m_events.TryDequeue(out e); n++)
            {
                dispatch(e);
            }
        }

        internal bool Send(IFrame iFrame)
        {
            TcpClientEve client = m_client;
            return client != null && client.state == TcpClient.EState.Opened && client.Send(iFrame);
        }
        #endregion

        #region Internals
        void close()
        {
            m_bConnected = false;
            m_bReady = false;
            TcpClientEve client = m_client;
            m_client = null;
            if (client != null)
            {
                client.onClosed = null;
                client.Close();
            }
        }

        void start_worker(bool bReconnect)
        {
            int session = Interlocked.Increment(ref m_session);
            m_worker = new Thread(() => connect(bReconnect, session));
            m_worker.IsBackground = true;
            m_worker.Start();
        }

        // network thread: connect and log in, retrying while auto-reconnecting; a later worker ends this one
        void connect(bool bReconnect, int session)
        {
            while (m_bRunning && !m_bPaused && session == Volatile.Read(ref m_session))
            {
                TcpClientEve client = new TcpClientEve();
                client.onFrame = on_frame;
                client.onDownload = (sender, iDownload) =>
                {
                    EdenEvent e = new EdenEvent(EdenEvent.EType.DownloadConfiguration);
                    e.eventDownloadConfiguration = new EdenEventDownloadConfiguration { download = iDownload };
                    m_events.Enqueue(e);
                };
                client.onClosed = on_closed;
                m_client = client;
                TcpClient.EState eState = client.Open(m_host, m_port, m_user, m_password, m_connectionName);
                if (!m_bRunning || m_bPaused || m_client != client || session != Volatile.Read(ref m_session))
                {
                    client.onClosed = null;
                    client.Close();
                    return;
                }
                if (eState == TcpClient.EState.Opened)
                {
                    m_connectionAddress = client.remoteAddress;
                    m_bConnected = true;
                    EdenEvent opened = new EdenEvent(EdenEvent.EType.Connected);
                    opened.eventCompleted = new EdenEventCompleted { state = eState, info = eState.ToString() };
                    m_events.Enqueue(opened);
                    if (m_bSyncDb)
                    {
                        client.QueryDbMd5();
                    }
                    else
                    {
                        ready();
                    }
                    return;
                }
                m_client = null;
                if (!bReconnect)
                {
                    EdenEvent failed = new EdenEvent(EdenEvent.EType.Connected);
                    failed.eventCompleted = new EdenEventCompleted { state = eState, info = eState.ToString() + " " + m_host + ":" + m_port };
                    m_events.Enqueue(failed);
                    EdenEvent error = new EdenEvent(EdenEvent.EType.Error);
                    error.eventError = new EdenEventError { type = client.type, state = eState, info = failed.eventCompleted.info };
                    m_events.Enqueue(error);
                }
                if (!m_bAutoReconnect || eState == TcpClient.EState.AuthenticationFailed)
                {
                    return;
                }
                bReconnect = true;
                Thread.Sleep(2000);
            }
        }

        // network thread
        void on_frame(TcpClient sender, IFrame iFrame)
        {
            TcpClientEve client = (TcpClientEve)sender;
            if (iFrame.scope == EProtocolDataFrameScope.Response && iFrame.parameterID == (uint)EEveCommand.CmdQueryDbMd5)
            {
                string md5 = iFrame.GetAsString();
                string dbFile = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + db_name(client.serial, m_user);
                var local = syvelin.Storage.Data.Setting.LoadLocalDbMd5(client.serial);
                if (client.IsLocalDbCurrent(md5, dbFile, local == null ? null : local.MD5))
                {
                    ready();
                }
                else
                {
                    client.QueryDownloadConfiguration();
                }
                return;
            }
            if (iFrame.scope == EProtocolDataFrameScope.Response && iFrame.parameterID == (uint)EEveCommand.CmdQueryDownloadConfiguration && iFrame.typeValue == EValue.BinaryData)
            {
                if (client.AppendDownload(iFrame))
                {
                    syvelin.Storage.Data.Setting.SaveLocalDbMd5(new syvelin.Storage.Data.Setting.LocalDbMb5 { SERVER = client.serial, MD5 = client.serverDbMd5 });
                    ready();
                }
                return;
            }
            if (iFrame.typeValue == EValue.CharString && m_logic.IsParameter(iFrame.parameterID))
            {
                EdenEvent logic = new EdenEvent(EdenEvent.EType.Frame);
                logic.eventFrame = new EdenEventFrame { frame = iFrame, isLogic = true };
                m_events.Enqueue(logic);
                return;
            }
            EdenEvent e = new EdenEvent(EdenEvent.EType.Frame);
            e.eventFrame = new EdenEventFrame { frame = iFrame };
            m_events.Enqueue(e);
        }

        // network thread: the connection was lost
        void on_closed(TcpClient sender, TcpClient.EState eState, string info)
        {
            if (m_client != sender)
            {
                return;
            }
            m_client = null;
            m_bConnected = false;
            m_bReady = false;
            EdenEvent e = new EdenEvent(EdenEvent.EType.Error);
            e.eventError = new EdenEventError { type = sender.type, state = eState, info = info };
            m_events.Enqueue(e);
            if (m_bRunning && !m_bPaused && m_bAutoReconnect)
            {
                EdenEvent r = new EdenEvent(EdenEvent.EType.Reconnect);
                r.eventReconnect = new EdenEventReconnect { address = m_host };
                m_events.Enqueue(r);
                start_worker(true);
            }
        }

        // the session can be used: a first time the database is ready (also when a pause came
        // before), after a pause it resumed, after a lost connection the values are to be refreshed
        void ready()
        {
            m_bReady = true;
            EdenEvent e;
            if (!m_bSessionReady)
            {
                m_bSessionReady = true;
                e = new EdenEvent(EdenEvent.EType.DbReady);
                e.eventDownloadConfiguration = new EdenEventDownloadConfiguration { dbFile = m_client == null ? string.Empty : m_client.dbFile, user = m_user };
            }
            else if (m_bResuming)
            {
                e = new EdenEvent(EdenEvent.EType.Resumed);
            }
            else
            {
                e = new EdenEvent(EdenEvent.EType.Refresh);
            }
            m_bResuming = false;
            m_events.Enqueue(e);
        }

        static string db_name(string serial, string user)
        {
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Globals.encoding.GetBytes(serial + "/" + user));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant() + ".eden";
            }
        }

        // main thread
        void dispatch(EdenEvent e)
        {
            try
            {
                switch (e.eType)
                {
                    case EdenEvent.EType.Started:
                        if (onStartCallback != null) onStartCallback(this);
                        break;
                    case EdenEvent.EType.Stopped:
                        if (onStopCallback != null) onStopCallback(this);
                        break;
                    case EdenEvent.EType.Connected:
                        if (onConnectedCallback != null) onConnectedCallback(this, e.eventCompleted.state, e.eventCompleted.info);
                        break;
                    case EdenEvent.EType.DownloadConfiguration:
                        if (onDonwloadingDbCallback != null) onDonwloadingDbCallback(this, e.eventDownloadConfiguration.download);
                        break;
                    case EdenEvent.EType.DbReady:
                        if (onDbReadyCallback != null) onDbReadyCallback(this, e.eventDownloadConfiguration.dbFile, e.eventDownloadConfiguration.user);
                        break;
                    case EdenEvent.EType.Refresh:
                        if (onRefreshCallback != null) onRefreshCallback(this);
                        break;
                    case EdenEvent.EType.Resumed:
                        if (onResumeCallback != null) onResumeCallback(this);
                        break;
                    case EdenEvent.EType.Error:
                        if (onErrorCallback != null) onErrorCallback(this, e.eventError.type, e.eventError.state, e.eventError.info);
                        break;
                    case EdenEvent.EType.Reconnect:
                        if (onReconnectCallback != null) onReconnectCallback(this);
                        break;
                    case EdenEvent.EType.Frame:
                        if (e.eventFrame.isLogic)
                        {
                            m_logic.Parse(e.eventFrame.frame);
                        }
                        else if (onFrameCallback != null)
                        {
                            onFrameCallback(this, e.eventFrame.frame);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                syvelin.Console.WriteLine(ex);
            }
        }
        #endregion
    }
}
