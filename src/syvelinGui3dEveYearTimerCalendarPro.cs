/*
 * A Unity component that wraps the year timer calendar controller. Awake turns off GUILayout and
 * calls the controller's onAwake with this component, OnDestroy calls onDestroy, and other code
 * reaches the controller through the syvelinController interface property.
 */
using UnityEngine;


public class syvelinGui3dEveYearTimerCalendarPro : MonoBehaviour {
  // VARIABLES //////////////////////////////////////////////
  // FIELDS /////////////////////////////////////////////////
  private syvelinGui3dEveYearTimerCalendarProController _controller = new syvelinGui3dEveYearTimerCalendarProController();
  // PROPERTIES /////////////////////////////////////////////
  public syvelinIGui3dEveYearTimerCalendarProController syvelinController { get { return _controller; } }
  //METHODS/////////////////////////////////////////////////
  // OVERRIDE ///////////////////////////////////////////////
  void Awake () {
    // Turning off useGUILayout makes Unity skip the GUILayout layout pass for this behaviour's
    // OnGUI calls.
    useGUILayout = false;
    _controller.onAwake( this );
  }//Awake//
  void OnDestroy () {
    _controller.onDestroy();
  }//OnDestroy//

}//syvelinGui3dEveYearTimerCalendarPro//
