/*
 * Builds and drives a horizontal slider from a base item, a centred text label, a filled track, an
 * empty track and a draggable button used as the handle. onAwake creates these children and hooks
 * the base item's callbacks, and size or screen changes rebuild the layout through
 * update_presentation. Dragging, SetValue and SetPosition each clamp and optionally snap the input
 * to the step, then store the normalized position and the value. They move the handle, resize the
 * tracks through update_area, and fire onChangeCallback when something changed. onAwake must run
 * before the layout or value members are used, because the child parts start as null.
 */
using UnityEngine;


public class syvelinGui3dSliderProController : syvelinIGui3dSliderProController, syvelinIGui3dBaseController
{
	private MonoBehaviour			_behaviour	= null;
	
	private syvelinGui3dItem			_baseItem	= null;
	private syvelinGui3dMeshText		_textItem	= null;
	
	/// <summary>
	/// Local z of the handle, set at the end of onAwake; with the offsets used there it is -0.003.
	/// </summary>
	private float					_zHeight	= 0.0f;

	private syvelinGui3dMesh			_sliderFillArea			= null;
	private syvelinGui3dMesh			_sliderArea				= null;
	private syvelinIGui3dButtonProController	_sliderHandler	= null;

	/// <summary>
	/// Normalized handle position in 0..1, where 0 puts the handle at local x 0 and 1 puts it at
	/// maxLen.
	/// </summary>
	private float					_position	= 0.0f;

	/// <summary>
	/// Changing min or max through the setters neither moves the handle nor recomputes _value.
	/// </summary>
	private float					_min		= 0.0f;
	private float					_max		= 1.0f;
	/// <summary>
	/// A step of 0 means no snapping; any other step makes every update path round the value with
	/// RoundWithStep and clamp it back into [_min, _max].
	/// </summary>
	private float					_step		= 0.0f;

	private float					_value		= 0.0f;

	private syvelinGui3dSliderProEvent	_onChangeCallback	= null;

	//==========================================================================
	public syvelinIGui3dItem item
	{
		get
		{
			return _baseItem;
		}
	}

