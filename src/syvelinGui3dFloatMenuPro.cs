/*
 * A Unity component whose Awake turns off GUILayout and hands itself to a floating menu
 * controller, and whose OnDestroy forwards to that controller. Other code reaches the controller
 * through the syvelinController interface property.
 */
using UnityEngine;


public class syvelinGui3dFloatMenuPro : MonoBehaviour {
  // VARIABLES //////////////////////////////////////////////
  // FIELDS /////////////////////////////////////////////////
  private syvelinGui3dFloatMenuProController _controller = new syvelinGui3dFloatMenuProController();
  // PROPERTIES /////////////////////////////////////////////
  public syvelinIGui3dFloatMenuProController syvelinController { get { return _controller; } }
  // METHODS ////////////////////////////////////////////////
  // IN_CLASS ///////////////////////////////////////////////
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
}//syvelinGui3dFloatMenuPro//
