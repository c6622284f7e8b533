/*
 * Unity component that owns a tuner controller, exposes it through its interface and forwards
 * Awake and OnDestroy to it. Two coroutines, once started, wait one second and then step the
 * controller's value down or up by its increment every 0.1 s until they are stopped.
 */
using System.Collections.Generic;
using UnityEngine;

using syvelin.Unity.Gui;
using System.Collections;


public class syvelinGui3dEveRowTunerPro : MonoBehaviour
{
	private syvelinGui3dEveRowTunerProController    _controller = new syvelinGui3dEveRowTunerProController();
	
	
	public syvelinIGui3dEveRowTunerProController syvelinController
	{
		get { return _controller; }
	}
	//-----------------------------------

	void Awake()
	{
		// Turns off Unity's GUI layout pass for OnGUI on this component.
		useGUILayout	= false;
		_controller.onAwake(this);
	}
	//-----------------------------------

	void OnDestroy()
	{
		_controller.onDestroy();
	}
	//-----------------------------------
	// Coroutine test to auto decrement/increment the input text
	IEnumerator co_Decrement()
	{
		yield return new WaitForSeconds(1);

		while(true)
	    {
			double d = _controller.GetValue();
			d -= _controller.increment;
			_controller.SetValue(d);
			yield return new WaitForSeconds(0.1f);
	    }
	}
	//------------------------------

	IEnumerator co_Increment()
	{
		yield return new WaitForSeconds(1);

		while(true)
	    {
			double d = _controller.GetValue();
			d += _controller.increment;
			_controller.SetValue(d);
			yield return new WaitForSeconds(0.1f);
	    }
	}
}
