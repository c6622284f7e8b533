/*
 * Unity component that, on Awake, hands itself to a new row list view controller, exposes it as
 * syvelinController and passes OnDestroy on to it.
 */
using UnityEngine;

public class syvelinGui3dEveListViewRowPro : MonoBehaviour
{
	//internal variables

	private syvelinGui3dEveRowListViewProController _controller=new syvelinGui3dEveRowListViewProController();

	#region public declaration
	public syvelinIGui3dEveRowListViewProController syvelinController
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
