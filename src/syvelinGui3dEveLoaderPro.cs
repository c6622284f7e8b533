/*
 * Unity component that, on Awake, hands itself to a new loader controller, exposes it as
 * syvelinController and passes OnDestroy on to it.
 */
using UnityEngine;

public class syvelinGui3dEveLoaderPro : MonoBehaviour
{
	//internal variables
	private syvelinGui3dEveLoaderProController _controller=new syvelinGui3dEveLoaderProController();
	
	#region public declaration
	public syvelinIGui3dEveLoaderProController syvelinController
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
	
	void OnDestroy()
	{
		_controller.onDestroy();
	}
	#endregion
}
