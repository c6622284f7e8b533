using System.Collections.Generic;
using UnityEngine;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using syvelin.Unity.Gui;

/// <summary>
/// syvelinEdenSlider
/// </summary>
public class syvelinEdenSlider : MonoBehaviour
{
	//
	// EDEN
	//

	private syvelinEdenParameterController	_edenController = new syvelinEdenParameterController();

	//
	// SINGLETON COMPONENT
	//

	private syvelinEdenConponentGui		_componentGui = new syvelinEdenConponentGui();

	/// <summary>
	/// Gets the parameter controller.
	/// </summary>
	/// <value>
	/// The parameter controller.
	/// </value>
	public syvelinIEdenParameterController	syvelinIEdenParameterController	{	get { return _edenController; } }

	/// <summary>
	/// Gets the componenet GUI.
	/// </summary>
	/// <value>
	/// The component GUI.
	/// </value>
	public syvelinIEdenConponentGui	syvelinIEdenConponentGui	{	get { return _componentGui; } }

	//
	// RECORDER
	//

	private syvelinIRecorder			_recorder	= null;

	/// <summary>
	/// Sets the syvelin I recorder.
	/// </summary>
	/// <value>
	/// The syvelin I recorder.
	/// </value>
	public syvelinIRecorder			syvelinIRecorder	{	set { _recorder = value; } }

	//
	// GfX
	//

	private syvelinIGui3dButtonController	_background	= null;
	private syvelinIGui3dButtonController	_btn		= null;
	private syvelinIGui3dSliderController	_slider 	= null;
	private float						_value		= 0.0f;

	/// <summary>
	/// Gets the syvelin 3d slider controller.
	/// </summary>
	/// <value>
	/// The syvelin 3d slider controller.
	/// </value>
	public syvelinIGui3dSliderController	syvelinIGui3dSliderController	{	get { return _slider; } }

	private List<float>					_ranges	= new List<float>();

	/// <summary>
	/// Gets or sets the syvelin ranges.
	/// </summary>
	/// <value>
	/// The syvelin ranges.
	/// </value>
	public List<float>				syvelinRanges
	{
		get { return _ranges; }
		set { _ranges = value; }
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		base.useGUILayout = false;
        _edenController.onDataCallback += this.syvelin_eden_OnData;

		_btn = this.GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

		_slider	= syvelinGui3dSystem.Create3dSlider().syvelinController;
		_slider.item.transform.parent	= this.transform;
		_slider.item.transform.position = new Vector3(0.0f, 0.0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
		_slider.item.selectionCallbacks.onUpCallback += syvelin_OnUp;
		_slider.step	= 0.01f;
		_slider.min		= 0.0f;
		_slider.max		= 1.0f;
		_slider.suffix	= " %";
		_slider.value	= _value;
		_slider.onFormatInfoCallback	= delegate(float value) { return (value * 100.0f).ToString("F0"); };
		_slider.Update();
		_slider.item.isActive	= false;

		_background	= syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name	= "_background";
		_background.item.transform.parent	= this.transform;
		_background.item.transform.localPosition	= new Vector3(0.0f, 0.0f, 0.01f);
		_background.item.isInteractive	= false;
		_background.item.mesh.color		= syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture	= syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { _background.item.size = newSize; };

		//
		// Component callback
		//

		_componentGui.onViewCallback	+= delegate(uint prmID, object value) {

			// Set data
			_componentGui.SetHideData(prmID, value);
			_componentGui.SetInteractiveData(prmID, value);

			this.refresh_status();
		};
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		this.refresh_gui();
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		this.refresh_status();
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
	}

	/// <summary>
	/// Blrs the on clicked.
	/// </summary>
	/// <param name='oData'>
	/// O data.
	/// </param>
	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		// Deny for readonly
		if(_componentGui.readOnly)	return;

		switch(_componentGui.viewMode)
		{
			#region Hidden
			case syvelinEEdenConponentGuiViewMode.Hidden:
			case syvelinEEdenConponentGuiViewMode.Classic:
			{
				_btn.item.mesh.isTrasparent	= true;
				_slider.item.isActive		= true;
				_slider.item.size	= new Vector3(1.0f, 0.2f, 0.0f);
				var vCenter = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
				_slider.item.transform.position = new Vector3(vCenter.x - (_slider.item.size.x * 0.5f), vCenter.y + (_slider.item.size.y * 0.5f), 0.0f);
				_slider.item.MoveInsideScreen();

				// Show modal
				syvelinGui3dSystem.ShowModalRegionUnder(_slider.item, true, true, this.syvelin_OnLostFocus);
				break;
			}
			#endregion
			#region Modal
			case syvelinEEdenConponentGuiViewMode.Modal:
			{
				_slider.item.isActive		= true;
				_slider.item.size	= new Vector3(1.5f, 0.5f, 0.0f);

				// Remove the scale
				var vParentScale	= _slider.item.transform.lossyScale;
				var vLocalScale		= _slider.item.transform.localScale;
				vLocalScale.x /= vParentScale.x;
				vLocalScale.y /= vParentScale.y;
				vLocalScale.z /= vParentScale.z;
				_slider.item.transform.localScale	= vLocalScale;
				_slider.item.AlignToScreen();
				var vPosition	= _slider.item.transform.position;
				vPosition.z		= 0.0f;
				_slider.item.transform.position		= vPosition;

				// Show modal
				syvelinGui3dSystem.ShowModalRegionUnder(_slider.item, true, false, this.syvelin_OnLostFocus);
				break;
			}
			#endregion
		}

		//
		// Blurred background
		//

		syvelinGui3dSystem.SetBlurredBackground(_slider.item);
	}

