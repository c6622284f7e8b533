/*
 * MonoBehaviour shell that owns a message box controller, hands itself to it on Awake, forwards
 * OnDestroy, and exposes it as syvelinController.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dMessageBoxPro : MonoBehaviour {

   private syvelinGui3dMessageBoxProController _controller = new syvelinGui3dMessageBoxProController();

   public syvelinIGui3dMessageBoxProController syvelinController {
   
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
