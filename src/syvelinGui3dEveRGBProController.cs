/*
 * Builds and drives a colour picker made of a hue and saturation circle with a draggable handle, a
 * brightness slider, a 6 by 2 grid of preset buttons and a separator line, all parented under one
 * base item. onAwake must run first, because it creates every child, stacks them at small negative
 * z steps and wires their callbacks back into this controller. Dragging the handle turns its
 * offset from the circle centre into hue and saturation, and SetColor and SetHSB go the other way
 * through update_handlers_from_hsb. _hue, _saturation, _brightness and _color are the shared
 * state, while the slider value is kept apart and only folded into colours passed to the mouse-up
 * and preset-click callbacks. update_presentation recomputes the layout whenever Update runs or
 * the base item reports a screen or size change.
 */
using UnityEngine;

//======================================================
public class syvelinGui3dEveRGBProController : syvelinIGui3dEveRGBProController, syvelinIGui3dBaseController
{
	//======================================================
	//======================================================
	private MonoBehaviour _behaviour = null;
	private syvelinGui3dItem _baseItem = null;
	private syvelinGui3dMeshText _textItem = null;

	private syvelinGui3dMeshColorCircle _colorMesh = null; //!< color surface mesh
	private syvelinIGui3dSliderProController _brightnessHandler = null; //!< color brightness slider

	private syvelinIGui3dButtonProController _colorHandler = null; //!< color move handler
	/// <summary>
	/// Taken when the handle is created; a drag and update_handlers_from_hsb both write it back, so
	/// moving the handle in x and y never changes its depth.
	/// </summary>
	private float _colorHandlerZPosition = 0; //!< color handler z position
	/// <summary>
	/// Local position of the handle when it sits on the circle centre, set by update_presentation;
	/// the drag and update_handlers_from_hsb measure and place the handle relative to it.
	/// </summary>
	private Vector3 _colorHandlerOffset = Vector3.zero; //!< color handler offset

	private syvelinIGui3dEveButtonMatrixProController _presetsHandler = null; //!< preset color button matrix

	/// <summary>
	/// This and _hue stay in 0..1, because every place that writes them either clamps or assigns a
	/// constant.
	/// </summary>
	private float _saturation = 0.0f; //!< current saturation
	private float _hue = 0.0f; //!< current hue

	/// <summary>
	/// Ends as -0.003, the z of the deepest layer created in onAwake.
	/// </summary>
	private float _zHeight = 0.0f; //!< componests z height

	private syvelinGui3dMeshChart _lines = null; //!< lines mesh

	/// <summary>
	/// Read only by the RowStyle layout; IconStyle turns the slider on whatever this holds.
	/// </summary>
	private bool _withBrightness = false;
	public bool withBrightness 
	{ get { return _withBrightness; }
		set { _withBrightness = value; }
	}

	private syvelinGui3dEveColorProEvent _onColorChangeCallback = null; //!< color change event callback
	private syvelinGui3dEveColorProPresetEvent _onColorPresetChangeCallback = null; //!< color preset change event callback
	private syvelinGui3dEveColorUpEvent _onMouseUpCallback = null; //!< color mouse up event callback
	private syvelinGui3dEveColorProPresetEvent _onColorPresetClickCallback = null; //!< color preset click event callback

	/// <summary>
	/// Twelve slots, one for each button of the 6 by 2 preset matrix, indexed by the ID the matrix
	/// returns for a button; all start black.
	/// </summary>
	private Color32[] _presets = new Color32[12]; //!< preset colors
	private Color _color = Color.black; //!< color
	/// <summary>
	/// Used when a drag recomputes _color; this class never copies the slider value into it.
	/// </summary>
	private float _brightness = 1; //!< current brightness

	/// <summary>
	/// The two ends of one horizontal separator, refilled on each layout with the y of the presets'
	/// top edge.
	/// </summary>
	private Vector3[] _linesPoints = new Vector3[2]; //!< line points
	private Color[] _linesColors = new Color[2]; //!< line colors

