/*
 * Unity component that owns a notification viewer controller, passes itself to the controller's
 * onAwake when the object wakes and forwards OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dNotificationViewerPro : MonoBehaviour
{
    #region Public Properties

    public syvelinIGui3dNotificationViewerProController syvelinController
    {
        get { return _controller; }
    }

    #endregion

    #region Private Variables

    syvelinGui3dNotificationViewerProController _controller = new syvelinGui3dNotificationViewerProController();
    
    #endregion

    #region Public Methods
    #endregion

    #region Private Methods
        void Awake()
        {
            // GUI layout is switched off before the controller builds its children.
            useGUILayout = false;  		
            _controller.onAwake(this); 
        }

        void OnDestroy()
        {
            _controller.onDestroy();
        }
    #endregion
}
