/*
 * Unity component that, on Awake, hands itself to a new main list controller, exposes it as
 * syvelinController and passes OnDestroy on to it.
 */
using UnityEngine;

public class syvelinGui3dEveMainListPro : MonoBehaviour
{
	//Internal stuffs

	private syvelinGui3dEveMainListProController _controller=new syvelinGui3dEveMainListProController();

	#region public declaration
	public syvelinIGui3dEveMainListProController syvelinController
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
