/*
 * Unity component that creates a monitor controller with the object, hands itself to that
 * controller in Awake and forwards OnDestroy, so the controller builds and releases its own
 * graphics.
 */
using UnityEngine;

public class syvelinGui3dEveMonitorPro : MonoBehaviour
{
    #region Public Properties
    
    public syvelinIGui3dEveMonitorProController syvelinController 
	{
        get { return _controller; }
    }
	
	#endregion	
	
    #region Private Variables
 		syvelinGui3dEveMonitorProController _controller = new syvelinGui3dEveMonitorProController();
    #endregion
	
    #region Public Methods
    #endregion
    
    #region Private Methods
        void Awake()
        {
            // GUI layout is turned off before the controller is set up.
            useGUILayout  = false;	
            _controller.onAwake(this); 
        }
        void OnDestroy()
        {
            _controller.onDestroy();

        }
    #endregion
}
