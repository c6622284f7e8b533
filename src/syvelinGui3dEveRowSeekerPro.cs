/*
 * Hosts a seeker-row controller on a Unity object and supplies two blink coroutines, one for the
 * next button's mesh and one for the previous button's. Each one lowers alpha by 10 every 0.04 s.
 * OnEnable reads the controller's value and restarts only the blink that belongs to the playing
 * direction, and only if that button's graphic is active.
 */
using UnityEngine;
using System.Collections;
using static syvelin.Eden.SceneGraph;

public class syvelinGui3dEveRowSeekerPro : MonoBehaviour 
{
	#region Data
	
	syvelinGui3dEveRowSeekerProController _controller = new syvelinGui3dEveRowSeekerProController();
	
	#endregion
	
	#region ISeekerContainer Methods / Properties	
	public syvelinIGui3dEveRowSeekerProController syvelinController	
	{ get { return _controller; } }	
	#endregion
	
	#region MonoBehaviour Methods	
	void Awake ()	
	{	
		useGUILayout = false;
		_controller.onAwake (this);	
	}		
	
	void OnDestroy ()	
	{	
		_controller.onDestroy ();	
	}
	
	#region Coroutine
	IEnumerator co_BlinkNext()	
	{		
		Color32 cl = (Color32)_controller.buttonNextMesh.color;
		
		while (true)		
		{	
			if(_controller.buttonNextMesh.color.a == 0)
				cl.a = 255;
			
			_controller.buttonNextMesh.color =  new Color32 (cl.r, cl.g, cl.b, cl.a -= 10);
			yield return new WaitForSeconds(0.04f);
		}
	}
	
	IEnumerator co_BlinkPrev()	
	{		
		Color32 cl = (Color32)_controller.buttonPrevMesh.color;
		
		while (true)		
		{	
			if(_controller.buttonPrevMesh.color.a == 0)
				cl.a = 255;
			
			_controller.buttonPrevMesh.color =  new Color32 (cl.r, cl.g, cl.b, cl.a -= 10);
			yield return new WaitForSeconds(0.04f);
		}
	}
	#endregion	
	
	void OnEnable ()
	{
		bool isPrevActive = false;
		bool isNextActive = false;
		
		// Any value other than PrevPlay or NextPlay leaves both flags false, so both blinks are
		// stopped.
		switch (_controller.GetValue ()) 
		{
			case ESeekerValue.PrevPlay:
			{
				isPrevActive = true;
				break;
			}
				
			case ESeekerValue.NextPlay:
			{
				isNextActive = true;
				break;
			}
		}
		
		if (_controller.isButtonNextGfxActive && isNextActive) 
		{
			// Stopping by name before starting keeps each button down to one blink loop.
			// StopCoroutine with a string only reaches coroutines that were started with a string,
			// as these are.
			StopCoroutine ("co_BlinkNext");
			StartCoroutine ("co_BlinkNext");
		}
		else
			StopCoroutine ("co_BlinkNext");
		
		if (_controller.isButtonPrevGfxActive && isPrevActive) 
		{
			StopCoroutine ("co_BlinkPrev");
			StartCoroutine ("co_BlinkPrev");
		}
		else
			StopCoroutine ("co_BlinkPrev");
	}
	#endregion
}
