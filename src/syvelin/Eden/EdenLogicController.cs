using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
    /// <summary>
    /// The logic layer of the driver: sends the JSON logic messages of the components on their
    /// logic parameters through an EdenLogicParser and hands the acks, replies and commands that
    /// come back to the callbacks registered for that parameter.
    /// </summary>
    public class EdenLogicController : IEdenLogicController
    {
        public delegate void PtrOnSend(uint parameterID, string strFrame);

        private EdenLogicParser m_parser = new EdenLogicParser();
        private HashSet<uint> m_parameters = new HashSet<uint>();
        private Dictionary<uint, Dictionary<uint, IEdenLogicCommandsCallback>> m_references = new Dictionary<uint, Dictionary<uint, IEdenLogicCommandsCallback>>();
        private PtrOnSend m_onSend;

        public EdenLogicController(PtrOnSend onSend)
        {
            m_onSend = onSend;
            m_parser.onSendMessageCallback = (sender, source, parameterID, strFrame) => m_onSend(parameterID, strFrame);
            m_parser.onSendAckMessageCallback = (sender, source, parameterID, strFrame) => m_onSend(parameterID, strFrame);
            m_parser.onAckMessageCallback = on_ack;
            m_parser.onCommandReturnCallback = on_command_return;
            m_parser.onCommandCallback = on_command;
        }

        public int framesCount { get { return m_parser.framesCount; } }

        public bool IsParameter(uint paramterID)
        {
            return m_parameters.Contains(paramterID);
        }

        public void AddParameter(uint paramterID)
        {
            m_parameters.Add(paramterID);
        }

        public void RemoveParameter(uint paramterID)
        {
            m_parameters.Remove(paramterID);
            m_references.Remove(paramterID);
        }

        public void AddReference(uint paramterID, uint referenceID, IEdenLogicCommandsCallback callbacks)
        {
            AddParameter(paramterID);
            if (!m_references.ContainsKey(paramterID))
            {
                m_references[paramterID] = new Dictionary<uint, IEdenLogicCommandsCallback>();
            }
            m_references[paramterID][referenceID] = callbacks;
        }

        public void RemoveReference(uint paramterID, uint referenceID)
        {
            if (m_references.ContainsKey(paramterID))
            {
                m_references[paramterID].Remove(referenceID);
            }
        }

        public void ClearAllParameters()
        {
            m_parameters.Clear();
            m_references.Clear();
        }

        public void ClearAllMessages()
        {
            m_parser.ClearAllMessages();
        }

        public void SendMessage(uint id, string strCmdName, string jsonArgs, bool bWantsReturn, string tag, int msExpiringFrameTime = 0)
        {
            m_parser.BuildMessage(id, strCmdName, jsonArgs, bWantsReturn, tag, msExpiringFrameTime);
        }

        public void Read()
        {
            read(null, null);
        }

        public void ReadTimers(uint paramterID)
        {
            read(paramterID, "timers");
        }

        public void ReadGeneral()
        {
            read(null, "general");
        }

        /// <summary>
        /// A CharString frame on a logic parameter.
        /// </summary>
        public void Parse(IFrame iFrame)
        {
            m_parser.Parse(iFrame);
        }

        void read(uint? paramterID, string typeName)
        {
            foreach (KeyValuePair<uint, Dictionary<uint, IEdenLogicCommandsCallback>> parameter in new Dictionary<uint, Dictionary<uint, IEdenLogicCommandsCallback>>(m_references))
            {
                if (paramterID.HasValue && parameter.Key != paramterID.Value) continue;
                foreach (KeyValuePair<uint, IEdenLogicCommandsCallback> reference in new Dictionary<uint, IEdenLogicCommandsCallback>(parameter.Value))
                {
                    if (typeName == null || reference.Value.typeName == typeName)
                    {
                        reference.Value.CallbackRead(parameter.Key, reference.Key);
                    }
                }
            }
        }

        List<KeyValuePair<uint, IEdenLogicCommandsCallback>> references(uint parameterID)
        {
            Dictionary<uint, IEdenLogicCommandsCallback> map;
            return m_references.TryGetValue(parameterID, out map) ? new List<KeyValuePair<uint, IEdenLogicCommandsCallback>>(map) : new List<KeyValuePair<uint, IEdenLogicCommandsCallback>>();
        }

        // our message was received: the callbacks get its own command and arguments
        void on_ack(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, int fid)
        {
            string cmdSender, cmd;
            int mid;
            Dictionary<string, object> args;
            EdenLogicParser.Parse(source.rawCommand, out cmdSender, out mid, out cmd, out args);
            foreach (KeyValuePair<uint, IEdenLogicCommandsCallback> reference in references(parameterID))
            {
                reference.Value.CallbackAck(source, parameterID, reference.Key, cmd, args);
            }
        }

        // the reply to our message: acked as the end of it, then handed on as a command
        void on_command_return(IEdenLogicParser sender, IEdenLogicFrame source, string cmdSender, uint parameterID, int mid, string strCommandType, Dictionary<string, object> jsonArgs)
        {
            EdenLogicFrame reply = new EdenLogicFrame(mid, strCommandType, jsonArgs == null ? "{}" : fastJSON.JSON.ToJSON(jsonArgs), source.tag, source.msExpiringTime);
            reply.AddStatus(EdenLogicFrame.EStatus.End);
            foreach (KeyValuePair<uint, IEdenLogicCommandsCallback> reference in references(parameterID))
            {
                reference.Value.CallbackAck(reply, parameterID, reference.Key, strCommandType, jsonArgs);
                reference.Value.CallbackCommand(reply, cmdSender, parameterID, reference.Key, strCommandType, jsonArgs);
            }
        }

        void on_command(IEdenLogicParser sender, IEdenLogicFrame source, string cmdSender, uint parameterID, int mid, string strCommandType, Dictionary<string, object> jsonArgs)
        {
            foreach (KeyValuePair<uint, IEdenLogicCommandsCallback> reference in references(parameterID))
            {
                reference.Value.CallbackCommand(source, cmdSender, parameterID, reference.Key, strCommandType, jsonArgs);
            }
        }
    }
}
