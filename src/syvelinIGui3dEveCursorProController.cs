/*
 * Contract for a cursor with a colour, blink mode and texture, started, stopped or hidden
 * explicitly, whose boolean value is read through GetValue.
 */
using UnityEngine;

public delegate void syvelinIGui3dEveCursorProAnimationEvent(syvelinIGui3dEveCursorProController sender, bool value);

public interface syvelinIGui3dEveCursorProController : syvelinIGui3dBaseController
{
    // Public Properties
    Color32 colorA { get; set; }
    EBlinkType blinkMode { get; set; }
    Texture2D cursorTexture { get; set; }

    // Public Methods
    void Start();
    void Stop();
    void Hide();
    bool GetValue();
}
