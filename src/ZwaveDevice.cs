/*
 * Builds a Z-Wave device from one XML string: the configurations list comes from
 * ZwaveDeviceConfiguration's parser, and the name from the productName element under
 * deviceDescription.
 */
using UnityEngine;
using System.Collections.Generic;
using syvelin;

public class ZwaveDevice
{
    private string _name = string.Empty; public string name { get { return _name; } set { _name = value; } }
    private List<ZwaveDeviceConfiguration> _configurations; public List<ZwaveDeviceConfiguration> configurations { get { return _configurations; } set { _configurations = value; } }

    public ZwaveDevice( string xml )
    {
        ZwaveDeviceConfiguration configuration = new ZwaveDeviceConfiguration(); _configurations = configuration.XmlToZwaveDeviceConfiguration( xml );
        // The XML is parsed a second time here; productName is looked up as a child of
        // deviceDescription under the root node, and its text becomes the name.
        NanoXMLDocument root = msXMLUtility.xmlToNanoXMLDocument( xml ); _name = root.RootNode[ "deviceDescription" ][ "productName" ].Value;
    }
}
