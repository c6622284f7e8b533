/*
 * Unity component that creates a date-picker row controller with each instance, forwards Awake to
 * its onAwake with itself and OnDestroy to its onDestroy, and exposes the controller only through
 * its interface.
 */
using UnityEngine;

using syvelin.Unity;
using static syvelin.Utility;

//******************************************************************************
public class syvelinGui3dEveRowDatePickerPro : MonoBehaviour 
{
	private syvelinGui3dEveRowDatePickerProController _controller = new syvelinGui3dEveRowDatePickerProController();
	
	//---------------------------------------------------------
	public syvelinIGui3dEveRowDatePickerProController syvelinController
	{
		get { return _controller; }	
	}
	
	//---------------------------------------------------------
	void Awake()
	{
		// Turning off useGUILayout skips Unity's OnGUI layout pass.
		useGUILayout = false;
		
		_controller.onAwake(this);
	}
	
	//---------------------------------------------------------
	void OnDestroy()
	{
		_controller.onDestroy();
	}
}
