using System;
using System.Collections.Generic;
using System.IO;

namespace syvelin.Eden
{
    /// <summary>
    /// The connection to an Eve gateway: it logs in, then downloads the scene database when the
    /// gateway's copy differs from the one kept for that gateway's serial.
    /// </summary>
    public class TcpClientEve : TcpClient
    {
        public enum EError
        {
            None,
            Failed,
            WriteFailed,
        }

        public interface IDownloadConfiguration
        {
            float percentage { get; }
            bool isEnd { get; }
            EError error { get; }
            string errorInfo { get; }
        }

        public class DownloadConfiguration : IDownloadConfiguration
        {
            public float percentage { get; set; }
            public bool isEnd { get; set; }
            public EError error { get; set; }
            public string errorInfo { get; set; }
        }

        public delegate void PtrOnDownload(TcpClientEve sender, IDownloadConfiguration iDownload);

        private string m_serial = string.Empty;
        private string m_version = string.Empty;
        private string m_licenseID = string.Empty;
        private string m_serverDbMd5 = string.Empty;
        private string m_dbFile = string.Empty;
        private FileStream m_download = null;

        public TcpClientEve()
        {
            m_type = EType.Eve;
        }

        public string serial { get { return m_serial; } }
        public string version { get { return m_version; } }
        public string licenseID { get { return m_licenseID; } }
        public string serverDbMd5 { get { return m_serverDbMd5; } }
        public string dbFile { get { return m_dbFile; } }

        public PtrOnDownload onDownload { get; set; }

        /// <summary>
        /// Connects and logs in; the state is Opened, AuthenticationFailed, MaxClientsReached or
        /// CanNotReachTheHost / ConnectionError. On Opened the reader thread runs.
        /// </summary>
        public EState Open(string host, ushort port, string user, string password, string clientName)
        {
            m_user = user;
            m_password = password;
            if (!Connect(host, port, 5000))
            {
                return m_state;
            }
            Dictionary<string, object> login = new Dictionary<string, object>();
            login["user"] = user;
            login["password"] = password;
            login["name"] = clientName;
            if (!Send(EdenFrame.FromString((uint)EEdenSystemParameters.Application, EProtocolDataFrameScope.Write, fastJSON.JSON.ToJSON(login))))
            {
                Close(EState.ConnectionError);
                return m_state;
            }
            IFrame reply = ReadFrame();
            Dictionary<string, object> answer = reply == null || reply.typeValue != EValue.CharString ? null : fastJSON.JSON.Parse(reply.GetAsString()) as Dictionary<string, object>;
            if (answer == null || !answer.ContainsKey("result"))
            {
                Close(EState.ConnectionError);
                return m_state;
            }
            EState eState;
            if (!Enum.TryParse(answer["result"].ToString(), out eState) || eState != EState.Opened)
            {
                Close(eState == EState.Opened ? EState.ConnectionError : eState);
                return m_state;
            }
            m_serial = answer.ContainsKey("serial") ? answer["serial"].ToString() : string.Empty;
            m_version = answer.ContainsKey("version") ? answer["version"].ToString() : string.Empty;
            m_licenseID = answer.ContainsKey("license") ? answer["license"].ToString() : string.Empty;
            m_state = EState.Opened;
            StartReader();
            return m_state;
        }

        /// <summary>
        /// Asks the gateway for the md5 of its scene database (the reply comes as a frame on CmdQueryDbMd5).
        /// </summary>
        public void QueryDbMd5()
        {
            Send(new EdenFrame((uint)EEveCommand.CmdQueryDbMd5, EProtocolDataFrameScope.Read, EValue.CharString, null));
        }

        /// <summary>
        /// The gateway's md5 arrived: true when the local copy in dbFile is that one (no download needed).
        /// </summary>
        public bool IsLocalDbCurrent(string serverMd5, string dbFile, string localMd5)
        {
            m_serverDbMd5 = serverMd5;
            m_dbFile = dbFile;
            return !string.IsNullOrEmpty(serverMd5) && serverMd5 == localMd5 && File.Exists(dbFile);
        }

        public void QueryDownloadConfiguration()
        {
            Send(EdenFrame.FromString((uint)EEveCommand.CmdQueryDownloadConfiguration, EProtocolDataFrameScope.Read, m_serverDbMd5));
        }

        /// <summary>
        /// A block of the database: total size, offset, bytes. Writes it and reports the progress;
        /// true when the last block was written.
        /// </summary>
        public bool AppendDownload(IFrame iFrame)
        {
            DownloadConfiguration progress = new DownloadConfiguration();
            try
            {
                byte[] buffer = iFrame.bufferPtr;
                int index = (int)iFrame.dataPtrIndex;
                uint total = BitConverter.ToUInt32(buffer, index);
                uint offset = BitConverter.ToUInt32(buffer, index + 4);
                int count = (int)iFrame.dataSize - 8;
                if (offset == 0)
                {
                    if (m_download != null) m_download.Close();
                    m_download = new FileStream(m_dbFile + ".part", FileMode.Create, FileAccess.Write);
                }
                m_download.Write(buffer, index + 8, count);
                progress.percentage = total == 0 ? 1f : (offset + (uint)count) / (float)total;
                progress.isEnd = offset + (uint)count >= total;
                if (progress.isEnd)
                {
                    m_download.Close();
                    m_download = null;
                    if (File.Exists(m_dbFile)) File.Delete(m_dbFile);
                    File.Move(m_dbFile + ".part", m_dbFile);
                }
            }
            catch (Exception e)
            {
                progress.isEnd = true;
                progress.error = EError.WriteFailed;
                progress.errorInfo = e.Message;
            }
            if (onDownload != null)
            {
                onDownload(this, progress);
            }
            return progress.isEnd && progress.error == EError.None;
        }
    }
}