	/// <summary>
	/// Blrs the on lost focus.
	/// </summary>
	private void syvelin_OnLostFocus()
	{
		_slider.item.isActive		= false;
		refresh_gui();
	}

	/// <summary>
	/// Blrs the on up.
	/// </summary>
	/// <param name='oData'>
	/// O data.
	/// </param>
	private void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
	{
		this.set_value(_slider.GetNormalizedValue());
	}

	/// <summary>
	/// Blrs the eden on data.
	/// </summary>
	/// <param name='iFrame'>
	/// I frame.
	/// </param>
	private void syvelin_eden_OnData(IFrame iFrame)
	{
		var v	= iFrame.GetAsFloat();
		_value	= v;
		_slider.SetFromNormalizedValue(_value);
		refresh_status();
	}

	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <param name='value'>
	/// Value.
	/// </param>
	private void set_value(float value)
	{
		if(value != _value)
		{
			_value	= value;

			// Send data
			_edenController.SendValue(_value);

			refresh_status();
		}

		// Recorder
		if((_recorder != null) && (_recorder.isRecording))	_recorder.Add(_edenController.uid, _value.ToString());
	}

	private void waiting_state()
	{
		var oCol = _btn.item.mesh.color;
		var oTextColor	= _btn.text.color;
		oCol.a = oTextColor.a = 0.25f;
		_btn.item.mesh.color	= oCol;
		_btn.text.color			= oTextColor;
	}

	private void refresh_gui()
	{
		int id	= this.get_state_from_value();
		var oStateGfx = _btn.item.mesh.GetGraphicState(id);

		// Restore opacity after waiting state
		var oMeshCol	= _btn.item.mesh.color;
		var oTextCol	= _btn.text.color;
		oMeshCol.a = oTextCol.a = 1.0f;
		_btn.item.mesh.color	= oMeshCol;
		_btn.text.color			= oTextCol;

		//
		// Background
		//

		if(oStateGfx != null)
		{
			// Graphic
			_btn.item.mesh.SetGraphicState(id);
			_background.item.isActive	= _componentGui.enableCircle;
			if(_componentGui.enableCircle)
			{
				// Color
				if(oStateGfx.isColored)
				{
					// Color
					_btn.item.mesh.color = Color.white;
					_background.item.mesh.color	= new Color(oStateGfx.color.r, oStateGfx.color.g, oStateGfx.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					// Texture
					_background.item.mesh.color	= syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}

		switch(_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Hidden:
			{
				_btn.item.mesh.isTrasparent			= _background.item.mesh.isTrasparent	= true;
				return;
			}
			default:
			{
				_btn.item.mesh.isTrasparent			= _background.item.mesh.isTrasparent	= _componentGui.isHide;
				break;
			}
		}

		//
		// Interactive
		//

		_btn.item.isInteractive	= _componentGui.isInteractive;
		if(!_componentGui.isInteractive)	_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
	}

	//
	// Utility
	//

	private void refresh_status()
	{
		if(_edenController.waitingResponse)
		{
			this.waiting_state();
		}
		else
		{
			this.refresh_gui();
		}
	}

	/// <summary>
	/// Gets the state from value.
	/// </summary>
	/// <returns>
	/// The state from value.
	/// </returns>
	private int get_state_from_value()
	{
		int id	= -1;
		var v	= _slider.GetNormalizedValue();
		for(int i=0; i<_ranges.Count; i+=2)
		{
			id++;
			if((v >= _ranges[i]) && (v < _ranges[i + 1]))	return id;
		}
		if(id == -1)	id = 0;
		return id;
	}
}
