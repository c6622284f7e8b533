using UnityEngine;
using syvelin;

/*!
@brief This class inherits from the MonoBehavior system and holds a syvelinGui3dEveRemoteControlRowProController.
@details The scene designer can set the syvelinGui3dEveRemoteControlRowPro's properties directly and the one in
the syvelinGui3dEveRemoteControlRowProController will receive these changes at the begin 
of the application run.
*/
public class syvelinGui3dEveRemoteControlRowPro : MonoBehaviour 
{
	/*!
		 * @brief The controller.
		 * @details Holds the syvelinGui3dEveRemoteControlRowProController.
		 */
	private syvelinGui3dEveRowRemoteControlProController _controller = new syvelinGui3dEveRowRemoteControlProController();


    /*!
		 * @brief A method used to return the \ref syvelinIGui3dEveRowRemoteControlProController "syvelinGui3dEveRemoteControlProController" associated with this syvelinGui3dEveRemoteControlRowPro.
		 */
    public syvelinIGui3dEveRowRemoteControlProController syvelinController { get { return _controller; } }


    /*!
      * @brief This method is called in the Awake MonoBehavior method.
      * @details Used to perform any initialisation that must be carried out after the program thread has resumed, for example to obtain any required resources.
      */
    void Awake()
	{
		// performance issue - disable Unity3D Update call
		useGUILayout = false;
		// Builds the row and its remote button on this GameObject. The controller's item, text and
		// zHeight are valid only after this call.
		_controller.onAwake(this);
	}


    /*!
      * @brief This method is called in the OnDestroy MonoBehavior method.      
      */
	void OnDestroy()
    {
		// Only the base row is terminated here. The remote button is a child of the row item's
		// transform.
		_controller.onDestroy();
    }
}
