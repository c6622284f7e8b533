using UnityEngine;

using Application = UnityEngine.Application;

/// <summary>
/// slider...
/// </summary>
/// <description>
/// Slider serves as a slider which can be grabbed and modified and sends callbacks when being modified.
/// </description>
public class syvelinGui3dSlider : MonoBehaviour {
    // data...
    private syvelinGui3dSliderController _controller = new syvelinGui3dSliderController();

    // auto properties...
    public syvelinIGui3dSliderController syvelinController { get { return _controller; } }

    // callback routines...
    // Awake
    private void Awake() {
        // Turns off the layout pass Unity runs before OnGUI calls on this behaviour; this class
        // draws nothing through OnGUI.
        useGUILayout = false;
        // Runs in Awake so the controller is bound to this object before any Start.
        _controller.onAwake(gameObject);
    }

    // OnDestroy
    private void OnDestroy() {
        // Paired with onAwake above.
        _controller.onDestroy();
    }
    
    // Use this for initialization
    private void Start() {
    }
    
    // Update is called once per frame
    private void Update () {
    }
    
    // enable
    private void OnEnable() {
    }
    
    // disable
    private void OnDisable() {
    }
}
