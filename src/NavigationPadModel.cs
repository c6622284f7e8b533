using syvelin.Unity;
using syvelin.Unity.Gui;

using UnityEngine;

using static syvelin.Eden.SceneGraph;

/// <summary>
/// NavigationPadModel model
/// </summary>
public class NavigationPadModel
{
    private IconModel _up = null;
    private IconModel _down = null;
    private IconModel _left = null;
    private IconModel _right = null;
    private IconModel _Ok = null;
    private IconModel _F1 = null;
    private IconModel _F2 = null;
    private IconModel _F3 = null;
    private IconModel _F4 = null;

    private IconModel _icon = null;

    private IconModel _preset0 = null;
    private IconModel _preset1 = null;
    private IconModel _preset2 = null;
    private IconModel _preset3 = null;
    private IconModel _preset4 = null;
    private IconModel _preset5 = null;

    /// <summary>
    /// Initialization constructor
    /// </summary>
    public NavigationPadModel()
    {
    }

    /// <summary>
    /// Gets widget icon
    /// </summary>
    /// <value>
    /// The widget icon
    /// </value>
    public IconModel Icon
    {
        get { return _icon; }
    }

    /// <summary>
    /// Gets up btn icon
    /// </summary>
    /// <value>
    /// The up btn icon
    /// </value>
    public IconModel Up
    {
        get { return _up; }
    }

    /// <summary>
    /// Gets down btn icon
    /// </summary>
    /// <value>
    /// The down btn icon
    /// </value>
    public IconModel Down
    {
        get { return _down; }
    }

    /// <summary>
    /// Gets left btn icon
    /// </summary>
    /// <value>
    /// The left btn icon
    /// </value>
    public IconModel Left
    {
        get { return _left; }
    }

    /// <summary>
    /// Gets Right btn icon
    /// </summary>
    /// <value>
    /// The Right btn icon
    /// </value>
    public IconModel Right
    {
        get { return _right; }
    }

    /// <summary>
    /// Gets ok btn icon
    /// </summary>
    /// <value>
    /// The ok btn icon
    /// </value>
    public IconModel Ok
    {
        get { return _Ok; }
    }

    /// <summary>
    /// Gets F1 btn icon
    /// </summary>
    /// <value>
    /// The F1 btn icon
    /// </value>
    public IconModel F1
    {
        get { return _F1; }
    }

    /// <summary>
    /// Gets F2 btn icon
    /// </summary>
    /// <value>
    /// The F2 btn icon
    /// </value>
    public IconModel F2
    {
        get { return _F2; }
    }

    /// <summary>
    /// Gets F3 btn icon
    /// </summary>
    /// <value>
    /// The F3 btn icon
    /// </value>
    public IconModel F3
    {
        get { return _F3; }
    }

    /// <summary>
    /// Gets F4 btn icon
    /// </summary>
    /// <value>
    /// The F4 btn icon
    /// </value>
    public IconModel F4
    {
        get { return _F4; }
    }

    /// <summary>
    /// Gets preset0 btn icon
    /// </summary>
    /// <value>
    /// The preset 0 btn icon
    /// </value>
    public IconModel Preset1
    {
        get { return _preset0; }
    }

    /// <summary>
    /// Gets preset1 btn icon
    /// </summary>
    /// <value>
    /// The preset 1 btn icon
    /// </value>
    public IconModel Preset2
    {
        get { return _preset1; }
    }

    /// <summary>
    /// Gets preset2 btn icon
    /// </summary>
    /// <value>
    /// The preset 2 btn icon
    /// </value>
    public IconModel Preset3
    {
        get { return _preset2; }
    }

    /// <summary>
    /// Gets preset3 btn icon
    /// </summary>
    /// <value>
    /// The preset 3 btn icon
    /// </value>
    public IconModel Preset4
    {
        get { return _preset3; }
    }

    /// <summary>
    /// Gets preset4 btn icon
    /// </summary>
    /// <value>
    /// The preset 4 btn icon
    /// </value>
    public IconModel Preset5
    {
        get { return _preset4; }
    }

    /// <summary>
    /// Gets preset5 btn icon
    /// </summary>
    /// <value>
    /// The preset 5 btn icon
    /// </value>
    public IconModel Preset6
    {
        get { return _preset5; }
    }

    public void Init(IconModel up, IconModel down, IconModel left, IconModel right, IconModel ok,
                     IconModel F1, IconModel F2, IconModel F3, IconModel F4,
                     IconModel Preset1, IconModel Preset2, IconModel Preset3,
                     IconModel Preset4, IconModel Preset5, IconModel Preset6,
                     IconModel icon)
    {
        _up = up;
        _down = down;
        _left = left;
        _right = right;
        _Ok = ok;
        _F1 = F1;
        _F2 = F2;
        _F3 = F3;
        _F4 = F4;
        _icon = icon;

        _preset0 = Preset1;
        _preset1 = Preset2;
        _preset2 = Preset3;
        _preset3 = Preset4;
        _preset4 = Preset5;
        _preset5 = Preset6;
    }
}
