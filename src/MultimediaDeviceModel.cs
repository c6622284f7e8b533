using syvelin.Unity;
using syvelin.Unity.Gui;

using static syvelin.Eden.SceneGraph;


/// <summary>
/// MultimediaDeviceModel model
/// </summary>
public class MultimediaDeviceModel
{
    private NavigationPadModel _navigator = null;
    private KeyPadModel _keyPad = null;
    private IconModel _icon = null;
    private string _title = string.Empty;
    private BaseModel _more = null;

    /// <summary>
    /// Initialization constructor
    /// </summary>
    /// <param name="navigator">NavigationPadModel object.</param>
    /// <param name="keyPad">KeyPadModel object.</param>
    /// <param name="title">Device name.</param>
    /// <param name="icon">Widget icon.</param>
    /// <param name="more">BaseModel object.</param>
    public MultimediaDeviceModel(NavigationPadModel navigator, KeyPadModel keyPad, 
        string title, IconModel icon, BaseModel more)
    {
        _navigator = navigator;
        _keyPad = keyPad;
        _title = title;
        _icon = icon;
        _more = more;
    }

    /// <summary>
    /// Gets <see cref="NavigationPadModel"/> object
    /// </summary>
    /// <value>
    /// The NavigationPadModel object value
    /// </value>
    public NavigationPadModel Navigator
    {
        get { return _navigator; }
    }

    /// <summary>
    /// Gets <see cref="KeyPadModel"/> object
    /// </summary>
    /// <value>
    /// The KeyPadModel object value
    /// </value>
    public KeyPadModel KeyPad
    {
        get { return _keyPad; }
    }

    /// <summary>
    /// Gets the device name
    /// </summary>
    /// <value>
    /// The device name value
    /// </value>
    public string Title
    {
        get { return _title; }
    }

    /// <summary>
    /// Gets widget icon
    /// </summary>
    /// <value>
    /// The widget icon value
    /// </value>
    public IconModel Icon
    {
        get { return _icon; }
    }

    /// <summary>
    /// Gets <see cref="BaseModel"/> object
    /// </summary>
    /// <value>
    /// The BaseModel object value
    /// </value>
    public BaseModel More
    {
        get { return _more; }
    }
}
