using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
    #region Logic Callbacks
    public delegate void PtrEdenLogicOnAck(IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs);
    public delegate void PtrEdenLogicOnRead(uint parameterID, uint referenceID);
    public delegate void PtrEdenLogicOnCommand(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs);

    /// <summary>
    /// The logic messages of one reference (a component) on a logic parameter, handed to settable callbacks.
    /// </summary>
    public class EdenLogicGeneralCallback : IEdenLogicCommandsCallback
    {
        public PtrEdenLogicOnAck onAckCallback { get; set; }
        public PtrEdenLogicOnRead onReadCallback { get; set; }
        public PtrEdenLogicOnCommand onCommandCallback { get; set; }

        public virtual string typeName { get { return "general"; } }

        public void CallbackRead(uint parameterID, uint referenceID)
        {
            if (onReadCallback != null) onReadCallback(parameterID, referenceID);
        }

        public void CallbackCommand(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
        {
            if (onCommandCallback != null) onCommandCallback(source, senderCommand, parameterID, referenceID, strCommandType, jsonArgs);
        }

        public void CallbackAck(IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
        {
            if (onAckCallback != null) onAckCallback(source, parameterID, referenceID, strCommandType, jsonArgs);
        }
    }

    /// <summary>
    /// The logic messages of a week timer (timer_get / timer_set) for the component that uses it.
    /// </summary>
    public class EdenLogicTimersCallback : EdenLogicGeneralCallback
    {
        public override string typeName { get { return "timers"; } }
    }

    /// <summary>
    /// The logic messages of the scene's shell parameter.
    /// </summary>
    public class EdenLogicShellCallback : EdenLogicGeneralCallback
    {
        private uint m_uid;

        public EdenLogicShellCallback(uint uid)
        {
            m_uid = uid;
        }

        public uint uid { get { return m_uid; } }

        public override string typeName { get { return "shell"; } }
    }
    #endregion
}
