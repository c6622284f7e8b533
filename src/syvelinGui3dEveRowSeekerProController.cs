/*
 * Drives a row item with two seek buttons, previous and next, which are created as children of the
 * row and laid out according to the row's visual style. In row style the buttons sit side by side
 * at the right end and blink through coroutines on the host behaviour. In summary style they split
 * the row in half, and the pressed one takes the selection colour. In icon style both buttons fill
 * the item and only one is shown; clicking it widens the item threefold, switches it to summary
 * style and moves it onto the overlay layer, and the close handler given to the overlay camera
 * reverses all of that. Most state changes end in update_presentation, which rebuilds sizes,
 * positions, visibility and interactivity from the shared fields.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity;
using static syvelin.Eden.SceneGraph;

public class syvelinGui3dEveRowSeekerProController : syvelinIGui3dEveRowSeekerProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Host whose StartCoroutine and StopCoroutine run the blink routines by name. It stays null
	/// until onAwake, and co_Manager skips blinking while it is null.
	/// </summary>
	private MonoBehaviour _behaviour;
	private syvelinIGui3dButtonProController _buttonPrev;
	private syvelinIGui3dButtonProController _buttonNext;
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	/// <summary>
	/// Last value given to SetValue; button clicks do not change it. In icon style it picks the
	/// visible button: NextPlay shows next, and any other value shows prev.
	/// </summary>
	private ESeekerValue _seekerValue;
	/// <summary>
	/// Local z offset of the buttons in front of the row, set to -0.001 in onAwake.
	/// </summary>
	private float _zHeight = 0.0f;
	private syvelinGui3dEveRowSeekerProEvent _onValueChangeCallback = null;
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
	private syvelinGui3dEveRowProEvent _onClickedCallback = null;
	private IconModel _prevIcon = new IconModel();
	private IconModel _nextIcon = new IconModel();
	/// <summary>
	/// Set for good by the first DisableAllInteraction call. From then on update_presentation
	/// leaves button transparency and interactivity alone, even after DisableAllInteraction(false).
	/// </summary>
	private bool _preserveInteraction = false;
	private bool _isHide = false;
	private bool _isDisable = false;
	private bool _isTimerMode = false;
	/// <summary>
	/// True while the item is expanded on the overlay layer. While it is set, co_Manager skips its
	/// refresh, and a refresh in summary style runs _onCloseSeekerMode.
	/// </summary>
	private bool _editMode = false;
	/// <summary>
	/// Given to the overlay camera as its close callback; it shrinks the expanded item back to icon
	/// style.
	/// </summary>
	private OverlayLayerEvent _onCloseSeekerMode = null;

	//	properties
	public syvelinIGui3dMesh buttonPrevMesh {
		get { return _buttonPrev.item.mesh; }
	}

	public syvelinIGui3dMesh buttonNextMesh {
		get { return _buttonNext.item.mesh; }
	}

	public bool isButtonPrevGfxActive {
		get { return _buttonPrev.item.isActive; }
	}

	public bool isButtonNextGfxActive {
		get { return _buttonNext.item.isActive; }
	}

	public IconModel prevIcon {
		get { return _prevIcon; }
	}

	public IconModel nextIcon {
		get { return _nextIcon; }
	}


	//	syvelinIGui3dEveRowSeekerPro members:
	public syvelinGui3dEveRowProController baseItemRow {
		get { return _baseItem; }
	}
	public syvelinIGui3dItem item {
		get { return _baseItem.item; }
	}
	public syvelinIGui3dMeshText text {
		get { return _baseItem.text; }
	}
	public float zHeight {
		get { return _zHeight; }
	}
	public bool isFeedbackBarVisible {
		get { return _baseItem.isFeedbackBarVisible; }
		set { _baseItem.isFeedbackBarVisible = value; }
	}
	public bool isArrowSubMenuVisible {
		get { return _baseItem.isArrowSubMenuVisible; }
		set { _baseItem.isArrowSubMenuVisible = value; }
	}
	public syvelinGui3dEveRowSeekerProEvent onValueChangeCallback {
		get { return _onValueChangeCallback; }
		set { _onValueChangeCallback = value; }
	}
	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback {
		get { return _onClickComponentCallback; }
		set { _onClickComponentCallback = value; }
	}
	public syvelinGui3dEveRowProEvent onClickedCallback {
		get { return _onClickedCallback; }
		set { _onClickedCallback = value; }
	}
	
	//	syvelinIGui3dBaseController members:
	public void Update() 
	{
		update_presentation();
	}
	
	/// <summary>
	/// Only a real change is forwarded to the base row and triggers a refresh. In
	/// update_presentation a hidden row makes both button meshes transparent.
	/// </summary>
	public bool IsHide {
		get { return _isHide; }
		set {
			if (_isHide != value) {
				_isHide = value;
				_baseItem.IsHide = value;
				update_presentation();
			}
		}
	}

	/// <summary>
	/// Works like IsHide. A disabled row gives both buttons transparency 0.5 and turns off their
	/// interaction, unless DisableAllInteraction has been called.
	/// </summary>
	public bool IsDisable {
		get { return _isDisable; }
		set {
			if (_isDisable != value) {
				_isDisable = value;
				_baseItem.IsDisable = value;
				update_presentation();
			}
		}
	}

	/// <summary>
	/// In timer mode clicks only raise onClickComponentCallback, and the item never expands or
	/// collapses.
	/// </summary>
	public bool isTimerMode {
		get { return _isTimerMode; }
		set { _isTimerMode = value; }
	}

	/// <summary>
	/// The base row is woken first because its item supplies the callbacks subscribed here and the
	/// transform the buttons are parented to.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour) 
	{
		_behaviour = behaviour;
		
		_baseItem.onAwake(behaviour);
		
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;
			 
		// Only z is used: the buttons sit 0.001 in front of the row, and the same value becomes
		// zHeight.
		Vector3 aspects = new Vector3(0.0f, 0.0f, -0.001f);
		// Acts only outside timer mode and only while the item is in summary style, so a repeated
		// close does nothing.
		_onCloseSeekerMode += delegate() {
			if (_isTimerMode == false)
			{
				if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle)
				{
					_editMode = false;
					_baseItem.item.layer = syvelin.Unity.Gui.System.mainLayerID;
					syvelin.Unity.Gui.System.ShowOverlayCamera(false);
					
					// The anchor is the position moved half the scaled width to the right and half
					// the scaled height down, and it stays fixed while the width is divided by
					// three. With scale 1, x 0 and width 6, the anchor is 3, the new width is 2
					// and the new x is 2.
					Vector3 previousPosition = _baseItem.item.transform.position;
					previousPosition = new Vector3(previousPosition.x + _baseItem.item.size.x / 2.0f * _baseItem.item.transform.lossyScale.x,
											   	   previousPosition.y - _baseItem.item.size.y / 2.0f * _baseItem.item.transform.lossyScale.y);
					
					_baseItem.item.size = new Vector3(_baseItem.item.size.x  / (float)3, _baseItem.item.size.y);
					// z moves back by 0.1, undoing the -0.1 applied on expansion.
					_baseItem.item.transform.position = new Vector3(previousPosition.x - _baseItem.item.size.x / 2.0f * _baseItem.item.transform.lossyScale.x,
				                                   					previousPosition.y + _baseItem.item.size.y / 2.0f * _baseItem.item.transform.lossyScale.y,
																	_baseItem.item.transform.position.z + 0.1f);
					
					_baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_editMode = false;
					update_presentation();
				}
			}
       	};
			
		//	prev button:
		_buttonPrev = syvelin.Unity.Gui.System.CreateButton();
		_buttonPrev.item.name = "prev";
		_buttonPrev.item.gameObject.transform.parent = _baseItem.item.transform;
		_buttonPrev.item.gameObject.transform.localPosition = new Vector3(_buttonPrev.item.gameObject.transform.localPosition.x,
	                                                                  	  _buttonPrev.item.gameObject.transform.localPosition.y,
	                                                                  	  aspects.z);
		_buttonPrev.text.text = string.Empty;
		// Graphic state changes of the button are ignored.
		_buttonPrev.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
		};
		// In timer mode a click only raises onClickComponentCallback. Outside icon style it
		// reports PrevPlay and recolours or blinks the button. In icon style it instead expands
		// the item and reports no value.
		_buttonPrev.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			if (_isTimerMode == true)
			{
				if (_onClickComponentCallback != null)
					_onClickComponentCallback();
			}
			else if (_baseItem.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.IconStyle)
			{
				if (_onValueChangeCallback != null)
					_onValueChangeCallback(this, ESeekerValue.PrevPlay);
				
				co_Manager(ESeekerValue.PrevPlay);
			}
			
			if (_isTimerMode == false)
			{
				if (_editMode == false)
				{
					if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle)
					{
						Vector3 previousPosition = _baseItem.item.transform.position;
						// Uses the same anchor as the close handler, but the width triples. With
						// scale 1, x 0 and width 2, the anchor is 1, the new width is 6 and the
						// new x is -2; z moves by -0.1.
						previousPosition = new Vector3(previousPosition.x + _baseItem.item.size.x / 2.0f * _baseItem.item.transform.lossyScale.x,
												   	   previousPosition.y - _baseItem.item.size.y / 2.0f * _baseItem.item.transform.lossyScale.y);
						
						_baseItem.item.size = new Vector3(_baseItem.item.size.x * 3, _baseItem.item.size.y);
						_baseItem.item.transform.position = new Vector3(previousPosition.x - _baseItem.item.size.x / 2.0f * _baseItem.item.transform.lossyScale.x,
				                                   					previousPosition.y + _baseItem.item.size.y / 2.0f * _baseItem.item.transform.lossyScale.y,
																	 	_baseItem.item.transform.position.z - 0.1f);
						
						_baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
						// This refresh runs before _editMode is set. With edit mode already on,
						// the summary-style refresh would call the close handler and collapse the
						// item at once.
						update_presentation();
						
						// The overlay camera receives the close handler, and the item then moves
						// to the overlay layer until that handler runs.
						syvelin.Unity.Gui.System.ShowOverlayCamera(true, true, _onCloseSeekerMode);
						_baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
						_editMode = true;
					}
				}
			}
			
		};
		
		//	next button:
		_buttonNext = syvelin.Unity.Gui.System.CreateButton();
		_buttonNext.item.gameObject.transform.parent = _baseItem.item.transform;
		_buttonNext.item.gameObject.transform.localPosition = new Vector3(_buttonNext.item.gameObject.transform.localPosition.x,
	                                                                  	  _buttonNext.item.gameObject.transform.localPosition.y,
	                                                                  	  aspects.z);
		_buttonNext.text.text = string.Empty;
		_buttonNext.item.name = "next";
		_buttonNext.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
		};
		// Mirrors the prev handler, using NextPlay.
		_buttonNext.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			if (_isTimerMode == true)
			{
				if (_onClickComponentCallback != null)
					_onClickComponentCallback();
			}
			else if (_baseItem.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.IconStyle)
			{
				if (_onValueChangeCallback != null)
					_onValueChangeCallback(this, ESeekerValue.NextPlay);
				
				co_Manager(ESeekerValue.NextPlay);
			}
			
			if (_isTimerMode == false)
			{	
				if (_editMode == false)
				{
					if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle)
					{	
						Vector3 previousPosition = _baseItem.item.transform.position;
						previousPosition = new Vector3(previousPosition.x + _baseItem.item.size.x / 2.0f * _baseItem.item.transform.lossyScale.x,
												   	   previousPosition.y - _baseItem.item.size.y / 2.0f * _baseItem.item.transform.lossyScale.y);
								
						_baseItem.item.size = new Vector3(_baseItem.item.size.x * 3, _baseItem.item.size.y);
						_baseItem.item.transform.position = new Vector3(previousPosition.x - _baseItem.item.size.x / 2.0f * _baseItem.item.transform.lossyScale.x,
				                                   				 	previousPosition.y + _baseItem.item.size.y / 2.0f * _baseItem.item.transform.lossyScale.y,
																	 	_baseItem.item.transform.position.z - 0.1f);
								
						_baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
						update_presentation();
								
						syvelin.Unity.Gui.System.ShowOverlayCamera(true, true, _onCloseSeekerMode);
						_baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
						_editMode = true;
					}
				}
			}
		};
		
		_zHeight = aspects.z;
	}
	
	/// <summary>
	/// Only the base row is torn down; the buttons were parented to its transform in onAwake.
	/// </summary>
	public void onDestroy() 
	{
		_baseItem.onDestroy();
	}
	
	private void onScreenChanged(float w, float h) 
	{
		update_presentation();
	}
	
	/// <summary>
	/// The buttons follow the row's layer so they render with it on the main or overlay layer.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer) 
	{
		int dstLayer = oObj.layer;
		_buttonPrev.item.layer = dstLayer;
		_buttonNext.item.layer = dstLayer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) 
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
		// Both buttons take the row's transparency. update_presentation may later overwrite it
		// with 0 or 0.5 unless interaction is preserved.
		_buttonNext.item.transparency = _buttonPrev.item.transparency = transparency;
	}
	
	/// <summary>
	/// Rebuilds button sizes, positions and mesh scales for the row's current style, then applies
	/// the hide and disable flags and refreshes the base row. Button positions are local to the
	/// row, with x measured from its origin.
	/// </summary>
	private void update_presentation() 
	{
		switch(item.eVisualStyle)
		{
		case syvelinGui3dItem.EVisualStyle.RowStyle:
			{
				//	buttonNext:
				_buttonPrev.item.isActive = true;
				_buttonNext.item.isActive = true;
				Vector3 parentSize = _baseItem.item.size;
				
				Vector3 currentPosition = _buttonNext.item.transform.localPosition;
				Vector3 initialSize = _baseItem.item.size;
				
				// Next is flush with the right end at x = width - button width, and prev sits one
				// button further left at width - 2 × button width. With width 6 and buttons 1
				// wide, next is at 5 and prev at 4.
				_buttonNext.item.size = (Vector3)msUtility.CalculateComponentSize(_baseItem.item.size.x, 2);
				_buttonNext.item.gameObject.transform.localPosition = new Vector3(initialSize.x - _buttonNext.item.size.x,
		                                                                    	  - parentSize.y / 2.0f + _buttonNext.item.size.y / 2.0f,
		                                                                    	  currentPosition.z);
				_buttonNext.item.mesh.scale = msUtility.CalculateScale(_buttonNext.item.size, 0.75f);
				_buttonNext.item.mesh.Update();
				
				//	buttonPrev:
				currentPosition = _buttonPrev.item.transform.localPosition;
				
				_buttonPrev.item.size = (Vector3)msUtility.CalculateComponentSize(_baseItem.item.size.x, 2);
				_buttonPrev.item.gameObject.transform.localPosition = new Vector3(initialSize.x - _buttonPrev.item.size.x * 2.0f,
		                                                                    	  - parentSize.y / 2.0f  + _buttonPrev.item.size.y / 2.0f,
		                                                                    	  currentPosition.z);
				// Prev's mesh scale is computed from next's size; the two sizes are equal in every
				// style.
				_buttonPrev.item.mesh.scale = msUtility.CalculateScale(_buttonNext.item.size, 0.75f);
				_buttonPrev.item.mesh.Update();
										
				// The text offset and both button widths are passed with the row width to
				// TextOverFlowScale. The result becomes the base row's overflowScale before the
				// text is redrawn.
				List<float> overlapSize = new List<float>();
				overlapSize.Add(_baseItem.text.offset.x);
				overlapSize.Add(_buttonPrev.item.size.x);
				overlapSize.Add(_buttonNext.item.size.x);
				
				_baseItem.overflowScale = msUtility.TextOverFlowScale(overlapSize, _baseItem.item.size.x);
				_baseItem.text.Update();
			}
			break;
		case syvelinGui3dItem.EVisualStyle.SummaryStyle:
			{
				//	buttonNext:
				_buttonPrev.item.isActive = true;
				_buttonNext.item.isActive = true;
				Vector3 parentSize = _baseItem.item.size;
				
				Vector3 currentPosition = _buttonNext.item.transform.localPosition;
				Vector3 initialSize = _baseItem.item.size;
				
				// Each button takes half the row's width and its full height, so next sits at
				// width/2 and prev at 0. With width 6, both buttons are 3 wide, at x 3 and x 0.
				_buttonNext.item.size = new Vector3(_baseItem.item.size.x / (float)2, _baseItem.item.size.y);
				_buttonNext.item.gameObject.transform.localPosition = new Vector3(initialSize.x - _buttonNext.item.size.x,
		                                                                    	  - parentSize.y / 2.0f + _buttonNext.item.size.y / 2.0f,
		                                                                    	  currentPosition.z);
				_buttonNext.item.mesh.scale = msUtility.CalculateScale(_buttonNext.item.size, 0.75f);
				_buttonNext.item.mesh.Update();
				
				//	buttonPrev:
				currentPosition = _buttonPrev.item.transform.localPosition;
				
				_buttonPrev.item.size = new Vector3(_baseItem.item.size.x  / (float)2, _baseItem.item.size.y);
				_buttonPrev.item.gameObject.transform.localPosition = new Vector3(initialSize.x - _buttonPrev.item.size.x * 2.0f,
		                                                                    	  - parentSize.y / 2.0f  + _buttonPrev.item.size.y / 2.0f,
		                                                                    	  currentPosition.z);
				_buttonPrev.item.mesh.scale = msUtility.CalculateScale(_buttonNext.item.size, 0.75f);
				_buttonPrev.item.mesh.Update();
				
				// With edit mode on, any refresh in summary style, including one from Update, runs
				// the close handler and returns the item to icon style.
				if (_editMode == true)
				{
					_onCloseSeekerMode();
				}	
			}
			break;
		case syvelinGui3dItem.EVisualStyle.IconStyle:
				Vector3 initialSize_0 = _baseItem.item.size;
				
				// Only one button is active. PrevStop, NextStop and any other value fall to the
				// branches that show prev.
				if (_seekerValue == ESeekerValue.NextPlay)
				{
					_buttonNext.item.isActive = true;
					_buttonPrev.item.isActive = false;
				}
				else if (_seekerValue == ESeekerValue.PrevPlay)
				{
					_buttonNext.item.isActive = false;
					_buttonPrev.item.isActive = true;
				}
				else
				{
					_buttonNext.item.isActive = false;
					_buttonPrev.item.isActive = true;
				}
				
				//	buttonNext:
				Vector3 currentPosition_0 = _buttonNext.item.transform.localPosition;
				  	
				// Both buttons take the item's full size and sit at x 0, overlapping; the active
				// flag decides which one is seen.
				_buttonNext.item.size = new Vector3(initialSize_0.x, initialSize_0.y);
				_buttonNext.item.gameObject.transform.localPosition = new Vector3((initialSize_0.x - _buttonNext.item.size.x) / 2.0f,
		                                                                    	  - initialSize_0.y / 2.0f + _buttonNext.item.size.y / 2.0f,
		                                                                    	  currentPosition_0.z);
				_buttonNext.item.mesh.scale = msUtility.CalculateScale(_buttonNext.item.size, 0.75f);
				_buttonNext.item.mesh.Update();
				
				//	buttonPrev:
				currentPosition_0 = _buttonPrev.item.transform.localPosition;
				
				_buttonPrev.item.size = new Vector3(initialSize_0.x , initialSize_0.y);
				_buttonPrev.item.gameObject.transform.localPosition = new Vector3((initialSize_0.x  - _buttonPrev.item.size.x) / 2.0f,
		                                                                    	  - initialSize_0.y / 2.0f + _buttonPrev.item.size.y / 2.0f,
		                                                                    	  currentPosition_0.z);
				_buttonPrev.item.mesh.scale = msUtility.CalculateScale(_buttonNext.item.size, 0.75f);
				_buttonPrev.item.mesh.Update();
			break;
		}
		
		// Skipped once DisableAllInteraction has been called.
		if (_preserveInteraction == false)
		{
			if (_isHide == true)
			{
				_buttonPrev.item.mesh.isTrasparent = true;
				_buttonNext.item.mesh.isTrasparent = true;
			}
			else
			{
				_buttonPrev.item.mesh.isTrasparent = false;
				_buttonNext.item.mesh.isTrasparent = false;
			}
          
			if (_isDisable == true)
			{
				// Disabled buttons get transparency 0.5 and no interaction; enabled ones get 0 and
				// their interaction back.
				_buttonPrev.item.transparency = 0.5f;
				_buttonPrev.item.isInteractive = false;
              
				_buttonNext.item.transparency = 0.5f;
				_buttonNext.item.isInteractive = false;
			}
			else
			{
				_buttonPrev.item.transparency = 0.0f;
				_buttonPrev.item.isInteractive = true;
              
				_buttonNext.item.transparency = 0.0f;
				_buttonNext.item.isInteractive = true;
			}
		}
		
		_baseItem.item.eVisualStyle = item.eVisualStyle;
		_baseItem.Update();
	}
	
	//	syvelinIGui3dEveRowSeekerPro members:
	public void SetValue(ESeekerValue value) 
	{
		// Any of the four known values is stored and passed to co_Manager. Any other value is
		// ignored and leaves the stored one unchanged.
		switch(value)
		{
		case ESeekerValue.NextPlay:
			{
				_seekerValue = value;
				co_Manager(value);
			}
			break;
		case ESeekerValue.NextStop:
			{
				_seekerValue = value;
				co_Manager(value);
			}
			break;
		case ESeekerValue.PrevPlay:
			{
				_seekerValue = value;
				co_Manager(value);
			}
			break;
		case ESeekerValue.PrevStop:
			{
				_seekerValue = value;
				co_Manager(value);
			}
			break;
		}
	}
	
	public ESeekerValue GetValue() 
	{
		return _seekerValue;
	}

	public void SetIcon(IconModel iconPrev, IconModel iconNext)
	{
		// Both references are stored even when null, but only non-null icons are applied to the
		// meshes. co_Manager reads both stored icons' colours in summary style, so they must then
		// be non-null.
		_prevIcon = iconPrev;
		_nextIcon = iconNext;

		if (iconPrev != null) {
			_buttonPrev.item.mesh.texture = _prevIcon.Icon;
			_buttonPrev.item.mesh.textureSize = _prevIcon.IconTextureSize;
			_buttonPrev.item.mesh.textureOffset = _prevIcon.IconTextureOffset;
			_buttonPrev.item.mesh.color = _prevIcon.IconTextureColor;
			_buttonPrev.item.mesh.Update();
		}

		if (iconNext != null) {
			_buttonNext.item.mesh.texture = _nextIcon.Icon;
			_buttonNext.item.mesh.textureSize = _nextIcon.IconTextureSize;
			_buttonNext.item.mesh.textureOffset = _nextIcon.IconTextureOffset;
			_buttonNext.item.mesh.color = _nextIcon.IconTextureColor;
			_buttonNext.item.mesh.Update();
		}
	}

	
	/// <summary>
	/// Gives visual feedback for a seek value according to the style: row style blinks, summary
	/// style highlights, and icon style only refreshes.
	/// </summary>
	private void co_Manager(ESeekerValue value)
	{
		if (item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle) {
			if (_behaviour != null) {
				if (value == ESeekerValue.NextPlay) { 
					// The running blink is stopped and the alpha reset to 255 before restarting,
					// so repeated Play values restart one blink from full opacity. The routine is
					// started by method name on _behaviour, so the host must have a method with
					// that name.
					_behaviour.StopCoroutine("co_BlinkNext");
					Color32 colorBack = _buttonNext.item.mesh.color;
					_buttonNext.item.mesh.color = new Color32(colorBack.r, colorBack.g, colorBack.b, 255);
					_behaviour.StartCoroutine("co_BlinkNext");
				}
				else if (value == ESeekerValue.NextStop) {
					// Stop values end the blink and leave the button at full alpha.
					_behaviour.StopCoroutine("co_BlinkNext");
					Color32 colorBack = _buttonNext.item.mesh.color;
					_buttonNext.item.mesh.color = new Color32(colorBack.r, colorBack.g, colorBack.b, 255);
				}				
				else if (value == ESeekerValue.PrevPlay) { 
					_behaviour.StopCoroutine("co_BlinkPrev");
					Color32 colorBack = _buttonPrev.item.mesh.color;
					_buttonPrev.item.mesh.color = new Color32(colorBack.r, colorBack.g, colorBack.b, 255);
					_behaviour.StartCoroutine("co_BlinkPrev");
				}
				else if (value == ESeekerValue.PrevStop) {
					_behaviour.StopCoroutine("co_BlinkPrev");
					Color32 colorBack = _buttonPrev.item.mesh.color;
					_buttonPrev.item.mesh.color = new Color32(colorBack.r, colorBack.g, colorBack.b, 255);
				}					
			}
		}
		else if (item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle) {
			// The pressed button takes the skin's selection colour, and the other returns to its
			// icon's colour.
			if (value == ESeekerValue.PrevPlay) { 
				_buttonPrev.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
				_buttonNext.item.mesh.color = _nextIcon.IconTextureColor;
			}
			else if (value == ESeekerValue.NextPlay) { 
				_buttonNext.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
				_buttonPrev.item.mesh.color = _prevIcon.IconTextureColor;
			}
		}
		
		// There is no refresh in edit mode, because a summary-style refresh there would run the
		// close handler.
		if (_editMode == false) {
			update_presentation();
		}	
	}

	public void DisableAllInteraction(bool value)
	{
		// true disables the row and both buttons, and false enables them. Either way
		// _preserveInteraction becomes true, so later refreshes keep these settings.
		item.isInteractive = (value ? false : true);
		_buttonPrev.item.isInteractive = (value ? false : true);
		_buttonNext.item.isInteractive = (value ? false : true);

		_preserveInteraction = true;
	}
}
