using System;

namespace syvelin.Eden
{
    /// <summary>
    /// An event of the connection, queued by the network thread and handed to the callbacks on the
    /// main thread by DriverEve.UpdateQueueEvents (or dequeued directly, as EveSearch's are).
    /// </summary>
    public class EdenEvent : IEdenEvent
    {
        public enum EType
        {
            Started,
            Stopped,
            Connected,
            Completed,
            Error,
            Frame,
            DownloadConfiguration,
            DbReady,
            Refresh,
            Resumed,
            Reconnect,
            Found,
        }

        private EType m_eType;
        private DateTime m_dateTime = DateTime.Now;

        public EdenEvent(EType eType)
        {
            m_eType = eType;
        }

        public EType eType { get { return m_eType; } }
        public DateTime dateTime { get { return m_dateTime; } }
        public EdenEventCompleted eventCompleted { get; set; }
        public EdenEventError eventError { get; set; }
        public EdenEventFrame eventFrame { get; set; }
        public EdenEventDownloadConfiguration eventDownloadConfiguration { get; set; }
        public EdenEventReconnect eventReconnect { get; set; }
        public EdenEvenFound eventFound { get; set; }
    }

    /// <summary>The connection reached a state (Opened, AuthenticationFailed ...).</summary>
    public class EdenEventCompleted
    {
        public TcpClient.EState state;
        public object info;
    }

    /// <summary>The connection failed.</summary>
    public class EdenEventError
    {
        public TcpClient.EType type;
        public TcpClient.EState state;
        public object info;
    }

    /// <summary>A frame arrived.</summary>
    public class EdenEventFrame
    {
        public IFrame frame;
        public bool isLogic;
    }

    /// <summary>The scene database is being downloaded, or is ready.</summary>
    public class EdenEventDownloadConfiguration
    {
        public TcpClientEve.IDownloadConfiguration download;
        public string dbFile;
        public string user;
    }

    /// <summary>The connection was lost and is being opened again.</summary>
    public class EdenEventReconnect
    {
        public string address;
    }

    /// <summary>A gateway answered the search on the local network.</summary>
    public class EdenEvenFound
    {
        public string address;
    }
}
