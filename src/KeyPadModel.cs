using UnityEngine;
using System.Collections.Generic;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// KeyPadModel implementation of <see cref="BaseModel"/>
/// </summary>
public class KeyPadModel : BaseModel
{
    private IconModel _icon = null;
    private List<IconModel> _keys = new List<IconModel>(0);

    /// <summary>
    /// Initialization constructor
    /// </summary>
    /// <param name="icon">REQUIRED: the widget icon</param>
    public KeyPadModel(IconModel icon)
    {
        _icon = icon;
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
    /// Gets or sets the icon list data source for repeater icons
    /// </summary>
    /// <value>
    /// The icons.
    /// </value>
    public List<IconModel> Keys
    {
        get { return _keys; }
        set { _keys = value; }
    }

    /// <summary>
    /// Adds icon to Keys list
    /// </summary>
    /// <param name="icon">The key icon texture</param>
    public void AddKey(Texture2D icon, Vector3 iconSize, Vector3 iconOffset, Color32 iconColor,
                                       Texture2D iconSelected, Vector3 iconSelectedSize, Vector3 iconSelectedOffset, Color32 iconSelectedColor, string text, bool isSwitch = false, bool switchValue = false)
    {
        IconModel iconModel = new IconModel();
        iconModel.Init(icon, iconSize, iconOffset, iconColor, iconSelected, iconSelectedSize, iconSelectedOffset, iconSelectedColor, text, isSwitch, switchValue);
        _keys.Add(iconModel);
    }
}
