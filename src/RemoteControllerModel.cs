using System.Collections.Generic;

/// <summary>
/// RemoteControllerModel model
/// </summary>
public class RemoteControllerModel
{

    private List<MultimediaDeviceModel> _multimediaDevices = new List<MultimediaDeviceModel>(0);

    /// <summary>
    /// Initialization constructor
    /// </summary>
    public RemoteControllerModel()
    {
    }

    /// <summary>
    /// Gets multimedia devices
    /// </summary>
    /// <value>
    /// The multimedia devices.
    /// </value>
    public List<MultimediaDeviceModel> multimediaDevices
    {
        // Returns the live list, so callers can modify it directly.
        get { return _multimediaDevices; }
    }

    /// <summary>
    /// Initializes the multimedia devices list
    /// </summary>
    public void Init()
    {
        // Replaces the list rather than clearing it, so earlier devices are dropped and lists
        // previously read from multimediaDevices stop seeing later additions.
        _multimediaDevices = new List<MultimediaDeviceModel>();
    }

    /// <summary>
    /// Adds device to multimediaDevices list
    /// </summary>
    /// <param name="multimediaDevice"><see cref="MultimediaDeviceModel"/>.</param>
    public void AddMultimediaDevice(MultimediaDeviceModel multimediaDevice)
    {
        // Null and duplicate devices are accepted unchecked.
        _multimediaDevices.Add(multimediaDevice);
    }
}
