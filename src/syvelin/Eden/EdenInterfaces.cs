/*
 * Declares the contracts of the Eden client layer: recorder states and virtual keys, the event
 * payload accessor, the logic messaging interfaces, server queries and sends, the binary parameter
 * frame, the scene recorder and read-only TCP connection data. IEdenLogicController, IEdenLogic
 * and IEdenLogicParser each take an id, a command name and a JSON argument string to send or build
 * a message, and IEdenLogicFrame describes a built message. IEdenLogicCommandsCallback is the
 * object a controller binds to a parameter and reference pair to receive read, command and ack
 * calls.
 */
using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
    /// <summary>
    /// e scene recorder state.
    /// </summary>
    public enum ESceneRecorderState
    {
        /// <summary>
        /// Unknown is -1, below Stop at 0, so Play, Recording and StopAndSave take 1, 2 and 3.
        /// </summary>
        Unknown = -1,
        Stop = 0,
        Play,
        Recording,
        StopAndSave
    }

    /// <summary>
    /// e virtual key.
    /// </summary>
    public enum EVirtualKey : ushort
    {
        /// <summary>
        /// The backing type is ushort and the values are not consecutive, so a cast from any code
        /// other than 8, 13, 27 or 46 gives an unnamed value.
        /// </summary>
        Back = 8,
        Return = 13,
        Delete = 46,
        Escape = 27
    }

    /// <summary>
    /// Receives the new state; ISceneRecorder holds one in onRecordingStateChange.
    /// </summary>
    public delegate void SceneRecorderEvent(ESceneRecorderState eState);

    /// <summary>
    /// i eden event.
    /// </summary>
    public interface IEdenEvent
    {
        /// <summary>
        /// Beside its type and time, an event exposes one property per payload kind: completed,
        /// error, frame, download configuration, reconnect and found.
        /// </summary>
        EdenEvent.EType eType { get; }
        DateTime dateTime { get; }
        EdenEventCompleted eventCompleted { get; }
        EdenEventError eventError { get; }
        EdenEventFrame eventFrame { get; }
        EdenEventDownloadConfiguration eventDownloadConfiguration { get; }
        EdenEventReconnect eventReconnect { get; }
        EdenEvenFound eventFound { get; }
    }

    /// <summary>
    /// i eden logic.
    /// </summary>
    public interface IEdenLogic
    {
        int framesCount { get; }
        /// <summary>
        /// Here a reference is added by id alone, without the parameter id or callbacks object that
        /// IEdenLogicController takes.
        /// </summary>
        void AddReference(uint reference);
        void RemoveReference(uint reference);
        void ClearAllParameters();
        void ClearAllMessages();
        /// <summary>
        /// Returns an IEdenLogicFrame, while IEdenLogicController.SendMessage with the same
        /// arguments returns nothing.
        /// </summary>
        IEdenLogicFrame SendMessage(uint id, string strCmdName, string jsonArgs, bool bWantsReturn, string tag, int msExpiringFrameTime = 0);
        /// <summary>
        /// Both callbacks are settable delegate properties, so assigning one replaces the handler
        /// already set.
        /// </summary>
        EdenLogicParser.PtrOnAckMessageCallback onAckCallback { get; set; }
        EdenLogicParser.PtrOnCommandCallback onCommandCallback { get; set; }
    }

    /// <summary>
    /// i eden logic commands callback.
    /// </summary>
    public interface IEdenLogicCommandsCallback
    {
        string typeName { get; }
        void CallbackRead(uint parameterID, uint referenceID);
        /// <summary>
        /// Gets the sender's command name, the command type and the JSON arguments as a
        /// string-keyed dictionary, along with the source frame.
        /// </summary>
        void CallbackCommand(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs);
        /// <summary>
        /// Same data as CallbackCommand except the sender's command name.
        /// </summary>
        void CallbackAck(IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs);
    }

    /// <summary>
    /// i eden logic controller.
    /// </summary>
    public interface IEdenLogicController
    {
        int framesCount { get; }
        void AddParameter(uint paramterID);
        void RemoveParameter(uint paramterID);
        /// <summary>
        /// Binds a callbacks object to one reference under one parameter; RemoveReference takes the
        /// same id pair.
        /// </summary>
        void AddReference(uint paramterID, uint referenceID, IEdenLogicCommandsCallback callbacks);
        void RemoveReference(uint paramterID, uint referenceID);
        void ClearAllParameters();
        void ClearAllMessages();
        void SendMessage(uint id, string strCmdName, string jsonArgs, bool bWantsReturn, string tag, int msExpiringFrameTime = 0);
        void Read();
        void ReadTimers(uint paramterID);
        void ReadGeneral();
    }

    /// <summary>
    /// i eden logic frame.
    /// </summary>
    public interface IEdenLogicFrame
    {
        string source { get; }
        string rawCommand { get; }
        string tag { get; }
        int fid { get; }
        int mid { get; }
        int statusFlags { get; }
        bool wantsReturn { get; }
        int msExpiringTime { get; }
        bool isExpired { get; }
        bool isEnd { get; }
        DateTime startTime { get; }
        /// <summary>
        /// Any class already inherits a public ToString from object, which satisfies this member.
        /// </summary>
        string ToString();
    }

    /// <summary>
    /// i eden logic parser.
    /// </summary>
    public interface IEdenLogicParser
    {
        string version { get; }
        int framesCount { get; }
        /// <summary>
        /// A parser-wide setting; BuildMessage and BuildMessageReturn also take their own
        /// msExpiringTime, defaulting to 0.
        /// </summary>
        int msExpiringFrameTime { get; set; }
        void ClearAllMessages();
        IEdenLogicFrame BuildMessage(uint id, string strCmdName, string jsonArgs, bool bWantsReturn = false, string tag = "", int msExpiringTime = 0);
        /// <summary>
        /// Takes a mid in addition to the id and has no bWantsReturn flag, unlike BuildMessage.
        /// </summary>
        IEdenLogicFrame BuildMessageReturn(uint id, int mid, string strCmdName, string jsonArgs, string tag = "", int msExpiringTime = 0);
    }

    /// <summary>
    /// i eve commands.
    /// </summary>
    public interface IEveCommands
    {
        void AddFrameToQueue(IFrame iFrame);
        void QueryParametersUID();
        void QueryParameterValue(uint uid);
        void QueryParameterConfiguration(uint uid);
        void QueryParameterSettings(uint uid);
        void QueryParameterUIConfiguration(uint uid);
        void QueryUserUI(string strUserName = "");
        void QuerySendUserUI(string strUserName, string strXMLUI);
        void QueryDbMd5();
        void QueryDbMaxSize();
        void QueryClientLevel();
        void QueryFolderCreate(string strFolder);
        void QueryFolderDelete(string strFolder);
        void QueryFileCreate(string strFile);
        void QueryFileDelete(string strFile);
        void QueryFileMd5(string strFile);
        void QueryDbChange(string strMd5ServerFile, string strServerFile);
        void QueryServerSerial();
        void QueryServerLicenseID();
        void QueryServerVersion();
        void QueryParameterReady(uint uid);
        void QueryClientsCount();
        void QueryServerTimeStamp();
        void QueryExecuteCommandLine(string strCommand);
        void QueryFileAppendData(string strDestinationFile, string strSourceFile, int offset, int blockSize);
        void QueryDownloadConfiguration(string strFileDestination, string strMd5Configuration = "00000000000000000000000000000000");
        /// <summary>
        /// blockSize defaults to 524288, which is 512 × 1024.
        /// </summary>
        void QueryUploadConfiguration(string strFileSource, int blockSize = 524288);
        void QueryEnableRawBusMessage();
        void SendBroadcastMessage(string strMessage, EPriorityLevel eLevel);
        void SendBroadcastData(string strData);
        void SendEnableRawBusMessage(bool bEnable);
        void SendParameterValueAsFrame(IFrame iFrame);
        /// <summary>
        /// One Send overload per value type, each with bPhysical defaulting to false.
        /// </summary>
        void SendParameterValueAsByte(uint uid, byte val, bool bPhysical = false);
        void SendParameterValueAsFloat(uint uid, float val, bool bPhysical = false);
        void SendParameterValueAsUint(uint uid, uint val, bool bPhysical = false);
        void SendParameterValueAsString(uint uid, string val, bool bPhysical = false);
        void SendParameterValueAsArray(uint uid, byte[] val, bool bPhysical = false);
        void SendQuantumFrame(byte[] data, bool bPhysical = false);
    }

    /// <summary>
    /// i frame.
    /// </summary>
    public interface IFrame
    {
        string Dump(int maxDataLength = 32);
        byte chk { get; }
        bool hasValidChk { get; }
        bool isSmall { get; }
        byte[] bufferPtr { get; }
        uint bufferSize { get; }
        EProtocolDataFrameScope scope { get; }
        /// <summary>
        /// typeValue is an EValue; the GetAs members read the payload as each listed primitive
        /// type.
        /// </summary>
        EValue typeValue { get; }
        uint parameterID { get; }
        uint dataPtrIndex { get; }
        uint dataSize { get; }
        uint[] GetDataAsUInt32Array();
        bool GetAsBool();
        char GetAsChar();
        byte GetAsUChar();
        short GetAsShort();
        ushort GetAsUShort();
        int GetAsInt();
        uint GetAsUInt();
        long GetAsLong();
        ulong GetAsULong();
        string GetAsString();
        float GetAsFloat();
        double GetAsDouble();
        object GetAsObject();
    }

    /// <summary>
    /// i scene recorder.
    /// </summary>
    public interface ISceneRecorder
    {
        bool isRecording { get; }
        string pid { get; }
        void Start(string uid);
        void Stop();
        void Abort();
        void Add(string uid, string strValue, bool bOverwriteLastValue = true);
        void Clear();
        string ToLogicString();
        /// <summary>
        /// A settable delegate property: assigning replaces the current handler, while += reads,
        /// combines and writes it back.
        /// </summary>
        SceneRecorderEvent onRecordingStateChange { get; set; }
    }

    /// <summary>
    /// i tcp client.
    /// </summary>
    public interface ITcpClient
    {
        /// <summary>
        /// Every member is get-only, so connection settings and endpoints cannot be changed through
        /// this interface.
        /// </summary>
        TcpClient.EType type { get; }
        string user { get; }
        string password { get; }
        string host { get; }
        ushort port { get; }
        TcpClient.EState state { get; }
        uint uid { get; }
        string localAddress { get; }
        ushort localPort { get; }
        string remoteAddress { get; }
        ushort remotePort { get; }
        /// <summary>
        /// A System.Net.Sockets value, such as InterNetwork for IPv4 or InterNetworkV6 for IPv6.
        /// </summary>
        System.Net.Sockets.AddressFamily addressFamily { get; }
    }
}
