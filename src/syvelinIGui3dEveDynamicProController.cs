/*
 * Contract for a row-based drop-down with the same item overloads and Item lookup as the drop-down
 * contract. It adds an underlying row, a component click callback, and visibility, read-only,
 * disabled and timer flags.
 */
using syvelin;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public delegate void syvelinGui3dEveDynamicProEvent(syvelinIGui3dEveDynamicProController sender);

public interface syvelinIGui3dEveDynamicProController : syvelinIGui3dBaseController
{
    // Public Properties
    int selectedItem { get; set; }
    int countItems { get; }

    /// <summary>
    /// Disabling the arrow is declared apart from DisableAllInteraction and the IsDisable flag;
    /// nothing in this contract links them.
    /// </summary>
    void DisableDropDownArrow(bool disable);

    // Public Methods
    void ClearAllItems();
    void AddItem(string name);
    void AddItem(string name, Color color);
    void AddItem(string name, Texture2D texture, Vector4 textureTransform);
    void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform);

    void DisableAllInteraction(bool value);

    syvelinGui3dDropDownProController.Item GetItem(int index);

    syvelinGui3dEveDynamicProEvent onSelectionChangedCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }

    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool isReadOnly { get; set; }

    bool IsHide { get; set; }
    bool IsDisable { get; set; }

    bool useTimerUI { get; set; }
    bool isTimerMode { get; set; }
}
