/*
 * MonoBehaviour wrapper that owns a controller created with the component, turns off GUILayout,
 * forwards Awake and OnDestroy to the controller and exposes it through an interface-typed
 * property.
 */
using UnityEngine;

public class syvelinGui3dEveAxisPro : MonoBehaviour
{
    private void Awake ()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }


	public syvelinIGui3dEveAxisProController syvelinController
	{
		get
		{
			return _controller;
		}
	}




	syvelinGui3dEveAxisProController _controller = new syvelinGui3dEveAxisProController();
}
