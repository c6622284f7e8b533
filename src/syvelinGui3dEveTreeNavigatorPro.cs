/*
 * A Unity component that hands its lifecycle to a controller object, which exists from
 * construction through the field initializer. Awake turns off GUILayout and passes the component
 * to the controller's onAwake. OnDestroy forwards to onDestroy, and the controller is exposed only
 * through its interface.
 */
using UnityEngine;

public class syvelinGui3dEveTreeNavigatorPro : MonoBehaviour {
  // VARIABLES //////////////////////////////////////////////
  // FIELDS /////////////////////////////////////////////////
  private syvelinGui3dEveTreeNavigatorProController _controller = new syvelinGui3dEveTreeNavigatorProController();
  // PROPERTIES /////////////////////////////////////////////
  public syvelinIGui3dEveTreeNavigatorProController syvelinController  { get { return _controller; } }
  // METHODS ////////////////////////////////////////////////
  // IN_CLASS ///////////////////////////////////////////////
  // OVERRIDE ///////////////////////////////////////////////
  void Awake() {
    // Turning off useGUILayout makes Unity skip the GUILayout layout pass for this behaviour's
    // OnGUI calls.
    useGUILayout = false;
    // The controller receives this component as its owner and builds its items from the
    // component's game object.
    _controller.onAwake( this );
  }//Awake//
  void OnDestroy() {
    _controller.onDestroy();
  }//OnDestroy//
}//syvelinGui3dEveTreeNavigatorPro//
