/*
 * Unity component that creates a password message box controller with the object, passes itself to
 * that controller in Awake and forwards OnDestroy so the controller can tear down its graphics.
 */
using UnityEngine;

public class syvelinGui3dPasswordMessageBoxPro : MonoBehaviour
{
    #region Public Properties
    public syvelinIGui3dPasswordMessageBoxProController syvelinController { get { return _controller; } }
    #endregion

    #region Private Variables
    syvelinGui3dPasswordMessageBoxProController _controller = new syvelinGui3dPasswordMessageBoxProController();
    #endregion

    #region Public Methods
    #endregion

    #region Private Methods
        void Awake()
        {
            useGUILayout = false; 	
            _controller.onAwake(this); 
        }

        void OnDestroy()
        {
            _controller.onDestroy();
        }
	#endregion
}
