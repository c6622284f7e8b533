/*
 * Hosts a scenario-row controller on a Unity object and provides the co_Blink coroutine that the
 * controller starts by name on this behaviour. OnEnable restarts blinking when the scenario
 * graphic is active and its value is set, because Unity ends a behaviour's coroutines when its
 * object is deactivated.
 */
using UnityEngine;
using System.Collections;
using static syvelin.Eden.SceneGraph;

public class syvelinGui3dEveRowScenarioPro : MonoBehaviour
{
	#region Data

	syvelinGui3dEveRowScenarioProController _controller = new syvelinGui3dEveRowScenarioProController();

	#endregion
	
	#region ISeekerContainer Methods / Properties
	
	public syvelinIGui3dEveRowScenarioProController syvelinController
	{
		get { return _controller; }
	}
	
	#endregion
	
	#region MonoBehaviour Methods
	
	void Awake ()
	{
		useGUILayout = false;
		_controller.onAwake (this);	
	}

	void OnEnable ()
	{
		if (_controller.isScenarioGfxActive && _controller.GetValue ()) 
		{
			StopAllCoroutines();
			StartCoroutine ("co_Blink");
		}
		else
			StopAllCoroutines();
	}
	
	void OnDestroy ()
	{
		_controller.onDestroy ();	
	}

	#region Coroutine

	IEnumerator co_Blink()
	{
		Color32 cl = (Color32)_controller.scenarioMesh.color;
		
		while (true)
		{
			if(_controller.scenarioMesh.color.a == 0)
				cl.a = 255;
			
			// Alpha drops by 10 on the local copy cl every 0.04 s, and it goes back to 255 once
			// the mesh alpha reads zero; RGB stays as it was when the loop started.
			_controller.scenarioMesh.color =  new Color32 (cl.r, cl.g, cl.b, cl.a -= 10); 
			yield return new WaitForSeconds(0.04f);
		}
	}

	#endregion

	#endregion
	
}	
