using System.Collections;
using System;
using UnityEngine;

public class syvelinGui3dEveCountdownPro : MonoBehaviour
{
    // === PRIVATE ===
    private syvelinGui3dEveCountdownProController _controller = new syvelinGui3dEveCountdownProController();

    public syvelinIGui3dEveCountdownProController syvelinController { get { return _controller; } }

    /**
    * @brief Called when script instance is being loaded
    */
    private void Awake() 
    {
        // unity < 4.6
        useGUILayout = false;

        _controller.onAwake(this);
    }

    /**
    * @brief This function is called when the MonoBehaviour will be destroyed.
    */
    private void OnDestroy()
    {
        _controller.onDestroy();
    }	

    /// <summary>
    /// Countdown coroutine
    /// </summary>
    IEnumerator co_Tick(TimeSpan time) 
	{
        TimeSpan _time = time;
        while (_time != TimeSpan.Zero) 
        {
            _time = _time.Subtract(new TimeSpan(0,0,1));
            _controller.setTime(_time, false);
            yield return new WaitForSeconds(1);
        }

        if ( _controller.onEndTime != null ) _controller.onEndTime(_controller);
    }
}
