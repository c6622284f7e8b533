/*
 * MonoBehaviour shell that owns a numeric pad controller, hands itself to it on Awake, forwards
 * OnDestroy, and exposes it as syvelinController.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dNumericPadPro : MonoBehaviour {

   private syvelinGui3dNumericPadProController _controller = new syvelinGui3dNumericPadProController();

   public syvelinIGui3dNumericPadProController syvelinController {
   
       get { return _controller; }
   }


   private void Awake() {

	  useGUILayout = false;
	  _controller.onAwake(this);
   }
    
   private void OnDestroy() {

	  _controller.onDestroy();
   }
}
