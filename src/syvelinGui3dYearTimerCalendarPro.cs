/*
 * A Unity component that creates its year timer calendar controller, passes itself to the
 * controller's onAwake in Awake, and forwards OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dYearTimerCalendarPro : MonoBehaviour 
{
	private syvelinGui3dYearTimerCalendarProController _controller 		= new syvelinGui3dYearTimerCalendarProController();

	public syvelinIGui3dYearTimerCalendarProController syvelinController 	{ get { return _controller; } } 

	private void Awake()
	{
		useGUILayout = false;

		_controller.onAwake(this);
	}

	private void OnDestroy()
	{
		_controller.onDestroy();
	}
}
