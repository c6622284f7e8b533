/*
 * Builds and parses the JSON messages of a tunnel protocol. Each message carries a plugin type, a
 * command, sender and receiver IDs, a component reference and optional key/value parameters.
 * ToString writes an instance out by string concatenation, lowercasing the enum names, escaping
 * the text fields through JsonEscape and stamping the current local time. The two
 * ToLogicDataTunnelProtocol overloads read a JSON string or an already parsed dictionary back in.
 * They keep only messages addressed to the given ID or to the broadcast receiver, and map the
 * lowercase names back to enum values. Two Base64 helpers wrap and unwrap message text as UTF-8.
 */
using System;
using System.Collections.Generic;
using fastJSON;
using syvelin;

internal class LogicDataTunnelProtocol
{
    private ELogicDataTunnelPluginType _plugin = ELogicDataTunnelPluginType.Unknown;
    private ELogicDataTunnelCommand _command = ELogicDataTunnelCommand.Unknown;
    private Dictionary<string, string> _parameters = new Dictionary<string, string>();
    private string _senderID = string.Empty;
    private string _receiverID = string.Empty;
    private string _componentReference = string.Empty;

    /// <summary>
    /// The parameters reference is stored as given, so a null argument leaves the parameters
    /// property null, and later changes to the caller's dictionary appear in ToString.
    /// </summary>
    public LogicDataTunnelProtocol(ELogicDataTunnelPluginType plugin, ELogicDataTunnelCommand command, string senderID, string receiverID, string componentReference, Dictionary<string, string> parameters = null)
    {
        _plugin = plugin;
        _command = command;
        _parameters = parameters;

        _senderID = senderID;
        _receiverID = receiverID;
        _componentReference = componentReference;
    }
    public ELogicDataTunnelPluginType plugin
    {
        get { return _plugin; }
    }
    public ELogicDataTunnelCommand command
    {
        get { return _command; }
    }
    public Dictionary<string, string> parameters
    {
        get { return _parameters; }
    }
    public string senderID
    {
        get { return _senderID; }
    }
    public string receiverID
    {
        get { return _receiverID; }
    }
    public string componentReference
    {
        get { return _componentReference; }
    }
    /// <summary>
    /// Writes one of two JSON shapes. The parameters array appears only when the dictionary is
    /// non-null and non-empty, so an empty dictionary serialises the same as null, and the parsers
    /// then rebuild an empty dictionary. Plugin and command are the lowercased enum names
    /// (UPnPServersDevice becomes upnpserversdevice), which is the form the parsers switch on. The
    /// timestamp comes from DateTime.Now.ToString() in the current culture's format; the parsers
    /// require the key but never read its value.
    /// </summary>
    public override string ToString()
    {
        string message = string.Empty;

        if (_parameters != null && _parameters.Count > 0)
        {
            message = "{ \"plugin\":\"" + _plugin.ToString().ToLower() +
                                "\",\"command\":\"" + _command.ToString().ToLower() +
                                "\",\"sender\":\"" + JsonEscape(_senderID) +
                                "\",\"receiver\":\"" + JsonEscape(_receiverID) +
                                "\",\"timestamp\":\"" + DateTime.Now.ToString() +
                                "\",\"componentreference\":\"" + JsonEscape(_componentReference) +
                                "\",\"parameters\":[";
            // Every pair is written with a trailing comma and the next step drops the last one.
            // For pairs a=1 and b=2 the text ends {"key":"a","value":"1"},{"key":"b","value":"2"},
            // and becomes ...{"key":"b","value":"2"}]} after the cut.
            foreach (KeyValuePair<string, string> item in parameters)
            {
                message += "{\"key\":\"" + JsonEscape(item.Key) + "\",\"value\":\"" + JsonEscape(item.Value) + "\"},";
            }
            // Cutting exactly one character works here because this branch runs only when at least
            // one pair, and so at least one comma, was appended.
            message = message.Substring(0, message.Length - 1);
            message += "]}";

        }
        else
        {
            message = "{ \"plugin\":\"" + _plugin.ToString().ToLower() +
                                 "\",\"command\":\"" + _command.ToString().ToLower() +
                                 "\",\"sender\":\"" + JsonEscape(_senderID) +
                                 "\",\"receiver\":\"" + JsonEscape(_receiverID) +
                                 "\",\"timestamp\":\"" + DateTime.Now.ToString() +
                                 "\",\"componentreference\":\"" + JsonEscape(_componentReference) + "\"}";
        }
        return message;
    }
    /// <summary>
    /// Backslash is replaced first so that the backslashes added for quotes and control characters
    /// are not doubled again; only these five characters are rewritten. For a"b it returns a\"b. A
    /// null input returns null, which the concatenation in ToString turns into an empty field.
    /// </summary>
    private static string JsonEscape(string value)
    {
        if (value == null) return null;
        return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
    }
    /// <summary>
    /// Returns null on empty text, when receiver is missing, when the receiver is neither id nor
    /// EVEBroadcastMessage, or when any of plugin, command, sender, timestamp or componentreference
    /// is absent. Any exception is logged through syvelin.Console, and the method then also returns
    /// null. A top-level value that is not a JSON object leaves root null, so the first ContainsKey
    /// throws into the catch.
    /// </summary>
    public static LogicDataTunnelProtocol ToLogicDataTunnelProtocol(string json, string id)
    {
        LogicDataTunnelProtocol protocol = null;

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                Dictionary<string, object> root = JSON.Parse(json) as Dictionary<string, object>;

                if (root.ContainsKey("receiver"))
                {
                    string receiver = root["receiver"].ToString();
                    if (receiver == id || receiver == "EVEBroadcastMessage")
                    {
                        if (root.ContainsKey("plugin") &&
                            root.ContainsKey("command") &&
                            root.ContainsKey("sender") &&
                            root.ContainsKey("timestamp") &&
                            root.ContainsKey("componentreference"))
                        {
                            ELogicDataTunnelPluginType plugin = ELogicDataTunnelPluginType.Unknown;
                            ELogicDataTunnelCommand command = ELogicDataTunnelCommand.Unknown;
                            Dictionary<string, string> parameters = new Dictionary<string, string>();
                            string sender = string.Empty;
                            string receve = string.Empty;
                            string componentReference = string.Empty;

                            // Plugin names are lowercased before matching, so UPnP and upnp both
                            // map; an unrecognised name yields Unknown rather than failing the
                            // parse.
                            switch (root["plugin"].ToString().ToLower())
                            {
                                case "upnp":
                                    plugin = ELogicDataTunnelPluginType.UPnP;
                                    break;
                                case "goto":
                                    plugin = ELogicDataTunnelPluginType.GoTo;
                                    break;
                                default:
                                    plugin = ELogicDataTunnelPluginType.Unknown;
                                    break;
                            }

                            // The command text is matched exactly against lowercase names with no
                            // ToLower applied, so any other spelling or casing becomes Unknown.
                            switch (root["command"].ToString())
                            {
                                case "upnpexecutecommand":
                                    command = ELogicDataTunnelCommand.UPnPExecuteCommand;
                                    break;
                                case "upnpserversdevice":
                                    command = ELogicDataTunnelCommand.UPnPServersDevice;
                                    break;
                                case "upnpplayersdevice":
                                    command = ELogicDataTunnelCommand.UPnPPlayersDevice;
                                    break;
                                default:
                                    command = ELogicDataTunnelCommand.Unknown;
                                    break;
                            }

                            sender = root["sender"].ToString();
                            receve = root["receiver"].ToString();
                            componentReference = root["componentreference"].ToString();

                            // Parameters are optional and are read as a List<object> of
                            // Dictionary<string, object>. Any of these makes the whole message
                            // yield null through the catch: a value that is not an array, an
                            // element that is not an object, a null key or value, or a repeated
                            // key (Dictionary.Add throws on duplicates). Entries lacking key or
                            // value are skipped silently.
                            if (root.ContainsKey("parameters"))
                            {
                                List<object> list = root["parameters"] as List<object>;
                                foreach (Dictionary<string, object> item in list)
                                {
                                    if (item.ContainsKey("key") && item.ContainsKey("value"))
                                    {
                                        parameters.Add(item["key"].ToString(), item["value"].ToString());
                                    }
                                }
                            }

                            protocol = new LogicDataTunnelProtocol(plugin, command, sender, receve, componentReference, parameters);
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                syvelin.Console.WriteLine("[Error][ToLogicDataTunnelProtocol(string)][" + ex.Message + "]");
            }
        }
        return protocol;
    }
    /// <summary>
    /// Applies the same filters and mapping as the string overload to a message that is already
    /// parsed. A null dictionary returns null without logging, and exceptions are logged with the
    /// same text as the string overload.
    /// </summary>
    public static LogicDataTunnelProtocol ToLogicDataTunnelProtocol(Dictionary<string, object> json, string id)
    {
        LogicDataTunnelProtocol protocol = null;

        if (json != null)
        {
            try
            {
                if (json.ContainsKey("receiver"))
                {
                    string receiver = json["receiver"].ToString();
                    if (receiver == id || receiver == "EVEBroadcastMessage")
                    {
                        if (json.ContainsKey("plugin") &&
                            json.ContainsKey("command") &&
                            json.ContainsKey("sender") &&
                            json.ContainsKey("timestamp") &&
                            json.ContainsKey("componentreference"))
                        {
                            ELogicDataTunnelPluginType plugin = ELogicDataTunnelPluginType.Unknown;
                            ELogicDataTunnelCommand command = ELogicDataTunnelCommand.Unknown;
                            Dictionary<string, string> parameters = new Dictionary<string, string>();
                            string sender = string.Empty;
                            string receve = string.Empty;
                            string componentReference = string.Empty;

                            switch (json["plugin"].ToString().ToLower())
                            {
                                case "upnp":
                                    plugin = ELogicDataTunnelPluginType.UPnP;
                                    break;
                                case "goto":
                                    plugin = ELogicDataTunnelPluginType.GoTo;
                                    break;
                                default:
                                    plugin = ELogicDataTunnelPluginType.Unknown;
                                    break;
                            }

                            switch (json["command"].ToString())
                            {
                                case "upnpexecutecommand":
                                    command = ELogicDataTunnelCommand.UPnPExecuteCommand;
                                    break;
                                case "upnpserversdevice":
                                    command = ELogicDataTunnelCommand.UPnPServersDevice;
                                    break;
                                case "upnpplayersdevice":
                                    command = ELogicDataTunnelCommand.UPnPPlayersDevice;
                                    break;
                                default:
                                    command = ELogicDataTunnelCommand.Unknown;
                                    break;
                            }

                            sender = json["sender"].ToString();
                            receve = json["receiver"].ToString();
                            componentReference = json["componentreference"].ToString();

                            if (json.ContainsKey("parameters"))
                            {
                                List<object> list = json["parameters"] as List<object>;
                                foreach (Dictionary<string, object> item in list)
                                {
                                    if (item.ContainsKey("key") && item.ContainsKey("value"))
                                    {
                                        parameters.Add(item["key"].ToString(), item["value"].ToString());
                                    }
                                }
                            }

                            protocol = new LogicDataTunnelProtocol(plugin, command, sender, receve, componentReference, parameters);
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                syvelin.Console.WriteLine("[Error][ToLogicDataTunnelProtocol(string)][" + ex.Message + "]");
            }
        }
        return protocol;
    }
    /// <summary>
    /// Reads Base64 text back into a UTF-8 string. Invalid Base64 makes Convert.FromBase64String
    /// throw FormatException, and a null argument throws too; neither is caught here.
    /// </summary>
    public static string DecodeBase64(string message)
    {
        string resultMessage = string.Empty;

        byte[] bytes = Convert.FromBase64String(message);
        resultMessage = System.Text.Encoding.UTF8.GetString(bytes);
        return resultMessage;
    }
    /// <summary>
    /// Inverse of DecodeBase64, so DecodeBase64(EncodeBase64(s)) returns s for well-formed text; a
    /// null message throws from GetBytes.
    /// </summary>
    public static string EncodeBase64(string message)
    {
        string resultMessage = string.Empty;

        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(message);
        resultMessage = Convert.ToBase64String(bytes);

        return resultMessage;
    }
}
