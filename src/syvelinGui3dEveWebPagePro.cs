/*
 * Unity component that creates a web page controller and forwards its own Awake and OnDestroy to
 * that controller's onAwake and onDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveWebPagePro : MonoBehaviour
{
	private syvelinGui3dEveWebPageProController _controller = new syvelinGui3dEveWebPageProController();

	public syvelinIGui3dEveWebPageProController syvelinController
	{
		get
		{
			return this._controller;
		}
	}

	private void Awake()
	{
		// Turns off Unity's OnGUI layout pass for this component before the controller's onAwake
		// runs.
		base.useGUILayout = false;
		this._controller.onAwake(this);
	}

	private void OnDestroy()
	{
		this._controller.onDestroy();
	}
}
