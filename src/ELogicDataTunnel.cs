/// <summary>
/// The plugin of a logic data tunnel message (its "plugin" key, lower case).
/// </summary>
public enum ELogicDataTunnelPluginType
{
    Unknown,
    UPnP,
    GoTo,
}

/// <summary>
/// The command of a logic data tunnel message (its "command" key, lower case).
/// </summary>
public enum ELogicDataTunnelCommand
{
    Unknown,
    UPnPExecuteCommand,
    UPnPServersDevice,
    UPnPPlayersDevice,
    UPnPGetAll,
}

/// <summary>
/// The keys of a logic data tunnel message's parameters.
/// </summary>
public enum ELogicDataTunnelParameterName
{
    commandtype,
    devices,
    response,
    udn,
}
