namespace syvelin
{
    /// <summary>
    /// e eden system parameters.
    /// </summary>
    public enum EEdenSystemParameters
    {
        Application = 1000000,
        Monitor,
        Command,
        Relation,
        HeartBeat,
        UserData = 1010000
    }

    /// <summary>
    /// e error.
    /// </summary>
    public enum EError
    {
        NoError,
        Warning,
        Failed,
        StdError,
        Unknown,
        InvalidPointer,
        OutOfMemory,
        InvalidArgument,
        OutOfRange,
        DivisionByZero,
        SocketError,
        NotImplemented
    }

    /// <summary>
    /// e eve command.
    /// </summary>
    public enum EEveCommand
    {
        CmdQueryParametersUID = 1010001,
        CmdQueryParameterConfiguration,
        CmdSystemReload,
        CmdQueryParameterUIConfiguration,
        CmdQueryUserUI,
        CmdQueryDownloadConfiguration,
        CmdQueryDbMd5,
        CmdQueryDbMaxSize,
        CmdQueryClientLevel,
        CmdQueryFolderDelete,
        CmdQueryFolderCreate,
        CmdQueryFileDelete,
        CmdQueryFileCreate,
        CmdQueryFileAppendData,
        CmdQueryFileMd5,
        CmdQueryDbChange,
        CmdQueryServerSerial,
        CmdQueryParameterReady,
        CmdQueryClientsCount,
        CmdNewClientConnected,
        CmdQueryServerTimeStamp,
        CmdEdenMessage,
        CmdQueryParameterSettings,
        CmdQueryExecuteCommandLine,
        CmdBroadcastData,
        CmdQueryFileSize,
        CmdQueryFileData,
        CmdQueryServerVersion,
        CmdQueryParameterCustomData,
        CmdEdenRawBusMessage,
        CmdRuntimeChange,
        CmdQueryServerLicenseID,
        CmdQuantumFrame
    }

    /// <summary>
    /// e protocol data frame scope.
    /// </summary>
    public enum EProtocolDataFrameScope
    {
        Read,
        Write,
        Response,
        Physical
    }

    /// <summary>
    /// e value: the type of a frame's value.
    /// </summary>
    public enum EValue
    {
        UChar,
        UInt,
        Float,
        CharString,
        BinaryData
    }

    /// <summary>
    /// e priority level of a broadcast message (its "level" attribute).
    /// </summary>
    public enum EPriorityLevel
    {
        Level_Info,
        Level_Warning,
        Level_Alert
    }

    /// <summary>
    /// e parameter id: the frames of the parameters' collection and configuration (a monitor reads them).
    /// </summary>
    public enum EParameterID : uint
    {
        Collection = EEveCommand.CmdQueryParametersUID,
        ConfigurationResponse = EEveCommand.CmdQueryParameterConfiguration,
        ConfigurationQuery = EEveCommand.CmdSystemReload
    }
}
