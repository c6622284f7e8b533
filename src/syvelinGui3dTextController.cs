/*
 * Turns a 3D GUI item into an editable text field. onAwake builds the base item and a text mesh
 * child, and subscribes to the item's screen, layer, size and selection events. Clicking an
 * editable field makes it the static current editor, opens the touch-screen keyboard with the
 * configured options and shows the cursor. The keyboard callback then writes each edit into the
 * text mesh and fires the begin, change, end or cancel callback. All instances share one cursor
 * object through a static field, and only the instance stored in currentCursorTextObject moves it.
 * Losing the click or focus closes the keyboard and hides the cursor.
 */
using UnityEngine;
using UnityEngine.UI;
using syvelin.Unity;


public class syvelinGui3dTextController :syvelinIGui3dTextController, syvelinIGui3dBaseController
{
	//==========================================================================================================================================
	//	Propiedades:
	//==========================================================================================================================================
	private syvelinGui3dItem				_baseItem;
	private syvelinGui3dMeshText			_textItem;
	/// <summary>
	/// Shared by every text field. The first onAwake creates it, and it is shown only while a field
	/// is being edited.
	/// </summary>
	private static syvelinIGui3dBackgroundController	_cursor;
	/// <summary>
	/// Set by onClicked. update_cursor moves the shared cursor only for this instance, so other
	/// fields running Update leave it alone.
	/// </summary>
	private static syvelinIGui3dTextController		_currentCursorTextObject;
	private TouchScreenKeyboardType			_keyboadType;
	private bool					_keyboadAlert;
	private bool					_keyboadAutoCorrection;
	private syvelinTextOnEditBeginCallback		_onEditBeginCallback;
	private syvelinTextOnEditChangeCallback		_onEditChangeCallback;
	private syvelinTextOnEditEndCallback		_onEditEndCallback;
	private syvelinTextOnEditCancelCallback		_onEditCancelCallback;

	public static syvelinIGui3dTextController	currentCursorTextObject { get { return _currentCursorTextObject; } }
	public syvelinIGui3dItem			item { get { return _baseItem; } }
	public syvelinIGui3dMeshText		text { get { return _textItem; } }
	public float				zHeight { get { return 0.0f; } }
	public TouchScreenKeyboardType 		keyboadType { get { return _keyboadType; } set { _keyboadType=value; } }
	/// <summary>
	/// The flag lives on the text mesh, and the same value is passed as the password argument when
	/// the keyboard opens.
	/// </summary>
	public bool				keyboadSecure { get { return _textItem.password; } set { _textItem.password=value; } }
	public bool				keyboadAlert { get { return _keyboadAlert; } set { _keyboadAlert=value; } }
	public bool				keyboadAutoCorrection { get { return _keyboadAutoCorrection; } set { _keyboadAutoCorrection=value; } }
	public syvelinTextOnEditBeginCallback	onEditBeginCallback { get { return _onEditBeginCallback; } set { _onEditBeginCallback=value; } }
	public syvelinTextOnEditChangeCallback	onEditChangeCallback { get { return _onEditChangeCallback; } set { _onEditChangeCallback=value; } }
	public syvelinTextOnEditEndCallback		onEditEndCallback { get { return _onEditEndCallback; } set { _onEditEndCallback=value; } }
	public syvelinTextOnEditCancelCallback	onEditCancelCallback { get { return _onEditCancelCallback; } set { _onEditCancelCallback=value; } }




	//==========================================================================================================================================
	//	Notificaciones:
	//==========================================================================================================================================
	public void		Update ()
	{
		// update_presentation refreshes the text mesh first, so update_cursor reads current
		// bounds.
		update_presentation();

		update_cursor();
	}

	public void onAwake (GameObject oObj)
	{
		_baseItem=new syvelinGui3dItem();
		_baseItem.Init(oObj,oObj.GetComponent<BoxCollider>(),this);
		_baseItem.onScreenChangedCallback+=onScreenChanged;
		_baseItem.onLayerChangedCallback+=onLayerChanged;
		_baseItem.onSizeChangedCallback+=onSizeChanged;

		_baseItem.selectionCallbacks.onClickedCallback+=onClicked;
		_baseItem.selectionCallbacks.onLostClickCallback+=onLostClick;
		_baseItem.selectionCallbacks.onLostFocusCallback+=onLostFocus;


		_textItem=new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.color=syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent=	oObj.transform;
		// Offset -0.01 on local z from the item.
		_textItem.gameObject.transform.localPosition=new Vector3(0.0f,0.0f,-0.01f);



		// Only the first field to wake creates the cursor, with interaction, gestures and dragging
		// switched off.
		if(_cursor==null)
		{
			_cursor=syvelinGui3dSystem.Create3dBackground().syvelinController;
			_cursor.item.isInteractive
				=_cursor.item.isGesturable
				=_cursor.item.isDraggable
				=false;
			_cursor.item.gameObject.name="text_cursor";

			// Activating and then deactivating applies this field's layer and color once, and
			// leaves the cursor hidden until a field is clicked.
			init_cursor();
			term_cursor();
		}
	}

	public void		onDestroy ()
	{
		_baseItem.Term();
	}



	//==========================================================================================================================================
	//	Notificaciones:
	//==========================================================================================================================================
	private	bool	_bSwap=false;
	static bool      _arabic = false;
	private string	_lastValue=string.Empty;

