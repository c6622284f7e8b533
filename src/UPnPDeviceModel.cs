/*
 * Turns a tunnel protocol message into a list of UPnP devices, each holding only a name and a UDN.
 * DevicesFromLogicDataJSON first checks that the message belongs to the caller's component and
 * carries a devices command, then parses the JSON stored under the devices parameter. Parse and
 * cast failures are swallowed, so callers get a list that may be empty or only partly filled.
 */
using System;
using System.Collections.Generic;

using fastJSON;

using UnityEngine;


/// <summary>
/// UPnPDeviceModel model
/// </summary>
class UPnPDeviceModel
{
    private string _name = string.Empty;
    private string _udn = string.Empty;

    /// <summary>
    /// Initialization constructor
    /// </summary>
    public UPnPDeviceModel(string name, string udn)
    {
        _name = name;
        _udn = udn;
    }

    /// <summary>
    /// Gets Name
    /// </summary>
    public string Name
    {
        get { return _name; }
    }


    /// <summary>
    /// Gets Udn
    /// </summary>
    public string Udn
    {
        get { return _udn; }
    }
    
    /// <summary>
    /// Convert <see cref="LogicDataTunnelProtocol"/> into <see cref="UPnPDeviceModel"/>
    /// </summary>
    public static List<UPnPDeviceModel> DevicesFromLogicDataJSON(LogicDataTunnelProtocol data, string componentReference)
    {
        List<UPnPDeviceModel> upnpDevicesInfo = new List<UPnPDeviceModel>();

        // A message for another component reference returns the empty list created above.
        if (data != null && data != null && data.componentReference == componentReference)
        {
            if (data.plugin == ELogicDataTunnelPluginType.UPnP && data.command == ELogicDataTunnelCommand.UPnPGetAll || data.command == ELogicDataTunnelCommand.UPnPServersDevice)
            {
                string json = string.Empty;
                // The key is the enum member name, so the payload must be a JSON string under
                // "devices" whose root object again holds a "devices" array.
                if (data.parameters.TryGetValue(ELogicDataTunnelParameterName.devices.ToString(), out json) && !string.IsNullOrEmpty(json))
                {
                    try
                    {
                        Dictionary<string, object> rootDict = fastJSON.JSON.Parse(json) as Dictionary<string, object>;

                        if (rootDict != null && rootDict.ContainsKey(ELogicDataTunnelParameterName.devices.ToString()))
                        {
                            List<object> obj = rootDict[ELogicDataTunnelParameterName.devices.ToString()] as List<object>;

                            // Each element is cast to a dictionary; a non-object element throws,
                            // and the outer catch ends the loop while keeping the devices already
                            // added.
                            foreach (Dictionary<string, object> value in obj)
                            {
                                if (value != null)
                                {
                                    try
                                    {
                                        // Entries lacking name or udn are skipped, so
                                        // [{"name":"TV","udn":"u1"},{"name":"X"}] gives one
                                        // device.
                                        if (value.ContainsKey("name") && value.ContainsKey("udn"))
                                        {
                                            upnpDevicesInfo.Add(new UPnPDeviceModel(value["name"].ToString(), value["udn"].ToString()));
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        return upnpDevicesInfo;
    }
}