	public syvelinIGui3dItem item
	{
		get
		{
			return _baseItem;
		}
	}
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _textItem;
		}
	}

	public float zHeight
	{
		get
		{
			return _zHeight;
		}
	}

	//======================================================
	//======================================================
	public void Update ()
	{
		// Every call reruns the whole layout, which also places the handle again from the stored
		// hue and saturation.
		update_presentation ();
	}

	//======================================================
	//======================================================
	public Color color 
	{
		get
		{
			return _color;
		}
	}
	//======================================================
	//======================================================
	public float hue 
	{
		get
		{
			return _hue;
		}
	}
	//======================================================
	//======================================================
	public float saturation 
	{
		get
		{
			return _saturation;
		}
	}
	//======================================================
	//======================================================
	public float brightness 
	{
		get
		{
			return _brightness;
		}
	}

	//======================================================
	//======================================================
	public syvelinGui3dEveColorProEvent onColorChangeCallback
	{
		get
		{
			return _onColorChangeCallback;
		}
		set
		{
			_onColorChangeCallback = value;
		}
	}

	//======================================================
	//======================================================
	public syvelinGui3dEveColorProPresetEvent onColorPresetChangeCallback
	{
		get
		{
			return _onColorPresetChangeCallback;
		}
		set
		{
			_onColorPresetChangeCallback = value;
		}
	}

	//======================================================
	//======================================================
	public syvelinGui3dEveColorUpEvent onMouseUpCallback
	{
		get
		{
			return _onMouseUpCallback;
		}
		set
		{
			_onMouseUpCallback = value;
		}
	}

	//======================================================
	//======================================================
	public syvelinGui3dEveColorProPresetEvent onColorPresetClickCallback
	{
		get
		{
			return _onColorPresetClickCallback;
		}
		set
		{
			_onColorPresetClickCallback = value;
		}
	}

	//======================================================
	//======================================================
	#region syvelinIGui3dEveRGBProController implementation
	//======================================================
	//======================================================
	public void onAwake(MonoBehaviour behaviour)
	{
		// Must run before any other member, since the base item and every child used elsewhere are
		// created here.
		_behaviour = behaviour;

		GameObject oObj = _behaviour.gameObject;
        
		_baseItem = new syvelinGui3dItem ();
        // The base item wraps this GameObject and its collider; the four callbacks below keep the
        // children in step with its screen, layer, size and transparency.
        _baseItem.Init (oObj, oObj.GetComponent<BoxCollider> (), this);
        
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;

		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = null;

		// Each layer goes 0.001 further along negative z: text at -0.001, circle at -0.002, and
		// handle, presets, line and slider at -0.003.
		Vector3 oItemPosition = new Vector3 (0, 0, -0.001f);

		//**********************************
		//**********************************
		_textItem = new syvelinGui3dMeshText ();
		_textItem.Init ();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = oItemPosition;

		oItemPosition.z += -0.001f;

		//**********************************
		//**********************************
		GameObject oBrightnessObj = new GameObject ("_BrightnessMesh");
		oBrightnessObj.transform.parent = item.transform;
		oBrightnessObj.transform.localPosition = new Vector3 (0,0,-0.01f);

		//**********************************
		//**********************************
		_colorMesh = new syvelinGui3dMeshColorCircle ();
		_colorMesh.Init ();
		_colorMesh.gameObject.name = "_colorMesh";
		_colorMesh.gameObject.transform.parent = oObj.transform;
		_colorMesh.gameObject.transform.localPosition = oItemPosition;
		// Steps and thickness are set before Rebuild so the circle mesh is built with them.
		_colorMesh.steps = 512;
		_colorMesh.thickness = 0.2f;
		_colorMesh.Rebuild ();
		_colorMesh.color = Color.white;

		oItemPosition.z += -0.001f;

		//**********************************
		//**********************************
		_colorHandler = syvelin.Unity.Gui.System.CreateButton ();
		_colorHandler.item.name = "_colorHandler";
		_colorHandler.item.transform.parent = oObj.transform;
		_colorHandler.item.transform.localPosition = oItemPosition;
		_colorHandler.item.selectable.parentNotify = false;
		// Stored so a drag and update_handlers_from_hsb can restore this z.
		_colorHandlerZPosition = oItemPosition.z;
		_colorHandler.label = string.Empty;
		_colorHandler.onGfxStateCallback = onGfxColorHandler;
		_colorHandler.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		_colorHandler.item.mesh.color = Color.white;
		_colorHandler.onClickedCallback += onHandlerColorClicked;
		// Being draggable, the handle is moved by the drag; onHandlerColorDrag then reads its new
		// position and pulls it back inside the circle.
		_colorHandler.item.isDraggable = true;
		_colorHandler.item.selectionCallbacks.onDragCallback += onHandlerColorDrag;
		_colorHandler.item.selectionCallbacks.onUpCallback += onHandlerColorMouseUp;

		//**********************************
		//**********************************
		_presetsHandler = msFactory.CreateButtonMatrix ();
		_presetsHandler.item.name = "_presetsHandler";
		_presetsHandler.item.transform.parent = oObj.transform;
		_presetsHandler.item.transform.localPosition = oItemPosition;
		// 6 columns by 2 rows gives the 12 buttons that match the 12 entries of _presets.
		_presetsHandler.CreateMatrix (6, 2);
		_presetsHandler.item.mesh.isEmpty = true;
		for (int i = 0; i < _presetsHandler.count; ++i)
		{
			syvelinIGui3dEveButtonPresetProController oBtn = _presetsHandler.GetButton (i);
			oBtn.text.text = string.Empty;
			oBtn.item.mesh.texture = syvelin.Unity.Gui.System.skin.evePresetTexture;
			oBtn.item.mesh.color = Color.black;
			// A long press saves the current colour into that slot through onPresetSave, and a
			// short click applies the slot through onPresetClicked.
			oBtn.longDown = true;
			oBtn.onLongDownCallback += onPresetSave;
			oBtn.onClickedCallback += onPresetClicked;
			oBtn.onGfxStateCallback = onGfxPreset;

			_presets[i] = Color.black;
		}

		//**********************************
		//**********************************
		_lines = new syvelinGui3dMeshChart ();
		_lines.Init ();
		_lines.gameObject.name = "_lines";
		_lines.gameObject.transform.parent = _baseItem.transform;
		_lines.gameObject.transform.localPosition = oItemPosition;
		_lines.gameObject.transform.Rotate (0, 0, 90);
		_lines.eType = EChartType.MixedLine;
		_lines.color = Color.grey;

		// Both ends are white; their positions are filled in by update_presentation.
		for (int i = 0; i < _linesColors.Length; ++i)
		{
			_linesColors[i] = Color.white;
			_linesPoints[i] = Vector3.zero;
		}

		//**********************************
		//**********************************
		_brightnessHandler = syvelin.Unity.Gui.System.CreateSlider ();
		_brightnessHandler.item.name = "_brightnessHandler";
		_brightnessHandler.item.transform.parent = oObj.transform;
		_brightnessHandler.item.transform.localPosition = oItemPosition;

		_brightnessHandler.text.text = string.Empty;
		_brightnessHandler.text.anchor = TextAnchor.UpperLeft;
		_brightnessHandler.text.Update ();
		// The 0..1 range matches the HSB brightness component the slider stands for.
		_brightnessHandler.min = 0;
		_brightnessHandler.max = 1;
		_brightnessHandler.step = 0;
		_brightnessHandler.item.mesh.isEmpty = true;
		
		// When the slider handle is released, listeners get _color with its brightness replaced by
		// the slider value; unlike the other mouse-up paths this one does not check whether the
		// slider is active.
		_brightnessHandler.handler.onUpCallback += (syvelinIGui3dButtonProController sender)=>
		{
			if (_onMouseUpCallback != null)
			{
				var c = new HSBColor(_color);
				c.b = _brightnessHandler.value;

				var newColor = c.ToColor();
				_onMouseUpCallback (this, newColor);
			}
		};

		_zHeight = oItemPosition.z;
	}
	//======================================================
	//======================================================
	public void onDestroy ()
	{
		_colorMesh.Term ();
		_textItem.Term ();
		_baseItem.Term ();
		_lines.Term ();
	}
	#endregion
	//======================================================
	//======================================================
	void onScreenChanged (float w, float h)
	{
		update_presentation ();
	}

	//======================================================
	//======================================================
	void onLayerChanged (GameObject oObj, int previousLayer)
	{
		// Copies the base object's new layer to all six children so they stay on the same layer as
		// the base item.
		_textItem.gameObject.layer = (_lines.gameObject.layer = (_colorMesh.gameObject.layer = (_colorHandler.item.layer = (_brightnessHandler.item.layer = _presetsHandler.item.layer = oObj.layer))));
	}

	//======================================================
	//======================================================
	void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation ();
	}

	//======================================================
	//======================================================
	void onTransparencyChanged (float transparency)
	{
		// Pushes the same transparency to the text, circle, handle, slider and preset matrix.
		_presetsHandler.item.transparency = (_brightnessHandler.item.transparency = (_colorHandler.item.transparency = (_colorMesh.transparency = (_textItem.transparency = transparency))));
	}

	#region Presentation Update

	//======================================================
	//======================================================
	void update_presentation ()
	{
        // Only RowStyle and IconStyle lay anything out; SummaryStyle leaves every child as it was.
        switch (item.eVisualStyle)
        {
            // Row layout: circle at the top, then the slider when withBrightness is set, then the
            // presets under a separator line.
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                if (_brightnessHandler.item.isActive)
                {
                    // The slider is switched off first and back on only when withBrightness is
                    // set, so changing withBrightness takes effect on the next layout.
                    _brightnessHandler.item.isActive = false;
                }
                if (!_lines.gameObject.activeSelf)
                {
                    _lines.gameObject.SetActive(true);
                }
                if (!_presetsHandler.item.isActive)
                {
                    _presetsHandler.item.isActive = true;
                }
                if (withBrightness)
                {
                    _brightnessHandler.item.isActive = true;
                }


                Vector3 vCSize;
                float addition = 0;
                // The circle side is 95% of the shorter base side, with a 5% top margin; a 4 by 2
                // base gives side 1.9 and margin 0.1.
                if (_baseItem.size.x >= _baseItem.size.y)
                {
                    vCSize = new Vector3(_baseItem.size.y - _baseItem.size.y * 0.05f, _baseItem.size.y - _baseItem.size.y * 0.05f);
                    addition = (_baseItem.size.y * 0.05f);
                }
                else
                {
                    vCSize = new Vector3(_baseItem.size.x - _baseItem.size.x * 0.05f, _baseItem.size.x - _baseItem.size.x * 0.05f);
                    addition = (_baseItem.size.x * 0.05f);
                }

                // If the circle would take more than 62.5% of the height, it shrinks to 55% and
                // the margin drops; for 4 by 2, 1.9 > 1.25, so the side becomes 1.045 and the
                // margin 0.
                if (vCSize.y > _baseItem.size.y * 0.625f)
                {
                    vCSize = vCSize * 0.55f;
                    addition = 0;
                }

                Vector3 position = _colorMesh.transform.localPosition;
                // The circle is centred across the width, for 4 by 2 at x = (4 - 1.045) / 2 =
                // 1.4775; children sit at negative y, below the base item's origin.
                position.x = (_baseItem.size.x - vCSize.x) * 0.5f;
                position.y = -addition;
                Vector3 vPosition = position;
                _colorMesh.transform.localPosition = position;
                _colorMesh.size = vCSize;
                _colorMesh.Update();

                // The handle is a quarter of the circle side and starts at the circle centre
                // shifted left and up by half its own size, matching the horizontal centring
                // above; this position becomes _colorHandlerOffset.
                position = _colorHandler.item.transform.localPosition;
                position.x = vPosition.x + vCSize.x * 0.5f;
                position.y = vPosition.y + vCSize.y * -0.5f;
                vCSize = _colorMesh.size * 0.25f;
                position.x -= vCSize.x * 0.5f;
                position.y += vCSize.y * 0.5f;
                _colorHandlerOffset = position;
                _colorHandler.item.transform.localPosition = position;
                _colorHandler.item.size = vCSize;

                // Must follow the handle resize and offset above, since it places the handle
                // relative to _colorHandlerOffset and uses the handle width.
                update_handlers_from_hsb();

                // The slider spans the full width with a quarter of the circle height, directly
                // under the circle.
                _brightnessHandler.item.size = new Vector3(_baseItem.size.x, _colorMesh.size.y / 4.0f);
                _brightnessHandler.item.transform.localPosition = new Vector3(
                    (_baseItem.size.x - _brightnessHandler.item.size.x) / 2.0f,
                    -_colorMesh.size.y,
                    _brightnessHandler.item.transform.localPosition.z);

                // With the slider shown, the presets take all remaining height below it; otherwise
                // they start 0.1 below the circle.
                if (_brightnessHandler.item.isActive)
                {
                    _presetsHandler.item.size = new Vector3(_baseItem.size.x, _baseItem.size.y - _colorMesh.size.y - _brightnessHandler.item.size.y);
                    _presetsHandler.item.transform.localPosition = new Vector3((_baseItem.size.x - _presetsHandler.item.size.x) / 2.0f, -(_colorMesh.size.y + _brightnessHandler.item.size.y), _presetsHandler.item.transform.localPosition.z);
                }
                else
                {
                    _presetsHandler.item.size = new Vector3(_baseItem.size.x, _baseItem.size.y - (_colorMesh.size.y + 0.1f));
                    _presetsHandler.item.transform.localPosition = new Vector3((_baseItem.size.x - _presetsHandler.item.size.x) / 2.0f, -(_colorMesh.size.y + 0.1f), _presetsHandler.item.transform.localPosition.z);
                }

                // The separator runs across the full width at the presets' top edge.
                _linesPoints[0].x = 0;
                _linesPoints[0].y = _presetsHandler.item.transform.localPosition.y;
                _linesPoints[1].x = _baseItem.size.x;
                _linesPoints[1].y = _presetsHandler.item.transform.localPosition.y;

                _lines.SetMixedLine(_linesPoints, _linesColors);
                _lines.Update();
                break;
            // Icon layout shows only the circle and slider; the presets and line are hidden but
            // are still sized below.
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                if (!_brightnessHandler.item.isActive)
                {
                    _brightnessHandler.item.isActive = true;
                }
                if (_lines.gameObject.activeSelf)
                {
                    _lines.gameObject.SetActive(false);
                }
                if (_presetsHandler.item.isActive)
                {
                    _presetsHandler.item.isActive = false;
                }

                Vector3 size;
                float add = 0;
                if (_baseItem.size.x >= _baseItem.size.y)
                {
                    size = new Vector3(_baseItem.size.y - _baseItem.size.y * 0.05f, _baseItem.size.y - _baseItem.size.y * 0.05f);
                    add = (_baseItem.size.y * 0.05f);
                }
                else
                {
                    size = new Vector3(_baseItem.size.x - _baseItem.size.x * 0.05f, _baseItem.size.x - _baseItem.size.x * 0.05f);
                    add = (_baseItem.size.x * 0.05f);
                }

                if (size.y > _baseItem.size.y * 0.625f)
                {
                    size = size * 0.55f;
                    add = 0;
                }

                Vector3 pos = _colorMesh.transform.localPosition;
                pos.x = (_baseItem.size.x - size.x) * 0.5f;
                pos.y = -add;
                Vector3 meshPosition = pos;
                _colorMesh.transform.localPosition = pos;
                _colorMesh.size = size;
                _colorMesh.Update();

                pos = _colorHandler.item.transform.localPosition;
                pos.x = meshPosition.x + size.x * 0.5f;
                pos.y = meshPosition.y + size.y * -0.5f;
                size = _colorMesh.size * 0.25f;
                pos.x -= size.x * 0.5f;
                pos.y += size.y * 0.5f;
                _colorHandlerOffset = pos;
                _colorHandler.item.transform.localPosition = pos;
                _colorHandler.item.size = size;

                update_handlers_from_hsb();

                // This is the height left under the circle and its margin, and the slider is
                // centred in it; a 1 by 2 base gives side 0.95 and margin 0.05, so height 1.0,
                // slider height 0.2375 and slider y -1.38125.
                float newHeight = _baseItem.size.y - (_colorMesh.size.x + add);

                _brightnessHandler.item.size = new Vector3(_baseItem.size.x, _colorMesh.size.y / 4.0f);
                _brightnessHandler.item.transform.localPosition = new Vector3(
                    (_baseItem.size.x - _brightnessHandler.item.size.x) / 2.0f,
                    -(_colorMesh.size.x + add) - ((newHeight - _brightnessHandler.item.size.y) / 2.0f),
                    _brightnessHandler.item.transform.localPosition.z);

                _presetsHandler.item.size = new Vector3(_baseItem.size.x, _baseItem.size.y - (_colorMesh.size.y + 0.1f));
                _presetsHandler.item.transform.localPosition = new Vector3((_baseItem.size.x - _presetsHandler.item.size.x) / 2.0f, -(_colorMesh.size.y + 0.1f), _presetsHandler.item.transform.localPosition.z);

                _linesPoints[0].x = 0;
                _linesPoints[0].y = _presetsHandler.item.transform.localPosition.y;
                _linesPoints[1].x = _baseItem.size.x;
                _linesPoints[1].y = _presetsHandler.item.transform.localPosition.y;

                _lines.SetMixedLine(_linesPoints, _linesColors);
                _lines.Update();
                break;
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                break;
        }
	}

	//======================================================
	//======================================================
	void onGfxColorHandler (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
	}

	//======================================================
	//======================================================
	void onHandlerColorClicked (syvelinIGui3dButtonProController sender)
	{
		// A click on the handle resets the picker to white: hue 0, saturation 0, brightness 1.
		_hue = 0;
		_saturation = 0;
		_brightness = 1;

		var oColor = HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1));
		// Nothing happens if the colour is already white; otherwise the handle returns to the
		// centre and listeners get a mouse-up event, not a colour-change event.
		if (_color != oColor)
		{
			_color = oColor;
			update_handlers_from_hsb();

			if (_onMouseUpCallback != null)
			{
				HSBColor c = new HSBColor(_color);
				// When the slider is active its value replaces the brightness, as in
				// onHandlerColorMouseUp.
				if (_brightnessHandler.item.isActive)
				{
					c.b = _brightnessHandler.value;
				}
				_onMouseUpCallback (this, c.ToColor());
			}
		}
	}

	//======================================================
	//======================================================
	void onHandlerColorMouseUp (syvelinSelectionManager.SelectionData oData)
	{
		// Reports the final colour after a drag; when the slider is active its value replaces the
		// brightness, so listeners get the colour the two controls show together.
		if (_onMouseUpCallback != null)
		{
			HSBColor c = new HSBColor(_color);
			if (_brightnessHandler.item.isActive)
			{
				c.b = _brightnessHandler.value;
			}
			_onMouseUpCallback (this, c.ToColor());
		}
	}

	//======================================================
	//======================================================
	void onHandlerColorDrag (syvelinSelectionManager.SelectionData oData)
	{
		// Handle position relative to the circle centre, after the drag has moved the item.
		var p = _colorHandler.item.transform.localPosition;
		var off = p - _colorHandlerOffset;

		var v = off.normalized;
		// Largest offset the handle may have: half the gap between circle and handle widths, e.g.
		// (1.045 - 0.26125) / 2 ≈ 0.392.
		var size = (_colorMesh.size.x - _colorHandler.item.size.x) * 0.5f;

		var len = off.magnitude;
		// Beyond that radius the handle is pulled back onto the rim along the same direction.
		if (len > size)
		{
			var oo = v * size;
			oo.z = p.z;
			p = oo + _colorHandlerOffset;
		}
		p.z = _colorHandlerZPosition;
		_colorHandler.item.transform.localPosition = p;

		// The up and left components give angle = PI + atan2(y, -x), which lies in 0..2PI; an
		// offset straight down, (0, -1), gives atan2(-1, 0) = -PI/2, angle PI/2 and hue 0.25.
		var vDotU = Vector3.Dot (Vector3.up, v);
		var vDotL = Vector3.Dot (Vector3.left, v);

		var angle = Mathf.PI + Mathf.Atan2 (vDotU, vDotL); // will be [0 - 2PI]

		_hue = angle / (Mathf.PI * 2);
		// Saturation uses the length before the rim clamp, so dragging past the rim yields more
		// than 1 and the clamp below brings it to 1; a length of 0.2 on a radius of 0.4 gives 0.5.
		_saturation = ((len) / size);

		_hue = Mathf.Clamp (_hue, 0, 1);
		_saturation = Mathf.Clamp (_saturation, 0, 1);

		// _color uses the stored brightness, while the handle tint uses brightness 1 so it shows
		// only hue and saturation.
		var oColor = HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1));

		var oLightColor = HSBColor.ToColor (new HSBColor (_hue, _saturation, 1, 1));
        _colorHandler.item.mesh.color = oLightColor;

		// The colour-change callback fires only when the new colour differs from _color.
		if (_color != oColor)
		{
			_color = oColor;

			if (_onColorChangeCallback != null)
			{
				_onColorChangeCallback (this, _color);
			}
		}
	}

	//======================================================
	//======================================================
	void update_handlers_from_hsb ()
	{
		// Inverse of the drag mapping: angle = hue * 2PI + PI/2 and direction (sin, cos); hue 0.25
		// gives angle PI and direction (0, -1), matching the drag example.
		var p = _colorHandler.item.transform.localPosition;

		var angleRad = _hue * Mathf.PI * 2 + Mathf.PI / 2;

		var v = new Vector3(Mathf.Sin (angleRad), Mathf.Cos (angleRad), p.z);
		var size = (_colorMesh.size.x - _colorHandler.item.size.x) * 0.5f;

		// The radius scales with saturation, so saturation 0 puts the handle on the circle centre
		// and 1 on the rim.
		var oo = v * size * _saturation;

		p = oo + _colorHandlerOffset;
		p.z = _colorHandlerZPosition;
		_colorHandler.item.transform.localPosition = p;

		// The handle is tinted with _color at full brightness, the same tint a drag gives it.
		var c = new HSBColor(_color);
		c.b = 1;
		var oLightColor = HSBColor.ToColor (c);
        _colorHandler.item.mesh.color = oLightColor;
	}

	//======================================================
	//======================================================
	void onPresetClicked (syvelinIGui3dEveButtonPresetProController sender)
	{
		// GetButtonID returns -1 for a sender that is not in the matrix; such clicks are logged
		// and ignored.
		var id = _presetsHandler.GetButtonID (sender);
		if (id == -1)
		{
			Debug.Log ("error");
			return;
		}

		// Applies the preset's hue and saturation at brightness 1 through SetColor, which fires
		// the colour-change callback if the colour differs.
		HSBColor c = new HSBColor (_presets[id]);
		c.b = 1;

		SetColor (c.ToColor ());

		// The brightness kept in the button's shadeAlpha goes onto the slider and into the
		// reported colour only when a preset-click listener exists.
		if (_onColorPresetClickCallback != null)
		{
			c.b = sender.shadeAlpha;
			if (_brightnessHandler.item.isActive)
			{
				_brightnessHandler.SetValue (c.b);
			}
			_onColorPresetClickCallback (this, id, c.ToColor ());
		}
	}

	//======================================================
	//======================================================
	void onPresetSave (syvelinIGui3dEveButtonPresetProController sender)
	{
		// A long press stores the current colour in the slot unless the slot already holds it.
		var id = _presetsHandler.GetButtonID (sender);
		if (id == -1)
		{
			return;
		}

		if (_presets [id] != _color)
		{
			_presets [id] = _color;

			HSBColor c = new HSBColor (_presets [id]);
			// The button keeps the brightness in shadeAlpha and shows the colour at full
			// brightness; onPresetClicked and SetPresetColor use the same split.
			sender.shadeAlpha = c.b;
			c.b = 1;

			_presets [id] = _color;
			sender.item.mesh.color = c.ToColor ();

			if (_onColorPresetChangeCallback != null)
			{
				_onColorPresetChangeCallback.Invoke (this, id, _presets [id]);
			}
		}
	}

	//======================================================
	//======================================================
	void onGfxPreset (syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState)
	{
		// A selected preset takes the skin's selection colour, and a deselected one returns to its
		// stored colour at full brightness.
		var id = _presetsHandler.GetButtonID (sender);
		if (id == -1)
		{
			return;
		}

		switch (eState)
		{
			case syvelinGui3dEveButtonPresetProController.EGfxState.Selected:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.selectionColor;
				break;
			case syvelinGui3dEveButtonPresetProController.EGfxState.NotSelected:
				HSBColor c = new HSBColor (_presets [id]);
				c.b = 1;
				sender.item.mesh.color = c.ToColor ();
				break;
		}
	}

	//======================================================
	//======================================================
	#region Public Interface
	//======================================================
	//======================================================
	public void SetPresetColor (int id, Color color)
	{
		// Ids below 0 or from 12 up are ignored without error; no callback fires either way.
		if (id > -1 && id < _presets.Length)
		{
			_presets [id] = color;
			HSBColor c = new HSBColor (_presets [id]);
			var buttonController = _presetsHandler.GetButton (id);
			buttonController.shadeAlpha = c.b;
			c.b = 1;
			buttonController.item.mesh.color = c.ToColor ();
		}
	}

	//======================================================
	//======================================================
	public syvelinIGui3dEveButtonPresetProController GetPresetButton (int id)
	{
		// There is no range check here; the id goes to the matrix as given.
		return _presetsHandler.GetButton (id);
	}

	//======================================================
	//======================================================
	public void SetColor (Color color)
	{
		// Setting the current colour again does nothing, so no callback fires.
		if (_color != color)
		{
			// A fully transparent colour becomes opaque with the same RGB, since Unity's
			// three-argument Color constructor sets alpha to 1.
			if (color.a == 0)
			{
				color = new Color (color.r, color.g, color.b);
			}

			_color = color;
			// The slider follows the new brightness only while it is active.
			if (_brightnessHandler.item.isActive)
			{
				var c = HSBColor.FromColor (color);
				_brightnessHandler.SetValue (c.b);
			}
			HSBColor c2 = HSBColor.FromColor (_color);

			// The HSB components are clamped to 0..1 before the handle is placed from them.
			_hue = Mathf.Clamp (c2.h, 0, 1);
			_saturation = Mathf.Clamp (c2.s, 0, 1);
			_brightness = Mathf.Clamp (c2.b, 0, 1);

			update_handlers_from_hsb ();

			if (_onColorChangeCallback != null)
			{
				_onColorChangeCallback (this, _color);
			}
		}
	}

	//======================================================
	//======================================================
	public void SetHSB (float h, float s, float b)
	{
		// The raw arguments are compared with the stored values, and clamped values are stored;
		// the slider is not moved.
		if (h != _hue || s != _saturation || b != _brightness)
		{
			var hh = Mathf.Clamp (h, 0, 1);
			var ss = Mathf.Clamp (s, 0, 1);
			var bb = Mathf.Clamp (b, 0, 1);

			_hue = hh;
			_saturation = ss;
			_brightness = bb;

			var c2 = new HSBColor (h, s, b);
			var color = c2.ToColor ();
			_color = color;

			update_handlers_from_hsb ();

			if (_onColorChangeCallback != null)
			{
				_onColorChangeCallback (this, _color);
			}
		}
	}
	//======================================================
	//======================================================
	public void SetBrightness (float value)
	{
		// Only moves the slider; this method leaves _brightness and _color as they are.
		_brightnessHandler.SetValue (value);
	}

	#endregion
	#endregion
}
