using UnityEngine;
using syvelin;

/*!
@brief This class inherits from the MonoBehavior system and holds a syvelinGui3dEveRemoteControlButtonMatrixProController.
@details The scene designer can set the syvelinGui3dEveRemoteControlButtonMatrixPro's properties directly and the one in
the syvelinGui3dEveRemoteControlButtonMatrixProController will receive these changes at the begin 
of the application run.
*/
public class syvelinGui3dEveRemoteControlButtonMatrixPro : MonoBehaviour
{
    /*!
     * @brief The controller.
     * @details Holds the syvelinGui3dEveRemoteControlButtonMatrixProController.
     */
    private syvelinGui3dEveRemoteControlButtonMatrixProController _controller = new syvelinGui3dEveRemoteControlButtonMatrixProController();


    /*!
        * @brief A method used to return the \ref syvelinIGui3dEveRemoteControlButtonMatrixProController "syvelinGui3dEveRemoteControlButtonMatrixProController" associated with this syvelinGui3dEveRemoteControlButtonMatrixPro.
        */
    public syvelinIGui3dEveRemoteControlButtonMatrixProController syvelinController { get { return _controller; } }


    /*!
    * @brief This method is called in the Awake MonoBehavior method.
    * @details Used to perform any initialisation that must be carried out after the program thread has resumed, for example to obtain any required resources.
    */
    void Awake()
    {
        // performance issue - disable Unity3D Update call
        useGUILayout = false;
        // Runs in Awake so the controller builds its base item and text from this GameObject and
        // its BoxCollider before other components read syvelinController.
        _controller.onAwake(this);
    }


    /*!
      * @brief This method is called in the OnDestroy MonoBehavior method.      
      */
    void OnDestroy()
    {
        // Terminates the text and base items that onAwake created, so it relies on onAwake having
        // run.
        _controller.onDestroy();
    }
}
