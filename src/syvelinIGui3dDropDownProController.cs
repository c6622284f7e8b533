/*
 * Contract for a drop-down list with an icon, an arrow button, an integer selected index, an item
 * count and a maximum text length. Items are added with a name plus an optional colour, texture or
 * both.
 */
using UnityEngine;


public delegate void syvelinGui3dDropDownProEvent(syvelinIGui3dDropDownProController sender);


/// <summary>
/// Item contract for a drop-down: an icon button plus a line flag.
/// </summary>
public interface syvelinIGui3dDropDownItemProController : syvelinIGui3dBaseController
{
    // Public Properties
    syvelinIGui3dButtonProController icon { get; }

    bool line { get; set; }
}
public interface syvelinIGui3dDropDownProController : syvelinIGui3dBaseController
{
    // Public Properties
    syvelinIGui3dButtonProController icon { get; }

    int selectedItem { get; set; }

    syvelinGui3dDropDownProController.EVisualItemsStyle eVisualItemsStyle { get; set; }

    int countItems { get; }

    float maxTextLength { get; }

    // Public Methods
    syvelinGui3dDropDownProController.Item GetItem(int index);

    void AddItem(string name);

    void AddItem(string name, Color color);

    /// <summary>
    /// The texture overloads take a Vector4 texture transform alongside the texture.
    /// </summary>
    void AddItem(string name, Texture2D texture, Vector4 textureTransform);

    void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform);

    void ClearAllItems();

    syvelinIGui3dButtonProController Arrow { get; }

    syvelinGui3dDropDownProEvent onSelectionChangedCallback { get; set; }

    bool keepText { get; set; }

    bool keepIcon { get; set; }
}
