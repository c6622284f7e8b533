/*
 * Lays out a titled panel of square 3D buttons and tracks which one is selected. onAwake builds
 * the background item and the title text and must run before any other member, since nearly every
 * path reads them. CreateButton parents each new button to the background and routes its click
 * through onClicked into SelectButton, which fires the deselect then select callbacks by index.
 * Buttons sit in a single row until ReorderButtons sets a row width, then in a grid. bestFitSize
 * follows every size change, but button positions are refreshed only by Update or by a resize of
 * the background.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dButtonsBoxController : syvelinIGui3dButtonsBoxController, syvelinIGui3dBaseController {

	private syvelinGui3dItem				_baseItem				= null;

	private syvelinGui3dMeshText			_textItem				= null;

	private int							_horizontalCount		= 0;

	private syvelinButtonsBoxSelectCallback	_onSelectCallback		= null;
	private syvelinButtonsBoxDeselectCallback	_onDeselectCallback		= null;

	/// <summary>
	/// Order matters: a button's index in this list is the id passed to the callbacks and stored in
	/// _selectedButton.
	/// </summary>
	private List<syvelinIGui3dButtonController>	_buttons			= new List<syvelinIGui3dButtonController>();
	/// <summary>
	/// Index into _buttons of the current selection, or -1 when nothing is selected.
	/// </summary>
	private int							_selectedButton			= -1;
	/// <summary>
	/// Width and height the background would need to hold the title and all buttons; z stays 0.
	/// </summary>
	private Vector3						_bestFitSize			= new Vector3( 1.0f, 1.0f, 0.0f );

	public syvelinGui3dButtonsBoxController(){}

	public syvelinIGui3dItem item{ get{ return _baseItem; } }

	public syvelinIGui3dMeshText text{ get{ return _textItem; } }

	public float zHeight{
        get { return 0.0f; } // no Z height.. this is flush wish the surface
    }

    private float		_spaceBetweenItems		= 0.01f;
    public float spaceBetweenItems {
    	get{ return _spaceBetweenItems; }
    	set{
    		 _spaceBetweenItems = value;
    		update_bestfit();
    	}
    }

	private float		_buttonSize				= 0.4f;
    public float buttonSize {
    	get{ return _buttonSize; }
    	set{
    		 _buttonSize = value;
    		 update_bestfit();
    	}
    }

    public Vector3 bestFitSize{
    	get{ return _bestFitSize; }
    }

    public int buttonsCount{ get{ return _buttons.Count; } }

    public syvelinIGui3dButtonController CreateButton(){
		syvelinGui3dButton oButton = syvelinGui3dSystem.Create3dButton();
		oButton.transform.parent = _baseItem.gameObject.transform;
		// The z of -0.01 matches the title and layout offsets and keeps the button off the
		// background plane; x and y hold only until the next Update.
		oButton.transform.localPosition = new Vector3( 0.0f, 0.0f, -0.01f );

		syvelinIGui3dButtonController oButtonControl = oButton.syvelinController;
		// A click selects this button through onClicked.
		oButtonControl.onClickedCallback		+= onClicked;


		oButtonControl.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        oButtonControl.item.mesh.cornerRadius 	  = syvelinGui3dSystem.cornerRadiusWidget;


		oButtonControl.text.editable = false;

		oButtonControl.item.mesh.Update();

		_buttons.Add( oButtonControl );

		// Recomputed after Add so the fit counts the new button; button positions are not
		// refreshed here.
		update_bestfit();

		return oButtonControl;
    }

    public syvelinIGui3dButtonController GetSelectButton(){
    	syvelinIGui3dButtonController oButton = null;
    	if( _selectedButton != -1 ){
    		oButton = _buttons[ _selectedButton ];
    	}

    	return oButton;
    }

    /// <summary>
    /// Out-of-range ids are clamped rather than rejected: with 3 buttons, id 5 returns button 2 and
    /// id -1 returns button 0. An empty box returns null.
    /// </summary>
    public syvelinIGui3dButtonController GetButton( int id ){
    	syvelinIGui3dButtonController oButton = null;
    	if( _buttons.Count > 0 ){
    		if( id >= _buttons.Count ){
				 id = _buttons.Count - 1;
			}
			if( id < 0 ){
				id = 0;
			}
    		oButton = _buttons[ id ];
    	}
    	return oButton;
    }

    /// <summary>
    /// Uses the same clamping as GetButton. The previous selection is deselected first even when it
    /// is the same button, so re-selecting a selected button fires deselect and then select again.
    /// </summary>
    public syvelinIGui3dButtonController SelectButton( int id ){
    	syvelinIGui3dButtonController oButton = null;
    	if( _buttons.Count > 0 ){
    		if( id >= _buttons.Count ){
				 id = _buttons.Count - 1;
			}
			if( id < 0 ){
				id = 0;
			}
    		oButton = _buttons[ id ];
    		if( _selectedButton != -1 ){
    			deselect_button( _buttons[ _selectedButton ], _selectedButton );
    		}
    		_selectedButton = id;
			select_button( oButton, _selectedButton );
    	}
    	return oButton;
    }

    /// <summary>
    /// Resets the look by calling the default handler directly, so a handler assigned through
    /// onDeselectCallback is not called here.
    /// </summary>
    public void DeselectAll(){
    	if( _selectedButton != -1 ){
			deselect_button_default( _buttons[ _selectedButton ], _selectedButton );
		}
		_selectedButton = -1;
    }

    /// <summary>
    /// Width of one button that lets maxItemsPerRow buttons fit across the background. Example:
    /// width 2, corner radius 0.1, spacing 0.01 and 4 per row give 0.5 - 0.025 - 0.0125 = 0.4625.
    /// </summary>
    public float GetBestButtonSize( int maxItemsPerRow ){
    	float fSize = ( float )maxItemsPerRow;
    	return _baseItem.size.x / fSize - _baseItem.mesh.cornerRadius / fSize - ( _spaceBetweenItems + ( _spaceBetweenItems / fSize ) );
    }

    /// <summary>
    /// Switches to grid mode and recomputes bestFitSize only; the buttons move on the next Update.
    /// A value of 0 or less returns to single-row mode and leaves bestFitSize unchanged.
    /// </summary>
    public void ReorderButtons( int maxItemsPerRow ){
    	_horizontalCount = maxItemsPerRow;
    	if( _horizontalCount > 0 ){
    		Vector3 oTextSize = Vector3.zero;
    		if( _textItem.text != string.Empty ){
    			oTextSize = _textItem.textBounds.size;
    		}
    		// Rows needed, rounded up: 5 buttons at 2 per row need 3 rows.
    		int iLowYCount = Mathf.CeilToInt( (float)_buttons.Count / (float)_horizontalCount );
	    	_bestFitSize.x = ( _buttonSize + _spaceBetweenItems ) * _horizontalCount + _spaceBetweenItems + _baseItem.mesh.cornerRadius;
	    	// Height stacks the top corner margin, room for twice the title height, one button
	    	// plus spacing per row, and a bottom margin of the corner radius minus one spacing.
	    	_bestFitSize.y = _baseItem.mesh.cornerRadius + oTextSize.y * 2.0f + ( _spaceBetweenItems + _buttonSize ) * iLowYCount + ( _baseItem.mesh.cornerRadius - _spaceBetweenItems );
	    }else{
	    	_horizontalCount = 0;
    	}
    }

    public void Update(){
    	update_presentation();
    }

    ///////////////////////
	// callbacks
    ///////////////////////
    public syvelinButtonsBoxSelectCallback onSelectCallback{
    	get{ return _onSelectCallback; }
    	// Assigning replaces the whole delegate, which drops the default highlight handler added
    	// in onAwake.
    	set{ _onSelectCallback = value; }
    }

    public syvelinButtonsBoxDeselectCallback onDeselectCallback{
    	get{ return _onDeselectCallback; }
    	// Assigning likewise drops the default handler that clears the highlight.
    	set{ _onDeselectCallback = value; }
    }

	///////////////////////
	// syvelinIGui3dBaseController
    ///////////////////////
    public void onAwake( GameObject oObj ){
    	// private references initializations
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init( oObj, oObj.GetComponent<BoxCollider>(), this );

		// These background events keep the title, the buttons and the layout in step with the
		// background.
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
    	_baseItem.onLayerChangedCallback	+= onLayerChanged;
    	_baseItem.onSizeChangedCallback		+= onSizeChanged;
    	_baseItem.onTransparencyCallback	+= onTransparencyChanged;

		_baseItem.mesh.color	 			 = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture  			 = syvelinGui3dSystem.skin.backgroundTexture;

        _baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _baseItem.mesh.cornerRadius 	= syvelinGui3dSystem.cornerRadiusWidget;

		_baseItem.mesh.Update();


		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name 			 = "_textItem";
		// Shifts the title down by the corner radius so it clears the rounded top edge.
		_textItem.offset					 = new Vector3( 0.0f, -_baseItem.mesh.cornerRadius, 0.0f );

		_textItem.editable 					 = false;
    	_textItem.anchor   					 = TextAnchor.UpperCenter;
    	_textItem.color    					 = syvelinGui3dSystem.fontColor;

    	_textItem.gameObject.transform.parent 		= oObj.transform;
		_textItem.gameObject.transform.localPosition = new Vector3( 0.0f, 0.0f, -0.01f );

		// The default handlers tint the selected button with the skin's selection color and clear
		// the tint on deselect. They stay in place unless the callback properties are reassigned.
		_onDeselectCallback						+= deselect_button_default;	
		_onSelectCallback						+= select_button_default;	

    	update_presentation();
    }

    public void onDestroy(){
    	_baseItem.Term();
    }

    // callbacks
    private void onScreenChanged( float w, float h ){
    	_textItem.containerSize = _baseItem.size;
    	_textItem.Update();
    }

    private void onLayerChanged( GameObject oObj, int previousLayer ){
    	// Moves the title and every button onto the background's new layer.
    	_textItem.gameObject.layer = oObj.layer;
    	foreach( syvelinIGui3dButtonController oButton in _buttons ){
    		oButton.item.layer = oObj.layer;
    	}
    }

    private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ){
    	update_presentation();
    }

    private void onTransparencyChanged( float transparency ){
    	// Applies the background's transparency to the title and to each button.
    	_textItem.transparency = transparency;
    	foreach( syvelinIGui3dButtonController oButton in _buttons ){
    		oButton.item.transparency = transparency;
    	}
    }


    private void onClicked( syvelinIGui3dButtonController oBtn ){
    	// The clicked button's position in _buttons becomes its id.
    	int id = _buttons.IndexOf( oBtn );
    	SelectButton( id );
	}

    ///////////////////////
	// helper functions
    ///////////////////////
    private void deselect_button_default( syvelinIGui3dButtonController oBtn, int id ){
    	oBtn.item.mesh.alphaColor = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
    }

    private void deselect_button( syvelinIGui3dButtonController oBtn, int id ){
    	if( _onDeselectCallback != null ){
    		_onDeselectCallback( oBtn, id );
    	}
    }

    private void select_button_default( syvelinIGui3dButtonController oBtn, int id ){
    	oBtn.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
    }

    private void select_button( syvelinIGui3dButtonController oBtn, int id ){
    	if( _onSelectCallback != null ){
    		_onSelectCallback( oBtn, id );
    	}
    }

    private void update_presentation(){
    	// Updates the title before the layout step, which reads its text bounds.
    	_textItem.containerSize = _baseItem.size;
    	_textItem.Update();

    	update_presentation_with_fix_button_size( _buttonSize );
    }

    private void update_bestfit(){
    	// In grid mode the fit comes from ReorderButtons; otherwise all buttons are sized as one
    	// row.
    	if( _horizontalCount > 0 ){
    		ReorderButtons( _horizontalCount );
    		return;
    	}
    	Vector3 oTextSize = Vector3.zero;
    	if( _textItem.text != string.Empty ){
			oTextSize = _textItem.textBounds.size;
		}
    	// Example: 3 buttons of 0.4 with spacing 0.01 and corner radius 0.1 give 0.41 * 3 + 0.01 +
    	// 0.1 = 1.34.
    	_bestFitSize.x = ( _buttonSize + _spaceBetweenItems ) * _buttons.Count + _spaceBetweenItems + _baseItem.mesh.cornerRadius;
    	_bestFitSize.y = _baseItem.mesh.cornerRadius + oTextSize.y * 2.0f + ( _spaceBetweenItems + _buttonSize ) * 1 + ( _baseItem.mesh.cornerRadius - _spaceBetweenItems );
    }

    private void update_presentation_with_fix_button_size( float btnFixedSize ){
    	// Left inset is half the corner radius; the first row starts below twice the title height
    	// plus the corner radius.
    	float fPadding = _baseItem.mesh.cornerRadius * 0.5f;
    	Vector3 oTextSize = Vector3.zero;
    	if( _textItem.text != string.Empty ){
			oTextSize = _textItem.textBounds.size;
		}

    	Vector3 vButtonSize = new Vector3( btnFixedSize, btnFixedSize, 0.0f );

    	Vector3 vPosition = new Vector3( fPadding, oTextSize.y * -2.0f - _baseItem.mesh.cornerRadius, -0.01f );
		
		if( _horizontalCount > 0 ){
			vPosition.x += _spaceBetweenItems;
			for( int i=0; i<_buttons.Count; ++i ){
				syvelinIGui3dButtonController btn = _buttons[i];
				btn.item.size					= vButtonSize;
				btn.item.transform.localPosition = vPosition;

				// Wraps after every _horizontalCount-th button: with 2 per row, buttons 0 and 1
				// share a row and button 2 starts the next one.
				if( ( i + 1 ) % _horizontalCount == 0 ){
					vPosition.y -= _spaceBetweenItems + vButtonSize.y;
					vPosition.x = fPadding + _spaceBetweenItems;
				}else{
					vPosition.x += _spaceBetweenItems + vButtonSize.x;
				}
			}
		}else{
			for( int i=0; i<_buttons.Count; ++i ){
				// Single row: x advances by one button plus spacing per index, and y stays on the
				// first row.
				vPosition.x = fPadding + _spaceBetweenItems + ( vButtonSize.x + _spaceBetweenItems ) * i;
				syvelinIGui3dButtonController btn = _buttons[i];
				btn.item.size					= vButtonSize;
				btn.item.transform.localPosition = vPosition;
			}
		}
    }
}
