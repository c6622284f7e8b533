using UnityEngine;

public class syvelinGui3dEveSchedulerPro :
        MonoBehaviour
    {
    #region Private Members
    syvelinGui3dEveSchedulerProController _controller = new syvelinGui3dEveSchedulerProController ();
    #endregion

    #region Properties Accessor

    /// <summary>
    /// Exposes the controller through its interface only.
    /// </summary>
    public syvelinIGui3dEveSchedulerProController syvelinController
        {
        get
            {
            return _controller;
            }
        }

    #endregion

    #region Unity callback
    /// <summary>
    ///  Called when the script instance is being loaded.
    /// </summary>
    void Awake ()
        {
        // Turning this off skips Unity's GUI layout pass for this behaviour.
        useGUILayout = false;
        // The controller is set up in Awake, so it is ready before other scripts' Start runs.
        _controller.onAwake (this);
        }

    /// <summary>
    ///  Called when the object is destoyed.
    /// </summary>
    void OnDestroy ()
        {
        _controller.onDestroy ();
        }
    #endregion

    }
