/*
 * Drives a recording bar controller; each time the component is enabled while active in the
 * hierarchy, it restarts a coroutine that pulses the bar from colorA toward colorB.
 */
using UnityEngine;
using System.Collections.Generic;


public class syvelinGui3dEveRecordingBarPro : MonoBehaviour
{
	//internal variables
	private syvelinGui3dEveLogBarProController _controller=new syvelinGui3dEveLogBarProController();
	
	#region public declaration
	public syvelinIGui3dEveLogBarProController syvelinController
	{
		get
		{
			return _controller;
		}
	}
	#endregion
	
	#region lifeCycle
	void Awake()
	{
		useGUILayout=false;
		_controller.onAwake(this);
	}
	
	void OnEnable()
	{
		// Stopping the coroutines first keeps two blink loops from running at once when the
		// component is enabled again.
		if(_controller.item.gameObject.activeInHierarchy)
		{

			_controller.item.mesh.color=_controller.colorA;
			StopAllCoroutines();	
			StartCoroutine("co_Blink");
		}
		else
		{
			StopAllCoroutines();
			_controller.item.mesh.color=_controller.colorA;
		}
	}
	
	void OnDestroy()
	{
		_controller.onDestroy();
	}
	
	System.Collections.IEnumerator co_Blink()
	{
		Color32 clStart = (Color32)_controller.colorA;
		float delta = 0;
		if(_controller.isAnimated)
		{
			while(true)
			{
				// delta runs from 0 to 1 over three seconds, and sin(delta*pi) rises to 1 at 1.5
				// seconds and falls back, so the colour pulses once every three seconds; for
				// example, delta 0.5 gives pure colorB.
				delta += Time.deltaTime / 3f ;
				float lerp =Mathf.Sin(delta * Mathf.PI) ;
				if(delta >= 1)
				{
					delta = 0;
				}
				_controller.item.mesh.color = Color.Lerp (clStart , _controller.colorB , lerp);
				_controller.text.Update();
				yield return null ;
			}
		}
		else
		{
			_controller.item.mesh.color = _controller.colorA;
		}
	}
	#endregion
}
