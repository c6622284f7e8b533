/// <summary>
/// Holds an icon's url, height, width and optional name, all read-only after construction; the -1
/// field defaults never survive, since the constructor sets height and width.
/// </summary>
public class UPnPIconModel
{
    private string _name = string.Empty;
    public string name { get { return _name; } }

    private string _url = string.Empty;
    public string url { get { return _url; } }

    private int _height = -1;
    public int height { get { return _height; } }

    private int _width = -1;
    public int width { get { return _width; } }

    public UPnPIconModel( string url, int height, int width, string name = "" )
    {
        _name = name;
        _height = height;
        _width = width;
        _url = url;
    }
}
