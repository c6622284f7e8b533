using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
    #region Logic Parser
    public class EdenLogicParser : IEdenLogicParser
    {
        // delegates
        public delegate void PtrOnSendMessageCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, string strFrame);
        public delegate void PtrOnSendAckMessageCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, string strFrame);
        public delegate void PtrOnAckMessageCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, int fid);
        public delegate void PtrOnCommandCallback(IEdenLogicParser sender, IEdenLogicFrame source, string cmdSender, uint parameterID, int mid, string strCommandType, System.Collections.Generic.Dictionary<string, object> jsonArgs);
        public delegate void PtrOnZombieCallback(IEdenLogicParser sender, IEdenLogicFrame source);

        // callbacks
        private PtrOnSendMessageCallback m_onSendMessageCallback = null;
        private PtrOnSendAckMessageCallback m_onSendAckMessageCallback = null;
        private PtrOnAckMessageCallback m_onAckMessageCallback = null;
        private PtrOnCommandCallback m_onCommandReturnCallback = null;
        private PtrOnCommandCallback m_onCommandCallback = null;
        private PtrOnZombieCallback m_onZombieCallback = null;

        // core
        private string m_strVersion = "1.2.5";
        private int m_msExpiringFrameTime = 25000;
        private List<EdenLogicFrame> m_queue = new List<EdenLogicFrame>();

        public EdenLogicParser()
        {
        }

        public EdenLogicParser.PtrOnSendMessageCallback onSendMessageCallback
        {
            get { return m_onSendMessageCallback; }
            set { m_onSendMessageCallback = value; }
        }
        public EdenLogicParser.PtrOnSendAckMessageCallback onSendAckMessageCallback
        {
            get { return m_onSendAckMessageCallback; }
            set { m_onSendAckMessageCallback = value; }
        }
        public EdenLogicParser.PtrOnAckMessageCallback onAckMessageCallback
        {
            get { return m_onAckMessageCallback; }
            set { m_onAckMessageCallback = value; }
        }
        public EdenLogicParser.PtrOnCommandCallback onCommandReturnCallback
        {
            get { return m_onCommandReturnCallback; }
            set { m_onCommandReturnCallback = value; }
        }
        public EdenLogicParser.PtrOnCommandCallback onCommandCallback
        {
            get { return m_onCommandCallback; }
            set { m_onCommandCallback = value; }
        }
        public EdenLogicParser.PtrOnZombieCallback onZombieCallback
        {
            get { return m_onZombieCallback; }
            set { m_onZombieCallback = value; }
        }
        public string version
        {
            get { return m_strVersion; }
        }
        public int framesCount
        {
            get { return m_queue.Count; }
        }
        public int msExpiringFrameTime
        {
            get { return m_msExpiringFrameTime; }
            set { m_msExpiringFrameTime = value; }
        }

        public void ClearAllMessages()
        {
            m_queue.Clear();
        }

        public IEdenLogicFrame BuildMessage(uint id, string strCmdName, string jsonArgs, bool bWantsReturn = false, string tag = "", int msExpiringTime = 0)
        {
            EdenLogicFrame iFrame = null;

            try
            {
                iFrame = new EdenLogicFrame(strCmdName, jsonArgs, bWantsReturn, tag, msExpiringTime == 0 ? m_msExpiringFrameTime : msExpiringTime);

                // send
                if (m_onSendMessageCallback != null)
                    m_onSendMessageCallback(this, iFrame, id, iFrame.rawCommand);

                // enqueue
                m_queue.Add(iFrame);
            }
            catch (Exception e) { Console.WriteLine(e); }

            return iFrame;
        }

        public IEdenLogicFrame BuildMessageReturn(uint id, int mid, string strCmdName, string jsonArgs, string tag = "", int msExpiringTime = 0)
        {
            EdenLogicFrame iFrame = null;

            try
            {
                iFrame = new EdenLogicFrame(mid, strCmdName, jsonArgs, tag, msExpiringTime == 0 ? m_msExpiringFrameTime : msExpiringTime);

                // send
                if (m_onSendMessageCallback != null)
                    m_onSendMessageCallback(this, iFrame, id, iFrame.rawCommand);

                // enqueue
                m_queue.Add(iFrame);
            }
            catch (Exception e) { Console.WriteLine(e); }

            return iFrame;
        }

        public void Parse(uint parameterID, string strFrame)
        {
            List<EdenLogicFrame> listZombies = new List<EdenLogicFrame>();

            try
            {
                if (string.IsNullOrEmpty(strFrame))
                    throw new syvelinException(EError.NoError, string.Empty);

                for (int idx = 0;idx < m_queue.Count; idx++)
                {
                    EdenLogicFrame iFrame = m_queue[idx];
                    if (iFrame.isExpired == false)
                    {
                        if (iFrame.HasStatus(EdenLogicFrame.EStatus.Echo))
                        {
                            if (iFrame.rawCommand == strFrame)
                                throw new syvelinException(EError.NoError, string.Empty);
                        }
                        else if (iFrame.rawCommand == strFrame)
                        {
                            iFrame.AddStatus(EdenLogicFrame.EStatus.Echo);
                            throw new syvelinException(EError.NoError, string.Empty);
                        }
                    }
                    else
                        listZombies.Add(iFrame);
                }
                foreach (EdenLogicFrame frame in listZombies)
                {
                    m_queue.Remove(frame);
                    if (m_onZombieCallback != null)
                        m_onZombieCallback(this, frame);
                }
                listZombies.Clear();

                Dictionary<string, object> jsonRoot = null, jsonMessage = null;
                int srcFid = 0, srcMid = 0;
                string str_srcName = string.Empty, srcCmd = string.Empty;
                try
                {
                    try
                    {
                        jsonRoot = fastJSON.JSON.Parse(strFrame) as Dictionary<string, object>;
                    }
                    catch { }
                    if (jsonRoot == null)
                        throw new syvelinException(EError.Failed, "Invalid json root " + strFrame);

                    if (jsonRoot.ContainsKey("src"))
                        str_srcName = jsonRoot["src"].ToString();
                    
                    if (!jsonRoot.ContainsKey("fid"))
                        throw new syvelinException(EError.Failed, "fid variable not found");
                    if (!int.TryParse(jsonRoot["fid"].ToString(), out srcFid))
                        throw new syvelinException(EError.Failed, "fid variable not valid");

                    if (jsonRoot.ContainsKey("msg"))
                        jsonMessage = jsonRoot["msg"] as Dictionary<string, object>;
                }
                catch (Exception e)
                { throw new syvelinException(EError.Failed, e.ToString()); }

                try
                {
                    if (jsonMessage == null)
                    {
                        listZombies.Clear();

                        for (int idx = 0;idx < m_queue.Count; idx++)
                        {
                            EdenLogicFrame iFrame = m_queue[idx];
                            if (iFrame.isExpired == false)
                            {
                                // check ack
                                if (iFrame.HasStatus(EdenLogicFrame.EStatus.Ack))
                                {
                                    if (srcFid == iFrame.fid)
                                        throw new syvelinException(EError.NoError, string.Empty);
                                }
                                else if (srcFid == iFrame.fid)
                                {
                                    // update information
                                    if (iFrame.wantsReturn == false)
                                    {
                                        iFrame.AddStatus(EdenLogicFrame.EStatus.End);
                                        m_queue.Remove(iFrame);
                                    }
                                    
                                    if (m_onAckMessageCallback != null)
                                        m_onAckMessageCallback(this, iFrame, parameterID, srcFid);
                                    
                                    throw new syvelinException(EError.NoError, string.Empty);
                                }
                            }
                            else
                                listZombies.Add(iFrame);
                        }

                        foreach (EdenLogicFrame frame in listZombies)
                        {
                            m_queue.Remove(frame);
                            if (m_onZombieCallback != null)
                                m_onZombieCallback(this, frame);
                        }
                        listZombies.Clear();
                    }
                    else if (jsonMessage.ContainsKey("mid"))
                    {
                        if (!int.TryParse(jsonMessage["mid"].ToString(), out srcMid))
                            throw new syvelinException(EError.Failed, "mid variable not valid");
                        if (!jsonMessage.ContainsKey("cmd"))
                            throw new syvelinException(EError.Failed, "cmd variable not found");

                        srcCmd = jsonMessage["cmd"].ToString();

                        Dictionary<string, object> jsonArgs = null;
                        if (jsonMessage.ContainsKey("args"))
                            jsonArgs = jsonMessage["args"] as Dictionary<string, object>;

                        listZombies.Clear();

                        for (int idx = 0;idx < m_queue.Count; idx++)
                        {
                            EdenLogicFrame iFrame = m_queue[idx];
                            if (iFrame.isExpired == false)
                            {
                                // check flags
                                if (srcMid == iFrame.mid)
                                {
                                    iFrame.AddStatus(EdenLogicFrame.EStatus.End);
                                    m_queue.Remove(iFrame);

                                    if (m_onSendAckMessageCallback != null)
                                    {
                                        string strFrameAck = EdenLogicProtocol.BuildMessageAck(srcFid);
                                        m_onSendAckMessageCallback(this, iFrame, parameterID, strFrameAck);
                                    }

                                    if (m_onCommandReturnCallback != null)
                                        m_onCommandReturnCallback(this, iFrame, str_srcName, parameterID, srcMid, srcCmd, jsonArgs);

                                    return;
                                }
                            }
                            else
                                listZombies.Add(iFrame);
                        }
                        foreach (EdenLogicFrame frame in listZombies)
                        {
                            m_queue.Remove(frame);
                            if (m_onZombieCallback != null)
                                m_onZombieCallback(this, frame);
                        }
                        listZombies.Clear();

                        // handled command
                        EdenLogicFrame iFrameCall = new EdenLogicFrame(srcMid, srcCmd, jsonArgs != null ? fastJSON.JSON.ToJSON(jsonArgs) : "null", String.Empty, m_msExpiringFrameTime);
                        if (m_onSendAckMessageCallback != null)
                        {
                            string strFrameAck = EdenLogicProtocol.BuildMessageAck(srcFid);
                            m_onSendAckMessageCallback(this, iFrameCall, parameterID, strFrameAck);
                        }
                        if (m_onCommandCallback != null)
                            m_onCommandCallback(this, iFrameCall, str_srcName, parameterID, srcMid, srcCmd, jsonArgs);
                    }

                    return;
                }
                catch (syvelinException e) { if(e.errorNumber != EError.NoError ) throw new syvelinException (EError.Failed, e.ToString()); }
                catch (Exception e) { Console.WriteLine(e); }
                finally
                {
                    jsonRoot = null;
                    jsonMessage = null;
                }
            }
            catch (syvelinException e) { if (e.errorNumber != EError.NoError) Console.WriteLine(e); }
            catch (Exception e) { Console.WriteLine(e); }
            finally
            {
                // cleanup
                for (int idx = 0; idx < listZombies.Count; idx++)
                {
                    EdenLogicFrame iFrame = listZombies[idx];
                    m_queue.Remove(iFrame);
                    if (m_onZombieCallback != null)
                        m_onZombieCallback(this, iFrame);
                }
                listZombies.Clear();
                listZombies =null;
            }
        }

        public void Parse(IFrame iFrame)
        {
            try
            {
                if (iFrame.typeValue != EValue.CharString)
                    throw new syvelinException(EError.InvalidArgument, "Invalid frame format");
                
                if (iFrame.scope == EProtocolDataFrameScope.Read)
                    throw new syvelinException(EError.NoError, string.Empty);

                Parse(iFrame.parameterID, iFrame.GetAsString());
            }
            catch (syvelinException e) { if (e.errorNumber != EError.NoError) Console.WriteLine(e); }
            catch (Exception e) { Console.WriteLine(e); }
        }

        public static void Parse(string strFrame, out string strCmdSender, out int mid, out string strCommand, out System.Collections.Generic.Dictionary<string, object> jsonArgs)
        {
            mid = 0;
            strCmdSender = String.Empty;
            strCommand = String.Empty;
            jsonArgs = null;

            try
            {
                Dictionary<string, object> jsonRoot = null, jsonMessage = null;
                int fid = 0;
                try
                {
                    jsonRoot = fastJSON.JSON.Parse(strFrame) as Dictionary<string, object>;
                }
                catch { }
                if (jsonRoot == null)
                    throw new syvelinException(EError.Failed, "Invalid json root " + strFrame);

                if (jsonRoot.ContainsKey("src"))
                    strCmdSender = jsonRoot["src"].ToString();

                if (!jsonRoot.ContainsKey("fid"))
                    throw new syvelinException(EError.Failed, "fid variable not found");
                if (!int.TryParse(jsonRoot["fid"].ToString(), out fid))
                    throw new syvelinException(EError.Failed, "fid variable not valid");

                if (jsonRoot.ContainsKey("msg"))
                    jsonMessage = jsonRoot["msg"] as Dictionary<string, object>;
                else
                    throw new syvelinException(EError.Failed, "message not found");

                if (jsonMessage.ContainsKey("mid"))
                {
                    if (!int.TryParse(jsonMessage["mid"].ToString(), out mid))
                        throw new syvelinException(EError.Failed, "mid variable not valid");

                    if (!jsonMessage.ContainsKey("cmd"))
                        throw new syvelinException(EError.Failed, "cmd variable not found");
                    strCommand = jsonMessage["cmd"].ToString();

                    if (jsonMessage.ContainsKey("args"))
                        jsonArgs = jsonMessage["args"] as Dictionary<string, object>;
                }
            }
            catch (Exception e) { Console.WriteLine(e); }
        }
    }
    #endregion

    #region Logic Protocol
    public class EdenLogicProtocol
    {
        #region Core
        private static string m_srcName = String.Empty;
        private static int m_rnd_add = 0;
        private static System.Random m_rnd = new System.Random((int)DateTime.Now.Ticks);
        public EdenLogicProtocol()
        {
        }

        public static string name
        {
            get { return m_srcName; }
            set { m_srcName = value; }
        }

        public static int GetRandomID()
        {
            return m_rnd.Next() + m_rnd_add;
        }

        #endregion

        #region Methods
        public static void BuildMessage(string strCmdName, string jsonArgs, out int fid, out int mid, out string frame)
        {
            fid = GetRandomID();
            mid = GetRandomID();

            frame =
                "{\"src\":\"" + m_srcName + "\",\"fid\":\"" + fid + "\",\"msg\":{\"mid\":\"" + mid + "\",\"cmd\":\"" + strCmdName + "\",\"args\":" + jsonArgs + "}}";
        }

        public static void BuildMessageReturn(string strCmdName, string jsonArgs, int mid, out int fid, out string frame)
        {
            fid = GetRandomID();
            frame =
                "{\"src\":\"" + m_srcName + "\",\"fid\":\"" + fid + "\",\"msg\":{\"mid\":\"" + mid + "\",\"cmd\":\"" + strCmdName + "\",\"args\":" + jsonArgs + "}}";
        }

        public static string BuildMessageAck(int fid)
        {
            return "{\"src\":\"" + m_srcName + "\",\"fid\":\"" + fid + "\"}";
        }
        #endregion
    }
    #endregion
}
