/*
 * Exposes a RenderTexture and computes per-item texture bounds through out parameters.
 */
using UnityEngine;

public interface syvelinIGui3dCameraBlurController
{
    // Public Properties
    RenderTexture texture { get; }

    void ComputeTextureBounds(syvelinIGui3dItem item, out Vector2 offset, out Vector2 size);
}
