/*
 * Exposes a RenderTexture, per-item texture bounds through out parameters, and an Update hook.
 */
using UnityEngine;

public interface syvelinIGui3dCameraBlurProController
{
    // Public Properties
    RenderTexture texture { get; }

    void ComputeTextureBounds(syvelinIGui3dItem item, out Vector2 offset, out Vector2 size);
    void Update();
}
