using UnityEngine;

/// <summary>
/// Thin MonoBehaviour wrapper. All state and logic live in the controller, and this class only
/// forwards Unity's Awake and OnDestroy to it.
/// </summary>
public class syvelinGui3dEveChronothermostatSliderPro : MonoBehaviour
{
    private syvelinGui3dEveChronothermostatSliderProController _controller = new syvelinGui3dEveChronothermostatSliderProController();

    public syvelinIGui3dEveChronothermostatSliderProController syvelinController { get { return _controller; } }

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
}
