/*
 * Contract for a camera tile that takes images as Texture2D, shows and hides a loader, and exposes
 * an error flag and a camera texture. It reports destroy, click and component-click events.
 */
using UnityEngine;
using static syvelin.Eden.SceneGraph;
using syvelin.Eden;

public delegate void syvelinGui3dEveIPCameraProControllerEvent(syvelinIGui3dEveIPCameraProController sender);

public interface syvelinIGui3dEveIPCameraProController : syvelinIGui3dBaseController
{
    void setImage(Texture2D texture);
    void ShowLoader();
    void HideLoader();

    syvelinGui3dEveIPCameraProControllerEvent onDestroyCamera { get; set; }
    syvelinGui3dEveIPCameraProControllerEvent onClickCamera { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    bool loaderIsHide { get; set; }
    bool errorOnLoadCamera { get; }

    Texture2D cameraTexture { get; }

    void HideError();

    bool IsHide       { get; set; }
    bool IsDisable    { get; set; }
    bool isTimerMode  { get; set; }

    void setIcon(IconModel icon);
}
