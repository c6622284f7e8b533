/*
 * Drives a blinking cursor by running one of two endless coroutines on this MonoBehaviour. The
 * paired controller created here also starts and stops these coroutines by method name, through
 * the behaviour it receives in Awake. OnEnable restarts the blink that matches the controller's
 * blink mode when the item is active in the hierarchy and the controller reports an animation
 * running; otherwise it stops all coroutines.
 */
using UnityEngine;
using System.Collections;

public class syvelinGui3dEveCursorPro: MonoBehaviour {

	private syvelinGui3dEveCursorProController _controller = new syvelinGui3dEveCursorProController();
	//=====================================================

	public syvelinIGui3dEveCursorProController syvelinController {
		get { return _controller; }
	} //Fim do Get syvelinController


	private void Awake() {
		useGUILayout = false;
		_controller.onAwake( this );
	}


	private void OnEnable() {
		if (_controller.item.gameObject.activeInHierarchy && _controller.GetValue()) {
			switch (_controller.blinkMode) {
			case EBlinkType.Normal: 
				// Each case stops the existing coroutines on this component first, so a new blink
				// loop never runs alongside an earlier one here.
				StopAllCoroutines (); 
				StartCoroutine ("co_BlinkNormal", 0.5f); 
				break;

			case EBlinkType.NormalRapid: 
				StopAllCoroutines (); 
				StartCoroutine ("co_BlinkNormal", 0.3f); 
				break;

			case EBlinkType.NormalSlow: 
				StopAllCoroutines (); 
				StartCoroutine ("co_BlinkNormal", 0.7f); 
				break;
                
			case EBlinkType.Fade: 
				StopAllCoroutines (); 
				StartCoroutine ("co_BlinkFade", 0.07f); 
				break;
   
			case EBlinkType.FadeRapid: 
				StopAllCoroutines (); 
				StartCoroutine ("co_BlinkFade", 0.04f); 
				break;
                
			case EBlinkType.FadeSlow: 
				StopAllCoroutines (); 
				StartCoroutine ("co_BlinkFade", 0.09f); 
				break;
                
			}
		} else {
			StopAllCoroutines ();
		}//Fim do if

	} //Fim do OnEnable


	private void OnDestroy() {
		_controller.onDestroy();
	} //Fim do OnDestroy




	/// <summary>
	/// Toggles the mesh alpha between 0 and the alpha read when the loop began, once every speed
	/// seconds. The first pass only waits, so with speed 0.5 the cursor stays as it was for 0.5 s,
	/// then hides, then shows again. If the starting alpha is 0, both branches resolve to 0 and the
	/// cursor stays hidden.
	/// </summary>
	private IEnumerator co_BlinkNormal(float speed) {

		Color cl = _controller.item.mesh.color; 
		float tmpAlpha = cl.a;
		bool first = true;

		while (true) {
            
			if (first == false) {
				if (_controller.item.mesh.color.a == 0.0f) {
					cl.a = tmpAlpha;
				} else if (_controller.item.mesh.color.a == tmpAlpha) {
					cl.a = 0f;
				}
				_controller.item.mesh.color = new Color(cl.r, cl.g, cl.b, cl.a);
			} else {
				first = false;
			}

			yield return new WaitForSeconds (speed);
		}
        
	} //Fim do co_BlinkNormal

	/// <summary>
	/// Lowers alpha by 20, as a byte, every speed seconds, continuing from the value kept in cl,
	/// for example 255, 235, 215. When the mesh alpha reads exactly 0, cl.a is first set back to
	/// 255 before the decrement.
	/// </summary>
	private IEnumerator co_BlinkFade(float speed) {

		Color32 cl = (Color32)_controller.item.mesh.color;

		while (true) {
			if (_controller.item.mesh.color.a == 0.0f) {
				cl.a = 255;
			}

			_controller.item.mesh.color = new Color32 (cl.r, cl.g, cl.b, cl.a -= 20);
			yield return new WaitForSeconds (speed);
		}
        
	} //Fim do co_BlinkFade
}
