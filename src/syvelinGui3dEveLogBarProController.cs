/*
 * Shows a red bar with centred "Recording..." text on a base button item. It also holds two
 * colours and an animation flag that an owning component reads; this class only stores them. Its
 * layout, layer, transparency and state handlers are all empty.
 */
using UnityEngine;

public class syvelinGui3dEveLogBarProController : syvelinIGui3dEveLogBarProController, syvelinIGui3dBaseController
{
	//internal variables
	
	private syvelinGui3dButtonProController _base=new syvelinGui3dButtonProController();

	private float _zHeight;

	/// <summary>
	/// colorA is the resting colour and colorB the pulse target used by the recording bar
	/// component's blink coroutine.
	/// </summary>
	private Color _colorA = Color.white ;

	public Color colorA
	{
		get
		{
			return _colorA ;
		}
		set
		{
			_colorA = value ;
		}
	}

	private Color _colorB = Color.black ;

	public Color colorB
	{
		get
		{
			return _colorB ;
		}
		set
		{
			_colorB = value ;
		}
	}
	/// <summary>
	/// When false, the blink coroutine just sets colorA once and ends.
	/// </summary>
	bool _isAnimated = true ;

	public bool isAnimated
	{
		get
		{
			return _isAnimated ;
		}

		set
		{
			_isAnimated = value ;
		}
	}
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
		
		text.text = "Recording...";
		// The font is a quarter of a standard row height.
		text.fontSize = msUtility.CalculateHeightRow(0) * 0.25f;
		text.anchor = TextAnchor.MiddleCenter ;
		text.Update();
		
		item.mesh.texture=null;
		// A flat red fill with no texture; the blink animation overrides this colour once it runs.
		item.mesh.color = Color.red ;
		item.mesh.Update();
		
		Vector3 v = Vector3.zero;
		// _zHeight becomes the base depth minus 0.001, so zHeight returns twice the base depth
		// minus 0.001.
		v.z += _base.zHeight - 0.001f;
		
		{
			_zHeight = v.z;
		}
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
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
	}	
	
	private void onGfxState(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState)
	{		
	}
	
	private void update_presentation()
	{
	}
	#endregion
}