	//==========================================================================
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _textItem;
		}
	}
	
	//==========================================================================
	public float zHeight
	{
		get
		{
			return _zHeight;
		}
	}
	
	//==========================================================================
	public void Update()
	{
		update_presentation();
	}

	//==========================================================================
	public void onAwake(
		MonoBehaviour	behaviour)
	{
		_behaviour		= behaviour;
		
		GameObject	oMyObj = _behaviour.gameObject;

		_baseItem = new syvelinGui3dItem();

		// The host object's BoxCollider is handed to the base item; the four callbacks below keep
		// the child parts in step with it.
		_baseItem.Init(oMyObj, oMyObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		_baseItem.onTransparencyCallback	+= onTransparencyChanged;

		_baseItem.mesh.color				= syvelin.Unity.Gui.System.skin.backgroundColor;
			
		// Each child sits a further 0.001 toward negative z (text -0.001, both tracks -0.002,
		// handle -0.003), so the parts lie at distinct depths instead of sharing the base plane.
		Vector3		oPos			= new Vector3(0.0f, 0.0f, 0.0f - 0.001f);
		
		_textItem							= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name			= "_textItem";
		
		_textItem.text						= string.Empty;
		_textItem.anchor					= TextAnchor.MiddleCenter;
		_textItem.color						= syvelin.Unity.Gui.System.skin.textColor;

		_textItem.gameObject.transform.parent			= oMyObj.transform;
		_textItem.gameObject.transform.localPosition	= oPos;

		oPos.z								+= 0.0f - 0.001f;
		
		// Both tracks share one depth; update_area places them end to end so they do not overlap.
		GameObject	oFillAreaObj					= new GameObject("_sliderFillArea");
		oFillAreaObj.transform.parent		= oMyObj.transform;
		oFillAreaObj.transform.localPosition= oPos;

		_sliderFillArea						= new syvelinGui3dMesh();
		_sliderFillArea.Init(oFillAreaObj);
		_sliderFillArea.color				= syvelin.Unity.Gui.System.skin.selectionColor;

		GameObject	oAreaObj				= new GameObject("_sliderArea");
		oAreaObj.transform.parent			= oMyObj.transform;
		oAreaObj.transform.localPosition	= oPos;
		_sliderArea							= new syvelinGui3dMesh();
		_sliderArea.Init(oAreaObj);
		_sliderArea.color					= syvelin.Unity.Gui.System.skin.textDisabledColor;

		oPos.z								+= 0.0f - 0.001f; 
		
		_sliderHandler						= syvelin.Unity.Gui.System.CreateButton();
		_sliderHandler.item.name			= "_sliderHandler";
		// Dragging is limited to the x axis; OnDragHandler then clamps the handle's x and converts
		// it into a value.
		_sliderHandler.item.isDraggable		= true;
		_sliderHandler.item.SetDragAxes(true, false, false);
		_sliderHandler.item.mesh.color		= Color.white;
		_sliderHandler.item.mesh.texture	= syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		_sliderHandler.item.mesh.scale		= Vector3.one * 0.5f;
		_sliderHandler.onGfxStateCallback	= onGfxHandler;
		_sliderHandler.text.text			= string.Empty;

		_sliderHandler.item.transform.parent			= oMyObj.transform;
		_sliderHandler.item.transform.localPosition		= oPos;
		
		_sliderHandler.item.selectionCallbacks.onDragCallback		+= this.OnDragHandler;

		// Records the handle's depth, the frontmost of the stacked offsets.
		_zHeight							= oPos.z;
	}
	
	//======================================================================
	public void onDestroy()
	{
		_sliderFillArea.Term();
		_sliderArea.Term();
		_textItem.Term();
		_baseItem.Term();
	}

	//==========================================================================
	public syvelinIGui3dButtonProController handler
	{
		get
		{
			return _sliderHandler;
		}
	}

	//==========================================================================
	public float value
	{
		get
		{
			return _value;
		}
	}

	//==========================================================================
	public float position
	{
		get
		{
			return _position;
		}
	}
	
	//==========================================================================
	public float min
	{
		get
		{
			return _min;
		}
		
		set
		{
			_min					= value;
		}
	}
	
	//==========================================================================
	public float max
	{
		get
		{
			return _max;
		}
		
		set
		{
			_max					= value;
		}
	}
	
	//==========================================================================
	public float step
	{
		get
		{
			return _step;
		}
		
		set
		{
			// A negative step becomes 0, which turns snapping off.
			_step					= value < 0.0f ? 0.0f : value;
		}
	}
	
	//==========================================================================
	public Color areaColor
	{
		get
		{
			return _sliderArea.color;
		}
		
		set
		{
			_sliderArea.color		= value;
		}
	}
	
	//==========================================================================
	public Color filledAreaColor
	{
		get
		{
			return _sliderFillArea.color;
		}
		
		set
		{
			_sliderFillArea.color	= value;
		}
	}
	
	//==========================================================================
	public void SetPosition(float position)
	{
		// Clamps to [0, 1], derives the value by interpolation, and may snap it.
		this.update_handler_position_from_position(position);
	}
	
	//==========================================================================
	public void SetValue(float value)
	{
		// Clamps to [min, max] and derives the position from the value.
		update_handler_position_from_value(value);
	}
	
	//==========================================================================
	public syvelinGui3dSliderProEvent onChangeCallback
	{
		get
		{
			return _onChangeCallback;
		}

		set
		{
			_onChangeCallback			= value;
		}
	}

	//======================================================================
	private void onScreenChanged(
		float			w,
		float			h)
	{
		update_presentation();
	}
	
	//======================================================================
	private void onLayerChanged(
		GameObject		oObj,
		int				previousLayer)
	{
		// Keeps every child on the base object's layer.
		_textItem.gameObject.layer						= oObj.layer;
		_sliderHandler.item.layer						= oObj.layer;
		_sliderArea.gameObject.layer					= oObj.layer;
		_sliderFillArea.gameObject.layer				= oObj.layer;
	}

	//======================================================================
	private void onSizeChanged(
		syvelinIGui3dItem					oObj,
		Vector3							newSize,
		Vector3							previousSize)
	{
		update_presentation();
	}

	//======================================================================
	private void onTransparencyChanged(
		float			transparency)
	{
		// Applies the base item's transparency to every child part.
		_textItem.transparency							= transparency;
		_sliderHandler.item.transparency				= transparency;
		_sliderArea.transparency						= transparency;
		_sliderFillArea.transparency					= transparency;
	}
	
	//==========================================================================
	private void onGfxHandler(
		syvelinIGui3dButtonProController			sender,
		syvelinGui3dButtonProController.EGfxState	eState)
	{
	}

	//==========================================================================
	private void OnDragHandler(
		syvelinSelectionManager.SelectionData				oData)
	{
		// The drag has already moved the handle transform; its new x is read back, clamped and
		// normalized.
		update_handler_position_from_drag();
	}

	//==========================================================================
	private void update_handler_position_from_drag()
	{
		Vector3		pos			= _sliderHandler.item.transform.localPosition;
		// The handle's local x ranges over 0..maxLen, the base width minus the handle width; for
		// example, width 10 and handle width 1 give 0..9.
		float		maxLen		= _baseItem.size.x - _sliderHandler.item.size.x;

		if (pos.x < 0.0f)
		{
			pos.x		= 0.0f;
		}
		else if (pos.x > maxLen)
		{
			pos.x		= maxLen;
		}

		// Example: x 4.5 with maxLen 9 gives percent 0.5, which is value 5 for min 0 and max 10.
		float		percent		= pos.x / maxLen;
		
		_value			= Mathf.Lerp(_min, _max, percent);
		// With a step, the interpolated value is rounded, clamped, and the handle is snapped to
		// the matching x. For example, if rounding gives 6 with min 0, max 10 and maxLen 9, then
		// percent is 0.6 and x is 5.4.
		if (_step != 0.0f)
		{
			double	roundedValue = syvelinMathUtility.RoundWithStep(_value, _step, 6);
			_value			= (float)roundedValue;
			if (_value < _min)
			{
				_value		= _min;
			}
			
			if (_value > _max)
			{
				_value		= _max;
			}
			
			percent			= (_value - _min) / (_max - _min);
			pos.x			= percent * maxLen;
		}

		// Written back on every drag event so the clamp and the snap hold the handle inside the
		// track.
		_sliderHandler.item.transform.localPosition	= pos;

		// Repeated drag events that leave the normalized position unchanged neither redraw the
		// tracks nor refire the callback.
		if (_position != percent)
		{
			_position		= percent;
			
			update_area();

			if (_onChangeCallback != null)
			{
				_onChangeCallback(this);
			}
		}
	}

	//==========================================================================
	private void update_handler_position_from_value(
		float			value)
	{
		float		val		= value;
		if (val > _max)
		{
			val				= _max;
		}
		else if (val < _min)
		{
			val				= _min;
		}

		// Nothing happens when the clamped input equals the current value, wherever the handle
		// currently is.
		if (_value != val)
		{
			Vector3		oPos		= _sliderHandler.item.transform.localPosition;
			float		maxLen		= _baseItem.size.x - _sliderHandler.item.size.x;
			
			if (_step != 0.0f)
			{
				double	roundedValue = syvelinMathUtility.RoundWithStep(val, _step, 6);
				val				= (float)roundedValue;
				if (val < _min)
				{
					val			= _min;
				}
				
				if (val > _max)
				{
					val			= _max;
				}

				// For example, min 0, max 10 and a snapped value of 2.5 give a position of 0.25,
				// so x is 0.25 * maxLen.
				_position		= (val - _min) / (_max - _min);
				oPos.x			= _position * maxLen;
			}
			else
			{
				_position		= (val - _min) / (_max - _min);
				oPos.x			= _position * maxLen;
			}
			
			_sliderHandler.item.transform.localPosition	= oPos;
			
			// Snapping can land back on the current value. In that case the handle and _position
			// are still updated, but _value, the tracks and the callback are left alone.
			if (_value != val)
			{
				_value		= val;
				
				update_area();
				
				if (_onChangeCallback != null)
				{
					_onChangeCallback(this);
				}
			}
		}
	}

	//==========================================================================
	private void update_handler_position_from_position(
		float			position)
	{
		// Input is clamped to [0, 1] before it is compared with the stored position.
		float		pos		= position;
		if (pos > 1.0f)
		{
			pos				= 1.0f;
		}
		else if (pos < 0.0f)
		{
			pos				= 0.0f;
		}

		if (_position != pos)
		{
			Vector3		oPos		= _sliderHandler.item.transform.localPosition;
			float		maxLen		= _baseItem.size.x - _sliderHandler.item.size.x;

			// Linear interpolation; for example, position 0.25 with min 2 and max 6 gives 3.
			_value			= Mathf.Lerp(_min, _max, pos);
			
			if (_step != 0.0f)
			{
				double		roundedValue = syvelinMathUtility.RoundWithStep(_value, _step, 6);
				_value			= (float)roundedValue;
				if (_value < _min)
				{
					_value		= _min;
				}

				if (_value > _max)
				{
					_value		= _max;
				}

				// The position is recomputed from the snapped value so that the handle and the
				// stored position match it.
				pos				= (_value - _min) / (_max - _min);
				oPos.x			= pos * maxLen;
			}
			else
			{
				oPos.x			= pos * maxLen;
				if (oPos.x < 0.0f)
				{
					oPos.x		= 0.0f;
				}
				else if (oPos.x > maxLen)
				{
					oPos.x		= maxLen;
				}
			}
			
			_sliderHandler.item.transform.localPosition	= oPos;

			// Compares the possibly snapped pos with the old position; _value has already been
			// overwritten above either way.
			if (_position != pos)
			{
				_position		= pos;
				
				update_area();

				if (_onChangeCallback != null)
				{
					_onChangeCallback(this);
				}
			}
		}
	}

	//==========================================================================
	private void update_handler_position_from_presentation()
	{
		// Re-places the handle from the stored _position after a resize, leaving _value unchanged
		// and not firing the callback.
		Vector3		pos			= _sliderHandler.item.transform.localPosition;
		float		maxLen		= _baseItem.size.x - _sliderHandler.item.size.x;

		pos.x		= _position * maxLen;
		if (pos.x < 0.0f)
		{
			pos.x		= 0.0f;
		}
		else if (pos.x > maxLen)
		{
			pos.x		= maxLen;
		}

		_sliderHandler.item.transform.localPosition	= pos;

		update_area();
	}

	//==========================================================================
	private void update_area()
	{
		// Track geometry comes from the handle height: each track is one tenth of it tall and
		// inset by half of it. For example, a handle height of 2 gives tracks 0.2 high with a
		// margin of 1.
		float		coverY				= _sliderHandler.item.size.y;
		float		coverMargin			= coverY * 0.5f;
		float		areaY				= coverY * 0.1f;
		
		Vector3		oDiffObjPos				= _sliderHandler.item.transform.localPosition;
		Vector3		oObjPos					= _sliderFillArea.gameObject.transform.localPosition;

		// The filled track's width equals the handle's x offset.
		Vector3		oSize					= new Vector3(oDiffObjPos.x, areaY);
		
		_sliderFillArea.size				= oSize;
		oObjPos.x							= coverMargin;
		// Example: a base height of 2 and a track height of 0.2 put both tracks at y -0.9.
		oObjPos.y							= (_baseItem.size.y - areaY) * -0.5f;
		_sliderFillArea.gameObject.transform.localPosition	= oObjPos;

		_sliderFillArea.Update();
		
		// The empty track starts where the filled one ends and takes the remaining width. For
		// example, base width 10, handle x 4 and handle height 2 give a fill of width 4 placed at
		// 1 and an empty track of width 4 placed at 5.
		oObjPos.x							= oSize.x + coverMargin;

		oSize.x								= _baseItem.size.x - oDiffObjPos.x - coverY;
		
		_sliderArea.size					= oSize;
		_sliderArea.gameObject.transform.localPosition		= oObjPos;

		_sliderArea.Update();
	}

	//==========================================================================
	private void update_presentation()
	{
		Vector3		size					= _baseItem.size;
		
		// The label's container covers the whole base item.
		_textItem.containerSize				= _baseItem.size;
		_textItem.Update();
		
		// Makes the handle square by setting its width to the base height, which also sets the
		// coverY used by update_area. For example, a 10x2 base gives a 2x2 handle.
		size.x								= size.y;
		_sliderHandler.item.size			= size;
		
		update_handler_position_from_presentation();
	}
}