	/// <summary>
	/// Fades the shared cursor's alpha back and forth between 0 and 1. At speed 2 and a 0.1 s
	/// frame, alpha moves 0.2 per call; when it reaches 1 or 0 it is clamped and _bSwap reverses
	/// the direction. The direction flag belongs to this instance, while the color belongs to the
	/// shared cursor.
	/// </summary>
	public void	UpdateCursorPulse (float speed)
	{
		var oColor=_cursor.item.mesh.color;
		if(oColor.a>=1.0f)
		{
			oColor.a=1.0f;
			_bSwap=true;
		}
		else
		if(oColor.a<=0.0f)
		{
			oColor.a=0.0f;
			_bSwap=false;
		}

		if(_bSwap)
		{
			oColor.a-=Time.deltaTime*speed;
		}
		else
		{
			oColor.a+=Time.deltaTime*speed;
		}

		_cursor.item.mesh.color=oColor;
	}

	private void	onScreenChanged (float w,float h)
	{
		update_presentation();
	}

	private void	onLayerChanged (GameObject oObj,int previousLayer)
	{
		_textItem.gameObject.layer=oObj.layer;
	}

	private void	onSizeChanged (syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation();
	}

	private void	onOpenTouchScreenKeyboard (syvelinSystem.EKeybordAction eAction,string strText)
	{
		// In every case the keyboard's text is written into the mesh before the callback runs, so
		// callbacks see the new text.
		switch(eAction)
		{
		case syvelinSystem.EKeybordAction.Active:
			_textItem.text=strText;
			_textItem.Update();

			// Moves the cursor to the new end of the text. The mesh must be updated first so its
			// bounds are current.
			update_cursor();

			if(_onEditChangeCallback!=null)
			{
				_onEditChangeCallback(this);
			}
			break;

		case syvelinSystem.EKeybordAction.DoneWithoutConfirm:
			_textItem.text=strText;
			_textItem.Update();

			term_cursor();

			if(_onEditEndCallback!=null)
			{
				_onEditEndCallback(this);
			}
			break;

		case syvelinSystem.EKeybordAction.Done:
			_textItem.text=strText;
			_textItem.Update();

			term_cursor();

			if(_onEditEndCallback!=null)
			{
				_onEditEndCallback(this);
			}
			break;

		case syvelinSystem.EKeybordAction.Cancel:
			_textItem.text=strText;
			_textItem.Update();

			_cursor.item.gameObject.SetActive(false);

			if(_onEditCancelCallback!=null)
			{
				_onEditCancelCallback(this);
			}
			break;
		}
	}

	private void	onClicked (syvelinSelectionManager.SelectionData oData)
	{
		// Non-editable fields ignore clicks entirely: no keyboard, no cursor and no begin
		// callback.
		if(!_textItem.editable)
		{
			return;
		}

		// This field claims the shared cursor before update_cursor checks for it.
		_currentCursorTextObject=this;
		_lastValue=_textItem.text;

		// The current text and placeholder set the keyboard's starting state, and
		// onOpenTouchScreenKeyboard receives every later change.
		syvelinSystem.OpenTouchScreenKeyboard(onOpenTouchScreenKeyboard
						,_textItem.text
						,_textItem.textPlaceholder
						,_keyboadType
						,_textItem.password
						,_keyboadAlert
						,false
						,_keyboadAutoCorrection
						);

		// init_cursor must run first, because update_cursor returns early while the cursor is
		// inactive.
		init_cursor();
		update_cursor();

		if(_onEditBeginCallback!=null)
		{
			_onEditBeginCallback(this);
		}
	}
	
	private void	onLostClick (syvelinSelectionManager.SelectionData oData)
	{
		syvelinSystem.CloseTouchScreenKeyboard(true);

		term_cursor();
	}

	private void	onLostFocus (syvelinSelectionManager.SelectionData oData)
	{
		syvelinSystem.CloseTouchScreenKeyboard(true);

		term_cursor();
	}

	private void	update_presentation ()
	{
		_textItem.containerSize=_baseItem.size;
		_textItem.Update();
	}
	
	private void	init_cursor ()
	{
		_cursor.item.gameObject.SetActive(true);
		_cursor.item.layer=_baseItem.layer;
		_cursor.item.mesh.color=_textItem.color;
	}

	private void	term_cursor ()
	{
		_cursor.item.gameObject.SetActive(false);
	}

	private void	update_cursor ()
	{
		if(!_cursor.item.gameObject.activeSelf || _currentCursorTextObject!=this)
		{
			return;
		}

		// Counts trailing spaces so the cursor sits after them. For "ab  ", length 4 minus trimmed
		// length 2 gives 2, so x moves two space widths past the text bounds' max.
		int nNumSpaces=0;

		if(_textItem.text.EndsWith(" "))
		{
			nNumSpaces=System.Math.Max(_textItem.text.Length-_textItem.text.TrimEnd(' ').Length,1);
		}

		Bounds			oBounds=_textItem.textBounds;
		Vector3			oPosition=oBounds.max;


		oPosition.x+=nNumSpaces*_textItem.MeasureSpace();
		// Vertical placement follows the item, not the glyphs.
		oPosition.y=_baseItem.transform.position.y;

		// Empty text has no bounds to follow, so the cursor takes the item's position with the
		// text mesh's x and z.
		if(_textItem.text.Length==0)
		{
			Vector3			oTextPos=_textItem.transform.position;
			oPosition=_baseItem.transform.position;
			oPosition.x=oTextPos.x;
			oPosition.z=oTextPos.z;
		}

		// Width is the font size and height is the item's height, each multiplied by the item's
		// world scale.
		_cursor.item.size=new Vector3(_textItem.fontSize*_baseItem.transform.lossyScale.x,_baseItem.size.y*_baseItem.transform.lossyScale.y,0.0f);
		_cursor.item.transform.position=oPosition;

	}
}
