/*
 * Contract for a colour picker read and written as a Color, with three change callbacks of one
 * delegate type and fixed white and black buttons.
 */
using UnityEngine;

public interface syvelinIGui3dColorController : syvelinIGui3dBaseController
{
    // Public Properties
    syvelinColorOnChangeCallback onChangeUpCallback { get; set; }
    syvelinColorOnChangeCallback onChangeDownCallback { get; set; }
    syvelinColorOnChangeCallback onChangeCallback { get; set; }

    syvelinIGui3dButtonController white { get; }
    syvelinIGui3dButtonController black { get; }

    // Public Methods
    Color GetColor();
    void SetColor(Color color);
}
