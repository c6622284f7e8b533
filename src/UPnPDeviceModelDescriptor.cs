/// <summary>
/// Read-only holder for a device model's name, number and web URL; number and webURL become empty
/// strings when the caller omits them.
/// </summary>
public class UPnPDeviceModelDescriptor
{
    private string _name = string.Empty; public string name { get { return _name; } }
    private string _number = string.Empty; public string number { get { return _number; } }
    private string _webURL = string.Empty; public string webURL { get { return _webURL; } }

    public UPnPDeviceModelDescriptor( string name, string number = "", string webURL = "" )
    {
        _name = name;
        _number = number;
        _webURL = webURL;
    }
}
