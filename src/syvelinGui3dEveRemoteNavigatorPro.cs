using System.Collections;
using UnityEngine;
using syvelin;

/*!
@brief This class inherits from the MonoBehavior system and holds a syvelinGui3dEveRemoteNavigatorProController.
@details The scene designer can set the syvelinGui3dEveRemoteNavigatorPro's properties directly and the one in
the syvelinGui3dEveRemoteNavigatorProController will receive these changes at the begin 
of the application run.
*/
public class syvelinGui3dEveRemoteNavigatorPro : MonoBehaviour 
{
	/*!
		 * @brief The controller.
		 * @details Holds the syvelinGui3dEveRemoteNavigatorProController.
		 */
	private syvelinGui3dEveRemoteNavigatorProController _controller = new syvelinGui3dEveRemoteNavigatorProController();

    /// <summary>
    /// Duration in seconds of the joystick's return animation in co_InitPose.
    /// </summary>
    const float ms_init_pos_time = 0.15f;


    /*!
		 * @brief A method used to return the \ref syvelinIGui3dEveRemoteNavigatorProController "syvelinGui3dEveRemoteNavigatorProController" associated with this syvelinGui3dEveRemoteNavigatorPro.
		 */
    public syvelinIGui3dEveRemoteNavigatorProController syvelinController { get { return _controller; } }


    /*!
      * @brief This method is called in the Awake MonoBehavior method.
      * @details Used to perform any initialisation that must be carried out after the program thread has resumed, for example to obtain any required resources.
      */
    void Awake()
	{
		// performance issue - disable Unity3D Update call
		useGUILayout = false;
		_controller.onAwake(this);
	}


    /*!
      * @brief This method is called in the OnDestroy MonoBehavior method.      
      */
	void OnDestroy()
    {
		_controller.onDestroy();
    }


    /// <summary>
    /// Moves the joystick back to the centre of the item and keeps its z. The target is ((W - w) /
    /// 2, -(H - h) / 2), so a 4 x 4 item with a 2 x 2 joystick gives (1, -1).
    /// </summary>
    IEnumerator co_InitPose()
    {
        float time = 0.0f;
        float delta = 0;
        Vector3 startPos = _controller.joystick.item.transform.localPosition;

        // Vector3.Lerp clamps delta to 1, so the frame that passes 1 lands exactly on the target
        // and ends the loop.
        while (delta <= 1)
        {
            time += Time.deltaTime;
            delta = time / ms_init_pos_time;

            _controller.joystick.item.transform.localPosition = Vector3.Lerp(startPos, new Vector3((_controller.item.size.x - _controller.joystick.item.size.x) / 2.0f, -(_controller.item.size.y - _controller.joystick.item.size.y) / 2.0f, _controller.joystick.item.transform.localPosition.z), delta);
            yield return null;
        }

        yield return null;
    }
    

    /// <summary>
    /// Sends the command at once, then repeats it every getCommandTime seconds while that time is
    /// positive, until the coroutine is stopped. The callback is checked for null before each send.
    /// </summary>
    IEnumerator co_SendCommand(ENavigatorCommand command)
    {
        if (_controller.onCommandCallback != null)
        {
            _controller.onCommandCallback(_controller, command);
        }

        yield return new WaitForSeconds(_controller.getCommandTime(command));

        if (_controller.getCommandTime(command) > 0.0f)
        {
            while (true)
            {
                if (_controller.onCommandCallback != null)
                {
                    _controller.onCommandCallback(_controller, command);
                }

                yield return new WaitForSeconds(_controller.getCommandTime(command));
            }
        }
    }
}
