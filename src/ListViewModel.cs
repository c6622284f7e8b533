using System.Collections.Generic;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// ListViewModel implementation of <see cref="BaseModel"/>
/// </summary>
public class ListViewModel : BaseModel
{
    private IconModel _icon = null;

    // icons model to show in UI
    private List<IconModel> _components = new List<IconModel>(0);

    // <Base> objects
    private List<Base> _componentsSceneGraph = new List<Base>(0);

    /// <summary>
    /// Initialization constructor
    /// </summary>
    /// <param name="icon">REQUIRED: the widget icon</param>
    public ListViewModel(IconModel icon)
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
    public List<IconModel> Components
    {
        get { return _components; }
        set { _components = value; }
    }

    public List<Base> componentsSceneGraph
    {
        get { return _componentsSceneGraph; }
        set { _componentsSceneGraph = value; }
    }

    /// <summary>
    /// Adds <see cref="Base"/> component to list of components
    /// </summary>
    public void AddComponentSceneGraph(Base baseComponent)
    {
        _componentsSceneGraph.Add(baseComponent);
    }

    /// <summary>
    /// Adds icon to Components list
    /// </summary>
    /// <param name="icon">The component icon texture</param>
    public void AddComponent(UnityEngine.Texture2D icon, UnityEngine.Vector3 iconSize, UnityEngine.Vector3 iconOffset, UnityEngine.Color32 iconColor,
                                       UnityEngine.Texture2D iconSelected, UnityEngine.Vector3 iconSelectedSize, UnityEngine.Vector3 iconSelectedOffset, UnityEngine.Color32 iconSelectedColor, 
                                       string text, bool isSwitch = false, bool switchValue = false)
    {
        IconModel iconModel = new IconModel();
        iconModel.Init(icon, iconSize, iconOffset, iconColor, iconSelected, iconSelectedSize, iconSelectedOffset, iconSelectedColor, text, isSwitch, switchValue);
        _components.Add(iconModel);
    }
}
