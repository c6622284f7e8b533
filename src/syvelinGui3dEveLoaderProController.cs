/*
 * Wraps a base button item and hooks its screen, layer, size and transparency events. Selection
 * notifications from child objects are forwarded to the base item's selection callbacks. Its
 * layout update is empty, so it shows only the base text, anchored middle-left. onAwake must run
 * before use.
 */
using UnityEngine;

public class syvelinGui3dEveLoaderProController : syvelinIGui3dEveLoaderProController, syvelinIGui3dBaseController
{
	//internal variables

	private syvelinGui3dButtonProController _base=new syvelinGui3dButtonProController();
	private syvelinIGui3dSliderProController _slider;

	private float _zHeight;

	#region syvelinIGui3dBaseController
	public syvelinIGui3dItem item
	{
		get
		{
			return _base.item;
		}
	}
	
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _base.text;
		}
	}
	
	public float zHeight
	{
		get
		{
			return _base.zHeight + _zHeight;
		}
	}
	#endregion

	#region lifeCycle
	public void Update()
	{
		_base.Update();
		
		update_presentation();
	}
	
	
	public void onAwake(MonoBehaviour behaviour)
	{
		_base.onAwake(behaviour);
		
		_base.onGfxStateCallback+=onGfxState;
		
		item.onScreenChangedCallback+=onScreenChanged;
		item.onLayerChangedCallback+=onLayerChanged;
		item.onSizeChangedCallback+=onSizeChanged;
		item.onTransparencyCallback+=onTransparencyChanged;
		
		text.anchor=TextAnchor.MiddleLeft;
		text.Update();

		Vector3 v=Vector3.zero;
		// The offset is the base depth minus 0.001, and zHeight adds the base depth again on top
		// of it.
		v.z=_base.zHeight-0.001f;

		// Selection events raised by children are parsed as if they had happened on the base
		// item's own game object.
		item.selectable.onChildrenNotify+=delegate(syvelinSelectionManager.SelectionData oData)
		{
			_base.item.selectionCallbacks.Parse(oData,_base.item.gameObject);
		};

		_zHeight=v.z;
	}	
	
	public void onDestroy()
	{
		_base.onDestroy();
	}
	#endregion
	
	#region internal methods
	private void onScreenChanged(float w,float h)
	{
		update_presentation();
	}
	
	private void onLayerChanged(GameObject oObj,int previousLayer)
	{
		// Only the base item follows layer changes, since this controller creates no child
		// widgets.
		_base.item.layer=oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
		// Transparency goes only to the base item.
		_base.item.transparency=transparency;
	}	
	
	private void onGfxState(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState)
	{		
	}
	
	private void update_presentation()
	{
	}
	#endregion
}
