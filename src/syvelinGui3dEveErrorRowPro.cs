/*
 * MonoBehaviour wrapper that owns an error-row controller, turns off GUILayout, forwards Awake and
 * OnDestroy to it and exposes it through an interface property.
 */
using UnityEngine;

public class syvelinGui3dEveErrorRowPro : MonoBehaviour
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


	public syvelinIGui3dEveErrorRowProController syvelinController
	{
		get
		{
			return _controller;
		}
	}




	syvelinGui3dEveErrorRowProController _controller = new syvelinGui3dEveErrorRowProController();
}
