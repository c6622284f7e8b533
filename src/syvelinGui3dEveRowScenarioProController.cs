/*
 * Builds a list row that carries a toggleable scenario button (a star icon by default) beside the
 * base row's text. onAwake creates the row, parents a child button under it, and subscribes to the
 * row's screen, size, layer and transparency events; screen and size changes run
 * update_presentation, while layer and transparency changes are copied straight to the button. A
 * click either flips the stored value and notifies listeners, or, in timer mode, raises the
 * component-click callback. A true value makes the host behaviour blink the button through its
 * co_Blink coroutine, and a false value restores full alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void syvelinGui3dEveRowScenarioProEvent (syvelinIGui3dEveRowScenarioProController sender);
public delegate void syvelinGui3dEveRowChildComponentProEvent (); 

/// <summary>
/// Members that need the scenario button dereference it, so they are only usable after onAwake has
/// run on the implementation.
/// </summary>
public interface syvelinIGui3dEveRowScenarioProController : syvelinIGui3dBaseController
{
	syvelinIGui3dMeshText scenarioText{get;}
	syvelinIGui3dMesh scenarioMesh{get;}
	bool isScenarioGfxActive{get;}

	syvelinIGui3dItem item{get;}
	syvelinIGui3dMeshText text{get;}
	syvelinGui3dEveRowProController baseItemRow{ get; }

	float zHeight{get;}

	bool isFeedbackBarVisible{get;set;}
	bool isArrowSubMenuVisible{get;set;}

	bool IsHide{get;set;}
	bool IsDisable{get;set;}

	bool isTimerMode{get;set;}

	void Update ();

	syvelinGui3dEveRowScenarioProEvent onValueChangeCallback{ get; set; }
	syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback{ get; set; }
	syvelinGui3dEveRowProEvent onClickedCallback{get; set;}

	bool GetValue ();
	void SetValue (bool newValue);
	void SetIcon (IconModel icon);
	IconModel GetIcon();

	void DisableAllInteraction (bool value);
}

public class syvelinGui3dEveRowScenarioProController : syvelinIGui3dEveRowScenarioProController
{
	#region Data	

	/// <summary>
	/// Host behaviour that runs coroutines; it must define co_Blink, because co_Manager starts that
	/// coroutine by name.
	/// </summary>
	UnityEngine.MonoBehaviour _behaviour = null;
	syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController ();
	/// <summary>
	/// Child button created in onAwake and null before then, so scenarioText, scenarioMesh,
	/// isScenarioGfxActive and update_presentation fail if used earlier.
	/// </summary>
	syvelinIGui3dButtonProController _scenario = null;
	/// <summary>
	/// Holds the normal and selected icon sets. SetIcon may replace it with null, and the gfx-state
	/// handler then stops swapping textures.
	/// </summary>
	IconModel _iconScenario = new IconModel ();
	
	float _zHeight = 0; 
	/// <summary>
	/// Toggle value exposed by GetValue; clicks flip it only when a value-change listener is set.
	/// </summary>
	bool _scenarioState = false;
	
	syvelinGui3dEveRowScenarioProEvent _onValueChangeCallback;

	syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
	syvelinGui3dEveRowProEvent _onClickedCallback;
	
	bool _isHide;
	bool _isDisable;

	bool _isTimerMode;

	#endregion

	#region IGui3dEveScenarioRowPro Methods / Properties

	public syvelinIGui3dMeshText scenarioText
	{ 
		get 
		{ 
			return _scenario.text; 
		} 
	}

	public syvelinIGui3dMesh scenarioMesh
	{ 
		get 
		{ 
			return _scenario.item.mesh; 
		} 
	}

	public bool isScenarioGfxActive
	{
		get 
		{ 
			return _scenario.item.isActive; 
		}
	}

	public syvelinGui3dEveRowProController baseItemRow { get{ return _baseItem; } }

	public syvelinIGui3dItem item { get { return _baseItem.item; } }
	public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
	public float zHeight { get { return _zHeight; } }

	public bool isFeedbackBarVisible 
	{ 
		get 
		{ 
			return _baseItem.isFeedbackBarVisible;  
		} 

		set 
		{ 
			_baseItem.isFeedbackBarVisible = value;  
		} 
	}

	public bool isArrowSubMenuVisible 
	{ 
		get 
		{ 
			return _baseItem.isArrowSubMenuVisible;  
		} 

		set 
		{ 
			_baseItem.isArrowSubMenuVisible = value;  
		} 
	}

	public syvelinGui3dEveRowScenarioProEvent onValueChangeCallback
	{ 
		get 
		{ 
			return _onValueChangeCallback; 
		} 

		set 
		{ 
			_onValueChangeCallback = value; 
		} 
	} 

	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
	{ 
		get 
		{ 
			return _onClickComponentCallback; 
		} 
		
		set 
		{ 
			_onClickComponentCallback = value; 
		} 
	} 

	public syvelinGui3dEveRowProEvent onClickedCallback
	{ 
		get 
		{ 
			return _onClickedCallback; 
		} 
		
		set 
		{ 
			_onClickedCallback = value; 
		} 
	}

	public void Update () 
	{
		update_presentation ();
	}

	public bool IsHide 
	{ 
		get 
		{ 
			return _isHide;
		} 

		set 
		{
			// The setter only acts on a real change: it passes the flag to the base row and
			// reapplies presentation, which sets the button's transparent flag.
			if(_isHide != value)
			{
				_isHide = value;
				_baseItem.IsHide = value;

				update_presentation ();
			}
		} 
	}

	public bool IsDisable 
	{ 
		get 
		{ 
			return _isDisable;
		} 
		
		set 
		{
			// Only a real change is applied: the flag goes to the base row, and a presentation
			// pass sets the button to 0.5 transparency and non-interactive, or back to 0 and
			// interactive.
			if(_isDisable != value)
			{
				_isDisable = value;
				_baseItem.IsDisable = value;
				
				update_presentation ();
			}
		} 
	}

	public bool isTimerMode 
	{
		get 
		{ 
			return _isTimerMode;
		} 
		
		set 
		{
			// No presentation is reapplied here; the flag only changes how later clicks and
			// gfx-state changes are handled.
			_isTimerMode = value;
		} 
	}
	
	public void onAwake (MonoBehaviour behaviour)
	{
		_behaviour = behaviour;

		// The base row has to be awake first, because the event subscriptions and the button
		// parenting below use its item.
		_baseItem.onAwake (behaviour);
		
		_baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback (onScreenChanged);
		_baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback (onLayerChanged);
		_baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback (onSizeChanged);
		_baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback (onTransparencyChanged);
		
		Vector3 calcZPos = new Vector3 (0, 0, (-0.001f));
		
		// Scenario
		_scenario = syvelin.Unity.Gui.System.CreateButton ();
		// Parenting under the row item makes the button move with the row; its local z is then set
		// to -0.001, the same offset stored in _zHeight.
		_scenario.item.gameObject.transform.parent = _baseItem.item.transform;
		_scenario.item.gameObject.transform.localPosition = new Vector3 (_scenario.item.gameObject.transform.localPosition.x,
		                                                                 _scenario.item.gameObject.transform.localPosition.y, calcZPos.z);

		_scenario.text.text = string.Empty;
		_scenario.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		// The skin entry packs the texture size into x,y and the offset into z,w, and these are
		// unpacked into the two Vector2 values below.
		Vector4 iconEvent = syvelin.Unity.Gui.System.skin.eveIcons.Get ("star");
		_scenario.item.mesh.textureSize = new Vector2 (iconEvent.x, iconEvent.y);
		_scenario.item.mesh.textureOffset = new Vector2 (iconEvent.z, iconEvent.w);
		_scenario.toggle = false;
		
		_scenario.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {

			// Icon swaps on selection state happen only outside timer mode and only while an icon
			// model is set; otherwise the mesh keeps its current look.
			if(!_isTimerMode && _iconScenario != null)
			{

				switch (eState)
				{
					case syvelinGui3dButtonProController.EGfxState.Selected:
					{
						_scenario.item.mesh.texture = _iconScenario.IconSelected;
						_scenario.item.mesh.textureSize = _iconScenario.IconSelectedTextureSize;
						_scenario.item.mesh.textureOffset = _iconScenario.IconSelectedTextureOffset;
						_scenario.item.mesh.color = _iconScenario.IconSelectedTextureColor;
						_scenario.item.mesh.Update ();
						
						break;
					}
						
						
					case syvelinGui3dButtonProController.EGfxState.NotSelected:
					{
						_scenario.item.mesh.texture = _iconScenario.Icon;
						_scenario.item.mesh.textureSize = _iconScenario.IconTextureSize;
						_scenario.item.mesh.textureOffset = _iconScenario.IconTextureOffset;
						_scenario.item.mesh.color = _iconScenario.IconTextureColor;
						_scenario.item.mesh.Update ();


						break;
					}
				}
			}

		};
		
		_scenario.item.mesh.color = Color.white;
		_scenario.onClickedCallback = delegate(syvelinIGui3dButtonProController sender) {

			// Without a value-change listener a click changes nothing. With one, the value flips
			// before the listener runs, so the listener can read the new value through GetValue,
			// and blinking is updated afterwards.
			if(!_isTimerMode)
			{
				if (_onValueChangeCallback != null) 
				{
					_scenarioState = !_scenarioState;
					_onValueChangeCallback (this);

					co_Manager ();
				}
			}
			else 
			{
				if(_onClickComponentCallback != null)
					_onClickComponentCallback();
			}
		};
		
		_zHeight = calcZPos.z;		
	}
	
	public void onDestroy ()
	{
		_baseItem.onDestroy ();
	}
	#endregion	
	
	#region Implementation

	void onScreenChanged (float w, float h)
	{
		update_presentation ();
	}
	
	/// <summary>
	/// Keeps the button on the same layer as the row object whenever the row's layer changes.
	/// </summary>
	void onLayerChanged (GameObject oObj, int previousLayer)
	{		
		_scenario.item.layer = oObj.layer;
	}

	void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation ();
	}

	void onTransparencyChanged (float transparency)
	{
		_scenario.item.transparency = transparency;
	}

	void update_presentation ()
	{
		// In every style the button mesh scale is derived from its size with a factor of 0.75, and
		// the button is centred vertically with y = -H/2 + h/2.
		switch (item.eVisualStyle)
		{
			case syvelinGui3dItem.EVisualStyle.RowStyle:
			{
				Vector3 _itemDimension = _baseItem.item.size;							
				_scenario.item.size = msUtility.CalculateComponentSize (_baseItem.item.size.x, 1);
				_scenario.item.mesh.scale = msUtility.CalculateScale (_scenario.item.size, 0.75f);
				_scenario.item.mesh.Update ();

				Vector3 _buttonScenarioPosition = _scenario.item.gameObject.transform.localPosition;
				// The button sits flush with the row's right edge. For example, a 400x60 row with
				// a 60x60 button gives a local position of (340, 0), and the z from onAwake is
				// kept.
				_scenario.item.gameObject.transform.localPosition = new Vector3 (_itemDimension.x - _scenario.item.size.x,
				                                                                 -_itemDimension.y / 2 + _scenario.item.size.y / 2,
				                                                                 _buttonScenarioPosition.z);

				
				// The overflow scale is computed from the text's left offset plus the button
				// width, measured against the row width, so the label leaves room for the button.
				List<float> cTempList = new List<float> ();
				cTempList.Add (_baseItem.text.offset.x);
				cTempList.Add (_scenario.item.size.x);
				_baseItem.overflowScale = msUtility.TextOverFlowScale (cTempList, _baseItem.item.size.x);
				_baseItem.text.Update ();
				
				break;
			}

			case syvelinGui3dItem.EVisualStyle.IconStyle:
			{
				Vector3 _itemDimension = _baseItem.item.size;			
				// The button takes the full row size here, so (W - w)/2 works out to 0 and the
				// button covers the whole item.
				_scenario.item.size = _baseItem.item.size;
				_scenario.item.mesh.scale = msUtility.CalculateScale (_scenario.item.size, 0.75f);
				_scenario.item.mesh.Update ();
				
				Vector3 _buttonScenarioPosition = _scenario.item.gameObject.transform.localPosition;
				
				_scenario.item.gameObject.transform.localPosition = new Vector3 ((_itemDimension.x - _scenario.item.size.x) / 2,
				                                                                 -_itemDimension.y / 2 + _scenario.item.size.y / 2,
				                                                                 _buttonScenarioPosition.z);

				break;
			}

			case syvelinGui3dItem.EVisualStyle.SummaryStyle:
			{
				Vector3 _itemDimension = _baseItem.item.size;			
				_scenario.item.size = _baseItem.item.size;
				_scenario.item.mesh.scale = msUtility.CalculateScale (_scenario.item.size, 0.75f);
				_scenario.item.mesh.Update ();
				
				Vector3 _buttonScenarioPosition = _scenario.item.gameObject.transform.localPosition;
				
				_scenario.item.gameObject.transform.localPosition = new Vector3 ((_itemDimension.x - _scenario.item.size.x) / 2,
				                                                                 -_itemDimension.y / 2 + _scenario.item.size.y / 2,
				                                                                 _buttonScenarioPosition.z);
				
				break;
			}
			
		}
		
		
		// This runs after the style switch on every pass, so transparency copied from the row by
		// onTransparencyChanged is reset to 0 or 0.5.
		if (_isHide) 
		{
			_scenario.item.mesh.isTrasparent = true;
		} 
		else if (!_isHide) 
		{
			_scenario.item.mesh.isTrasparent = false;
		}

		if (_isDisable) 
		{
			_scenario.item.transparency = 0.5f;
			_scenario.item.isInteractive = false;
		} 
		else if(!_isDisable)
		{
			_scenario.item.transparency = 0;
			_scenario.item.isInteractive = true;
		}

		_baseItem.item.eVisualStyle = item.eVisualStyle;

		// The base row refreshes last, after the button's size and position are settled.
		_baseItem.Update ();
	}

	public bool GetValue () 
	{
		return _scenarioState;
	}

	public void SetValue (bool newValue)
	{
		// Unlike a click, this fires no value-change callback; it only stores the value and
		// updates blinking.
		_scenarioState = newValue;
		
		co_Manager ();
	}

	public void SetIcon (IconModel icon)
	{
		_iconScenario = icon;

		// A null icon is stored but leaves the mesh as it is, and it also turns off the
		// selection-state icon swaps.
		if (icon != null) 
		{
			_scenario.item.mesh.texture = _iconScenario.Icon;
			_scenario.item.mesh.textureSize = _iconScenario.IconTextureSize;
			_scenario.item.mesh.textureOffset = _iconScenario.IconTextureOffset;
			_scenario.item.mesh.color = _iconScenario.IconTextureColor;
			_scenario.item.mesh.Update ();		
		}
	}

	void co_Manager ()
	{
		// If the value is true, any running blink is stopped and one new co_Blink is started, but
		// only while the row item is active; OnEnable in the host restarts it later. If the value
		// is false, the blink stops and alpha returns to 255 with RGB unchanged.
		if (GetValue ()) 
		{
			_behaviour.StopAllCoroutines ();

			if(_baseItem.item.isActive)
				_behaviour.StartCoroutine ("co_Blink");
		} 
		else 
		{
			Color32 cl = (Color32)_scenario.item.mesh.color;
			
			_behaviour.StopAllCoroutines ();
			
			_scenario.item.mesh.color = new Color32 (cl.r, cl.g, cl.b, (byte)255);
		}
	}

	public void DisableAllInteraction (bool value)
	{
		// This leaves _isDisable untouched, so the next presentation pass sets the button's
		// interactivity again from _isDisable.
		item.isInteractive = !value;
		_scenario.item.isInteractive = !value;
	}

	public IconModel GetIcon ()
	{
		return _iconScenario;
	}
	#endregion
}
