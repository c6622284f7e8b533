/*
 * Builds a numeric tuner: a slider between a "-" button and a "+" button, plus a text mesh, all
 * created as children of the item in onAwake. The slider holds the value, range and step, and the
 * buttons add or subtract one step and highlight while pressed. update_presentation lays the three
 * controls out along the item's width on every Update and size change. It also installs a
 * formatter that prints the value with as many decimals as the step has, followed by the suffix.
 * Layer, transparency and interactivity changes on the item are copied to the children.
 */
using UnityEngine;
using UnityEngine.UI;
using syvelin.Unity;


public class syvelinGui3dTunerController :syvelinIGui3dTunerController, syvelinIGui3dBaseController
{
	//==========================================================================================================================================
	//	Propiedades:
	//==========================================================================================================================================
	private syvelinGui3dItem				_baseItem;
	private syvelinGui3dMeshText			_textItem;
	private syvelinIGui3dSliderController	_tuner;
	private syvelinIGui3dButtonController	_add;
	private syvelinIGui3dButtonController	_sub;
	/// <summary>
	/// Numeric format for the displayed value. The step setter derives it, and it stays F0 until a
	/// step is set.
	/// </summary>
	private string						_strFormatStep="F0";
	private string						_suffix=string.Empty;

	public syvelinIGui3dItem			item { get { return _baseItem; } }
	public syvelinIGui3dMeshText		text { get { return _textItem; } }
	public float					zHeight { get { return 0.0f; } }
	public syvelinIGui3dSliderController	tuner { get { return _tuner; } }
	public syvelinIGui3dButtonController	add { get { return _add; } }
	public syvelinIGui3dButtonController	sub { get { return _sub; } }
	/// <summary>
	/// Derives the decimal count from the step's invariant-culture text. 0.25 prints as "0.25" and
	/// has 2 digits after '.', giving F2; 5 prints as "5" with no '.', giving F0.
	/// </summary>
	public float				step { get { return _tuner.step; } set { _tuner.step=value; _strFormatStep=_tuner.step.ToString(System.Globalization.CultureInfo.InvariantCulture);int n=_strFormatStep.LastIndexOf('.');if(n<0) _strFormatStep="F0"; else _strFormatStep="F"+_strFormatStep.Substring(n+1).Length; } }
	public float				min { get { return _tuner.min; } set { _tuner.min=value; } }
	public float				max { get { return _tuner.max; } set { _tuner.max=value; } }
	/// <summary>
	/// Reads and writes the slider directly; the + and - buttons change the value through this
	/// property.
	/// </summary>
	public float				value { get { return _tuner.value; } set { _tuner.value=value; } }
	public string				suffix { get { return _suffix; } set { _suffix=value; } }

	//==========================================================================================================================================
	//	Notificaciones:
	//==========================================================================================================================================
	public void		Update ()
	{
		update_presentation();
	}

	public void onAwake (GameObject oObj)
	{
		// Every child starts at -0.01 on local z; update_presentation later sets the x offsets of
		// the buttons and slider.
		Vector3	oSubPos=new Vector3(0.0f,0.0f,-0.01f);

		_baseItem=new syvelinGui3dItem();
		_baseItem.Init(oObj,oObj.GetComponent<BoxCollider>(),this);
		_baseItem.onScreenChangedCallback+=onScreenChanged;
		_baseItem.onLayerChangedCallback+=onLayerChanged;
		_baseItem.onSizeChangedCallback+=onSizeChanged;
		_baseItem.onTransparencyCallback+=onTransparencyChanged;
		_baseItem.onInteractiveCallback+=onInteractiveChanged;


		_textItem=new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.transform.parent=	oObj.transform;
		_textItem.gameObject.transform.localPosition=oSubPos;


		syvelinGui3dSlider	pSlider=syvelinGui3dSystem.Create3dSlider();
		pSlider.transform.parent=oObj.transform;
		pSlider.transform.localPosition=oSubPos;
		pSlider.name="_tuner";

		_tuner=pSlider.syvelinController;
		_tuner.item.mesh.color=syvelinGui3dSystem.backgroundColor;
		_tuner.Update();


		syvelinGui3dButton	pAdd=syvelinGui3dSystem.Create3dButton();
		pAdd.transform.parent=oObj.transform;
		pAdd.transform.localPosition=oSubPos;
		pAdd.name="_add";

		_add=pAdd.syvelinController;
		_add.item.selectionCallbacks.onDownCallback+=onAddDown;
		_add.item.selectionCallbacks.onUpCallback+=onAddUp;
		_add.item.selectionCallbacks.onClickedCallback+=onAddClicked;

		_add.item.mesh.color=syvelinGui3dSystem.backgroundColor;
		_add.text.anchor=TextAnchor.MiddleCenter;
		// The button glyphs use twice the system font size.
		_add.text.fontSize=syvelinGui3dSystem.fontSize*2.0f;
		_add.text.text="+";



		syvelinGui3dButton	pSub=syvelinGui3dSystem.Create3dButton();
		pSub.transform.parent=oObj.transform;
		pSub.transform.localPosition=oSubPos;
		pSub.name="_sub";

		_sub=pSub.syvelinController;
		_sub.item.selectionCallbacks.onDownCallback+=onSubDown;
		_sub.item.selectionCallbacks.onUpCallback+=onSubUp;
		_sub.item.selectionCallbacks.onClickedCallback+=onSubClicked;

		_sub.item.mesh.color=syvelinGui3dSystem.backgroundColor;
		_sub.text.anchor=TextAnchor.MiddleCenter;
		_sub.text.fontSize=syvelinGui3dSystem.fontSize*2.0f;
		_sub.text.text="-";


	}

