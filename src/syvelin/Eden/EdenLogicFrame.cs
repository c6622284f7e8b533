using System;

namespace syvelin.Eden
{
    #region Logic Frame
    /// <summary>
    /// A message of the logic protocol, queued by EdenLogicParser until its ack (or reply) or its expiry.
    /// </summary>
    public class EdenLogicFrame : IEdenLogicFrame
    {
        [Flags]
        public enum EStatus
        {
            None = 0,
            Echo = 1,
            Ack = 2,
            End = 4,
        }

        private string m_source = string.Empty;
        private string m_rawCommand = string.Empty;
        private string m_tag = string.Empty;
        private int m_fid = 0;
        private int m_mid = 0;
        private EStatus m_status = EStatus.None;
        private bool m_wantsReturn = false;
        private int m_msExpiringTime = 0;
        private DateTime m_startTime = DateTime.Now;

        public EdenLogicFrame(string strCmdName, string jsonArgs, bool bWantsReturn, string tag, int msExpiringTime)
        {
            EdenLogicProtocol.BuildMessage(strCmdName, jsonArgs, out m_fid, out m_mid, out m_rawCommand);
            m_source = EdenLogicProtocol.name;
            m_wantsReturn = bWantsReturn;
            m_tag = tag;
            m_msExpiringTime = msExpiringTime;
        }

        public EdenLogicFrame(int mid, string strCmdName, string jsonArgs, string tag, int msExpiringTime)
        {
            EdenLogicProtocol.BuildMessageReturn(strCmdName, jsonArgs, mid, out m_fid, out m_rawCommand);
            m_source = EdenLogicProtocol.name;
            m_mid = mid;
            m_tag = tag;
            m_msExpiringTime = msExpiringTime;
        }

        public string source { get { return m_source; } }
        public string rawCommand { get { return m_rawCommand; } }
        public string tag { get { return m_tag; } }
        public int fid { get { return m_fid; } }
        public int mid { get { return m_mid; } }
        public int statusFlags { get { return (int)m_status; } }
        public bool wantsReturn { get { return m_wantsReturn; } }
        public int msExpiringTime { get { return m_msExpiringTime; } }
        public bool isExpired { get { return m_msExpiringTime > 0 && (DateTime.Now - m_startTime).TotalMilliseconds > m_msExpiringTime; } }
        public bool isEnd { get { return HasStatus(EStatus.End); } }
        public DateTime startTime { get { return m_startTime; } }

        public bool HasStatus(EStatus eStatus)
        {
            return (m_status & eStatus) == eStatus;
        }

        public void AddStatus(EStatus eStatus)
        {
            m_status |= eStatus;
        }

        public override string ToString()
        {
            return m_rawCommand;
        }
    }
    #endregion
}
