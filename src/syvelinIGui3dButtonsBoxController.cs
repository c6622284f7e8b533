/*
 * Contract for a box of buttons that are created, fetched and selected by integer id. It also
 * offers sizing and row-based layout queries and takes select and deselect notifications as
 * delegates. Both callback delegates share one signature, so a handler receives the button
 * controller together with its id.
 */
using UnityEngine;

public delegate void syvelinButtonsBoxDeselectCallback(syvelinIGui3dButtonController oBtn, int id);
public delegate void syvelinButtonsBoxSelectCallback(syvelinIGui3dButtonController oBtn, int id);

public interface syvelinIGui3dButtonsBoxController : syvelinIGui3dBaseController
{
    // Public Properties
    float buttonSize { get; set; }
    float spaceBetweenItems { get; set; }
    Vector3 bestFitSize { get; }
    int buttonsCount { get; }

    // Public Methods
    syvelinIGui3dButtonController CreateButton();
    syvelinIGui3dButtonController GetButton(int id);
    syvelinIGui3dButtonController SelectButton(int id);
    syvelinIGui3dButtonController GetSelectButton();
    void DeselectAll();
    float GetBestButtonSize(int maxItemsPerRow);
    void ReorderButtons(int maxItemsPerRow);
    syvelinButtonsBoxSelectCallback onSelectCallback { get; set; }
    syvelinButtonsBoxDeselectCallback onDeselectCallback { get; set; }
}
