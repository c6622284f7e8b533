/*
 * Contract for a colour picker that exposes the current colour both as a Color and as hue,
 * saturation and brightness, and can be set either way. It also stores preset colours by integer
 * id.
 */
using UnityEngine;

public delegate void syvelinGui3dColorProEvent(syvelinIGui3dColorProController sender, Color color);
public delegate void syvelinGui3dColorProPresetEvent(syvelinIGui3dColorProController sender, int id, Color color);

public interface syvelinIGui3dColorProController : syvelinIGui3dBaseController
{
    // Public Properties
    Color color { get; }
    float hue { get; }
    float saturation { get; }
    float brightness { get; }

    // Public Methods
    void SetColor(Color color);
    void SetHSB(float h, float s, float b);
    void SetPresetColor(int id, Color color);

    syvelinGui3dColorProEvent onColorChangeCallback { get; set; }
    syvelinGui3dColorProPresetEvent onColorPresetChangeCallback { get; set; }
}
