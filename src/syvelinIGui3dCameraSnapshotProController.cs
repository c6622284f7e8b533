/*
 * Contract for a snapshot source with play, pause and stop controls, a fixed width and height, and
 * callbacks for snapshot creation, snapshot deletion and image size changes.
 */
using UnityEngine;

public interface syvelinIGui3dCameraSnapshotProController : syvelinIGui3dBaseController
{
    // Public Properties
    int width { get; }
    int height { get; }

    syvelinGui3dCameraSnapshotProEvent onSnapshotCallback { get; set; }
    syvelinGui3dCameraSnapshotProEvent onDeleteSnapshotCallback { get; set; }

    // Public Methods
    void Play();
    void Pause();
    void Stop();
    /// <summary>
    /// With no arguments it uses a scale of 1 and the Average filter mode.
    /// </summary>
    Texture2D CreateTexture2D(float scale = 1f, syvelinImageUtility.ImageFilterMode filterMode = syvelinImageUtility.ImageFilterMode.Average);
    void setVisibleArea(Vector2 size);
    bool isInPlay { get; }
    syvelinGui3dCameraSnapshotImageProEvent onImageWebCamChangeSize { get; set; }
    Texture2D GetSnapshot(bool bVisibleArea = true);
}
