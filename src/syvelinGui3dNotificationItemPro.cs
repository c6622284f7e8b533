/*
 * Unity component that hosts a notification item controller and owns the three coroutines that
 * controller starts by name. co_InitPose slides the item back to its initial x while easing
 * transparency to 0. co_ExitLeft and co_ExitRight slide the item off one side and then raise
 * onDeleteItem. Awake passes this behaviour to the controller, which is why the coroutines have to
 * live on this class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class syvelinGui3dNotificationItemPro : MonoBehaviour
{
    #region Public Properties

    public syvelinIGui3dNotificationItemProController syvelinController
	{
        get { return _controller; }
    }
	
    #endregion

	#region Private Variables

    syvelinGui3dNotificationItemProController _controller = new syvelinGui3dNotificationItemProController();

    /// <summary>
    /// Duration in seconds of the slide back to rest; the exit slides use the shorter 0.05 s.
    /// </summary>
    private float ms_init_pos_time = 0.15f;
    private float ms_exit_time = 0.05f;
    
    #endregion
	
    #region Public Methods
    #endregion
    
    #region Private Methods
    
        IEnumerator co_InitPose()
        {
            float time = 0;
            float delta = 0;
            
            Vector3 startPos = _controller.item.transform.localPosition;
            
            // The loop runs while delta <= 1, so its last pass may use a delta slightly above 1;
            // Vector3.Lerp clamps that to the target.
            while (delta <= 1.0f)
            {
                time += Time.deltaTime;
                delta = time / ms_init_pos_time;
                // Only x is animated; y and z are read from the current position each frame, so
                // they stay where they are.
                _controller.item.transform.localPosition = Vector3.Lerp(startPos, new Vector3(_controller.initPosition.x,_controller.item.transform.localPosition.y,_controller.item.transform.localPosition.z), delta);

                float transparency = delta;

                if (transparency > 1) transparency = 1;
                else if (transparency < 0) transparency = 0;

                // Each frame moves transparency toward 0 by a growing share of the remaining gap,
                // and it reaches exactly 0 once the clamped delta hits 1.
                _controller.item.transparency = Mathf.Lerp(_controller.item.transparency, 0, transparency);

                yield return null;

            }

            yield return null;
        }

        IEnumerator co_ExitLeft()
        {
            float time = 0;
            float delta = 0;

            Vector3 startPos = _controller.item.transform.localPosition;

            while (delta <= 1.0f)
            {
                time += Time.deltaTime;
                delta = time / ms_exit_time;
                // The target x is minus the item width, so the item ends fully left of the origin.
                _controller.item.transform.localPosition = Vector3.Lerp(startPos, new Vector3(-_controller.item.size.x, _controller.item.transform.localPosition.y, _controller.item.transform.localPosition.z), delta);
                yield return null;
            }
            // The delete callback fires only after the slide has finished.
            if (_controller.onDeleteItem != null)
            {
                _controller.onDeleteItem(_controller);
            }
            yield return null;
        }
        IEnumerator co_ExitRight()
        {
            float time = 0;
            float delta = 0;

            Vector3 startPos = _controller.item.transform.localPosition;

            while (delta <= 1.0f)
            {
                time += Time.deltaTime;
                delta = time / ms_exit_time;
                // The target x is the item width plus twice the initial x.
                _controller.item.transform.localPosition = Vector3.Lerp(startPos, new Vector3(_controller.item.size.x + _controller.initPosition.x * 2, _controller.item.transform.localPosition.y, _controller.item.transform.localPosition.z), delta);
                yield return null;
            }
            if (_controller.onDeleteItem != null)
            {
                _controller.onDeleteItem(_controller);
            }
            yield return null;
        }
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
