/*
 * MonoBehaviour wrapper that owns an edit-mode controller, turns off GUILayout, forwards Awake and
 * OnDestroy to it and exposes it through an interface property.
 */
using UnityEngine;

public class syvelinGui3dEveEditModePro : MonoBehaviour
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


	public syvelinIGui3dEveEditModeProController syvelinController
	{
		get
		{
			return _controller;
		}
	}




	syvelinGui3dEveEditModeProController _controller = new syvelinGui3dEveEditModeProController();
}