	public void		onDestroy ()
	{
		_baseItem.Term();
	}

	
	
	//==========================================================================================================================================
	//	Notificaciones:
	//==========================================================================================================================================
	private void	onScreenChanged (float w,float h)
	{
		// Only the text is re-laid out here; the buttons and slider are resized on the next
		// Update.
		_textItem.containerSize=_baseItem.size;
		_textItem.Update();
	}

	private void	onLayerChanged (GameObject oObj,int previousLayer)
	{
		// Keeps every child on the item's layer.
		_sub.item.layer=_add.item.layer=_tuner.item.layer=_textItem.gameObject.layer=oObj.layer;
	}

	private void	onSizeChanged (syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation();
	}

	private void	onTransparencyChanged (float transparency)
	{
		_sub.item.transparency=_add.item.transparency=_tuner.item.transparency=_textItem.transparency=transparency;
	}

	private void	onInteractiveChanged (bool isInteractive)
	{
		// The text mesh is left out; only the slider and the two buttons get the flag.
		_sub.item.isInteractive=_add.item.isInteractive=_tuner.item.isInteractive=isInteractive;
	}



	//==========================================================================================================================================
	//	Notificaciones:
	//==========================================================================================================================================
	private void	onAddDown (syvelinSelectionManager.SelectionData oData)
	{
		// Highlights the button while it is pressed; onAddUp resets it to fully transparent.
		_add.item.mesh.alphaColor=syvelinGui3dSystem. skin.selectionColor;
	}

	private void	onAddUp (syvelinSelectionManager.SelectionData oData)
	{
		_add.item.mesh.alphaColor=new Color(0.0f,0.0f,0.0f,0.0f);
	}
	
	private void	onAddClicked (syvelinSelectionManager.SelectionData oData)
	{
		// Adds one step through the value property, which writes the slider's value.
		value+=_tuner.step;
	}

	private void	onSubDown (syvelinSelectionManager.SelectionData oData)
	{
		_sub.item.mesh.alphaColor=syvelinGui3dSystem. skin.selectionColor;
	}

	private void	onSubUp (syvelinSelectionManager.SelectionData oData)
	{
		_sub.item.mesh.alphaColor=new Color(0.0f,0.0f,0.0f,0.0f);
	}

	private void	onSubClicked (syvelinSelectionManager.SelectionData oData)
	{
		value-=_tuner.step;
	}
	
	private string	on_format_info (float value)
	{
		// With F2 and suffix "dB", 3.5 becomes "3.50 dB". An empty suffix still leaves a trailing
		// space.
		return value.ToString(_strFormatStep)+" "+_suffix;
	}
	
	private void	update_presentation ()
	{
		_textItem.containerSize=_baseItem.size;
		_textItem.Update();

		// Each button is as wide as the item is tall. For a 10 by 1 item, fFactor is 0.1, each
		// button is 1 wide, and the slider gets 1 - 0.2 = 0.8 of the width, which is 8. The width
		// must be non-zero, and a height above half the width makes fInvFactor negative.
		float		fFactor=(_baseItem.size.y/_baseItem.size.x);
		float		fInvFactor=1.0f-fFactor*2.0f;
		Vector3		oSize=Vector3.zero;
		Vector3		oPosition=Vector3.zero;


		oSize.y=_baseItem.size.y;
		oSize.x=_baseItem.size.x*fFactor;

		_sub.item.size=oSize;
		oPosition=_sub.item.gameObject.transform.localPosition;
		oPosition.x=0.0f;
		oPosition.y=0.0f;
		oPosition.z=-0.01f;
		_sub.item.gameObject.transform.localPosition=oPosition;


		_add.item.size=oSize;

		oSize.x=_baseItem.size.x*fInvFactor;
		// oSize now holds the slider's width and is reused below to place "+".
		_tuner.item.size=oSize;



		// Installs this formatter only when none is set, so a formatter assigned to the slider
		// from outside is kept.
		if(_tuner.onFormatInfoCallback==null)
		{
			_tuner.onFormatInfoCallback=on_format_info;
		}
		oPosition=_tuner.item.gameObject.transform.localPosition;
		// The slider starts right after "-", at x = 1 in the 10 by 1 example, and keeps the z set
		// in onAwake.
		oPosition.x=_sub.item.size.x;
		oPosition.y=0.0f;
		_tuner.item.gameObject.transform.localPosition=oPosition;




		// All three components are overwritten, so the position read only seeds the vector. x is
		// the slider width plus the button width, 8 + 1 = 9 in the example.
		oPosition=_add.item.gameObject.transform.position;
		oPosition.x=oSize.x+_add.item.size.x;
		oPosition.y=0.0f;
		oPosition.z=-0.01f;
		_add.item.gameObject.transform.localPosition=oPosition;

		
		
		// Refreshes the slider after its size and position change.
		_tuner.Update();
	}
}
