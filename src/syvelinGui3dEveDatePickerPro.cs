/*
 * Hosts the date picker controller on a GameObject: Awake turns GUI layout off and hands this
 * component to the controller's onAwake, and OnDestroy forwards to the controller's onDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveDatePickerPro: MonoBehaviour
{

    private syvelinGui3dEveDatePickerProController _controller = new syvelinGui3dEveDatePickerProController();
    //=====================================================

    public syvelinIGui3dEveDatePickerProController syvelinController {
        get { return _controller; }
    } //Fim do Get syvelinController


    private void Awake() {
        useGUILayout = false;
        _controller.onAwake( this );
    }


    private void OnDestroy() {
        _controller.onDestroy();
    } //Fim do OnDestroy

    
}
