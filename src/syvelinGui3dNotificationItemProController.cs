/*
 * Builds one draggable notification card: a rounded background from the base button, a title bar,
 * a message text, a line border and an optional icon on the left. onAwake creates all the children
 * and must run before any property or layout call. Dragging is limited to x. On release,
 * onEndMoveItem fires, and the card either slides off the side it was dragged past by more than
 * half its width or slides back to initPosition. These slides are coroutines started by name on
 * the behaviour passed to onAwake. update_presentation splits the width between icon and text, and
 * the height between title and message.
 */
using UnityEngine;

public class syvelinGui3dNotificationItemProController : syvelinIGui3dNotificationItemProController, syvelinIGui3dBaseController
{
	#region Private Variables
    /// <summary>
    /// Rest position the card returns to. The viewer's layout sets it, and the release handler
    /// measures drag distance from it.
    /// </summary>
    private Vector3 _initPosition = Vector3.zero;
    private syvelinIGui3dButtonProController _bar;
    private syvelinIGui3dTextProController _message;
    private syvelinIGui3dLineBorderProController    _border;
    private syvelinIGui3dImageProController _image;
    /// <summary>
    /// Becomes true only when setIcon gets a non-null icon; nothing here sets it back to false.
    /// </summary>
    private bool _haveIcon = false;
    private float _zHeight;
    
    private syvelinGui3dNotificationItemProEvent    _onDeleteItem       = null;
    private syvelinGui3dNotificationItemProEvent    _onStartMoveItem    = null;
    private syvelinGui3dNotificationItemProEvent    _onEndMoveItem      = null;
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	#endregion
	
	#region Public Properties
	public syvelinIGui3dItem item { get { return _base.item; } }
	public syvelinIGui3dMeshText text { get { return _base.text; } }
	public float zHeight { get { return _base.zHeight + _zHeight; } }

    /// <summary>
    /// Setting title or message re-renders that text at once; both need onAwake to have created
    /// _bar and _message.
    /// </summary>
    public string title
    {
        get { return _bar.text.text; }
        set { _bar.text.text = value; _bar.text.Update(); }
    }

    public string message
    {
        get { return _message.text.text; }
        set { _message.text.text = value; _message.text.Update(); }
    }

    public Vector3 initPosition
    {
        get { return _initPosition; }
        set { _initPosition = value; }
    }
    public syvelinGui3dNotificationItemProEvent onDeleteItem
    {
        get { return _onDeleteItem; }
        set { _onDeleteItem = value; }
    }
    public syvelinGui3dNotificationItemProEvent onStartMoveItem
    {
        get { return _onStartMoveItem; }
        set { _onStartMoveItem = value; }
    }
    public syvelinGui3dNotificationItemProEvent onEndMoveItem
    {
        get { return _onEndMoveItem; }
        set { _onEndMoveItem = value; }
    }
	#endregion
	
	#region Public Methods
	
	public void Update()
	{
        _base.Update();
		
		update_presentation();
	}
	/// <summary>
	/// Wires the base item's screen, layer, size and transparency callbacks to the handlers below,
	/// then builds each child in turn; sizes and positions are left to update_presentation.
	/// </summary>
	public void onAwake( MonoBehaviour behaviour)
	{
        _base.onAwake(behaviour);
		_base.onGfxStateCallback += onGfxState;
		
        item.onScreenChangedCallback    	+= onScreenChanged;
		item.onLayerChangedCallback			+= onLayerChanged;
		item.onSizeChangedCallback			+= onSizeChanged;
		item.onTransparencyCallback			+= onTransparencyChanged;

        text.text               = string.Empty;
        text.Update();

        #region Background
        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveNotificationBackgroundColor;
        _base.item.mesh.texture = null;
        // Uses the same corner mask, radius and resolution as the border below, so the fill and
        // the outline line up.
        _base.item.mesh.cornerMask = 15;
        _base.item.mesh.cornerRadius = 0.01f;
        _base.item.mesh.cornerResolution = 20;
        
        _base.item.isDraggable = true;
        // Dragging is allowed on the first axis only, the x offset that the release and drag
        // handlers measure.
        _base.item.SetDragAxes(true, false, false);
        
        // Release handler. With a width of 2 and an initial x of 0.1, releasing at x -1.0 (offset
        // -1.1, past -1) exits left, and releasing at x 1.2 (offset 1.1) exits right. Anything
        // within ±1 of the rest x slides back. onEndMoveItem fires before this decision.
        _base.onUpCallback += delegate(syvelinIGui3dButtonProController control)
        {
            if (_onEndMoveItem != null)
            {
                _onEndMoveItem(this);
            }
            if (_base.item.transform.localPosition.x - initPosition.x < (-(_base.item.size.x / 2)) ||
                _base.item.transform.localPosition.x - initPosition.x > (_base.item.size.x / 2))
            {
                if (_base.item.transform.localPosition.x - initPosition.x < (-(_base.item.size.x / 2)))
                {
                    // Started by name, so a coroutine with this name must exist on the behaviour
                    // passed to onAwake.
                    behaviour.StartCoroutine("co_ExitLeft");
                }
                else
                {
                    behaviour.StartCoroutine("co_ExitRight");
                }
            }
            else
            {
                behaviour.StartCoroutine("co_InitPose");
            }
        };
        _base.item.selectionCallbacks.onDragCallback += delegate(syvelinSelectionManager.SelectionData oData)
        {
            // Transparency follows the absolute x distance dragged, clamped to 0..1: a drag of 0.3
            // gives 0.3, and anything past 1 gives 1.
            float transparency = Mathf.Abs(_base.item.dragInfo.deltaFromOrigin.x) ;
            if (transparency > 1) transparency = 1;
            else if (transparency < 0) transparency = 0;

            _base.item.transparency = transparency;
        };
        _base.item.mesh.Update();
        #endregion

        #region Title
        _bar = syvelin.Unity.Gui.System.CreateButton();
        _bar.item.transform.parent = _base.item.transform;
        _bar.item.name = "_bar";
        // Assigned rather than added, so any earlier state handler on the title bar is replaced by
        // an empty one.
        _bar.onGfxStateCallback = delegate(syvelinIGui3dButtonProController control, syvelinGui3dButtonProController.EGfxState eState)
        {
            
        };
        _bar.item.mesh.texture = null;
        _bar.item.mesh.color = Color.clear;
        _bar.text.text = string.Empty;
        _bar.text.anchor = TextAnchor.MiddleLeft;
        // Title, message and icon are marked non-interactive; only the background carries the drag
        // and release handlers.
        _bar.item.isInteractive = false;

        _bar.item.mesh.cornerMask = 3;
        _bar.item.mesh.cornerRadius = 0.01f;
        _bar.item.mesh.cornerResolution = 20;

        _bar.text.Update();
        #endregion

        #region Message
        _message = syvelin.Unity.Gui.System.CreateText();
        _message.item.name = "_message";
        _message.item.transform.parent = _base.item.transform;
        _message.item.mesh.texture = null;
        _message.item.mesh.color = Color.clear;
        _message.item.mesh.Update();
        _message.text.text = string.Empty;
        _message.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
        _message.text.anchor = TextAnchor.UpperLeft;
        _message.item.isInteractive = false;
        _message.text.Update();
        #endregion

        #region Border
        _border = syvelin.Unity.Gui.System.CreateLineBorder(  );
        _border.item.transform.parent = _base.item.transform;
        _border.item.name = "_border";
        _border.lineColor = Color.white;
        _border.item.isActive = true;
        _border.radius = 0.01f;
        _border.cornersMask = 15;
        _border.steps = 20;
        _border.lineColor = syvelin.Unity.Gui.System.skin.eveLineColor;
        _border.Update();
        #endregion
        
                    
        #region Icon
        

        _image                  = syvelin.Unity.Gui.System.CreateImage();
        _image.item.name        = "_image";
        _image.item.transform.parent = _base.item.transform;
        // The icon starts empty and inactive; setIcon and update_presentation switch it on.
        _image.item.mesh.isEmpty = true;
        _image.image            = null;
        _image.imageColor       = Color.clear;
        _image.item.isActive    = false;
        _image.letterBox        = false;
        _image.item.mesh.Update();
        _image.text.text        = string.Empty;
        _image.text.Update();
        _image.item.isInteractive   = false;

        _image.Update();
        
        #endregion
        
        Vector3 mypos = new Vector3();
        // The depth offset is two steps of 0.001 in front of the base zHeight, and zHeight then
        // adds the base value again.
        mypos.z = _base.zHeight + (-0.001f);
        
        mypos.z += (-0.001f);
        
        _zHeight = mypos.z;
	}
	
    public void onDestroy()
	{
		_base.onDestroy();
	}
	
	#endregion
	
	#region Private Methods
	
	private void onScreenChanged( float w, float h)
	{
		update_presentation();
	}
	
	private void onLayerChanged( GameObject oObj, int previousLayer )
	{
		_bar.item.layer 	= 	oObj.layer;
		_message.item.layer	=	oObj.layer;
		_border.item.layer	=	oObj.layer;
		_image.item.layer 	=	oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
		_bar.item.transparency 		= transparency;
		_message.item.transparency 	= transparency;
		_border.item.transparency 	= transparency;
        _image.item.transparency = transparency;
	}
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		
	}
	/// <summary>
	/// Example: for a 5×1 card with a row height of 0.4 and an icon, the icon is 1×1 at x 0, the
	/// title is 4×0.2 at x 1 and the message is 4×0.8 at (1, -0.2). Without an icon the offset is
	/// 0, and title and message span the full width.
	/// </summary>
	private void update_presentation()
	{
        if (_haveIcon)
        {
            _image.Update();
            _image.item.isActive = true;
            _image.item.size = new Vector3(_base.item.size.x / 5, _base.item.size.y);
            _image.item.transform.localPosition = new Vector3(0, 0, -0.001f);
            _image.item.mesh.scale = msUtility.CalculateScale(_image.item.size, 1);
            _image.item.mesh.Update();
        }
        else
        {
            _image.item.size = new Vector3(_base.item.size.x / 5, _base.item.size.y);
            _image.item.transform.localPosition = new Vector3(0, 0, -0.001f);
            _image.item.isActive = false;
        }

        // The offset comes from the active flag, so it equals the icon width only after an icon
        // has been set.
        float imageOffset = 0;
        if (_image.item.isActive)
        {
            imageOffset = _image.item.size.x;
        }
        
        _bar.item.size = new Vector3(_base.item.size.x - imageOffset, msUtility.CalculateHeightRow() / 2.0f);
        _bar.item.transform.localPosition = new Vector3(imageOffset, 0, -0.001f);
        _bar.text.fontSize = msUtility.CalculateFontSize(_bar.item.size, msUtility.EFontSize.large, 1.5f);
        _bar.text.Update();

        _message.item.size = new Vector3(_base.item.size.x - imageOffset, _base.item.size.y - _bar.item.size.y);
        _message.item.transform.localPosition = new Vector3(imageOffset, -_bar.item.size.y, -0.001f);
        _message.text.fontSize = msUtility.CalculateFontSize(_message.item.size, msUtility.EFontSize.medium, 1.0f);
        _message.text.Update();

        _border.item.size			= _base.item.size;
		_border.item.transform.localPosition = new Vector3( 0,0,-0.001f);

		_image.Update();
	}
    /// <summary>
    /// A null icon leaves any earlier icon and _haveIcon unchanged, but the card is still laid out
    /// again.
    /// </summary>
    public void setIcon(IconModel icon)
    {
        if (icon != null)
        {
            _image.item.mesh.texture = icon.Icon;
            _image.item.mesh.textureSize = icon.IconTextureSize;
            _image.item.mesh.textureOffset = icon.IconTextureOffset;
            _image.item.mesh.color = icon.IconTextureColor;
            _image.item.mesh.Update();
            _image.item.mesh.isEmpty = false;
            _haveIcon = true;
        }
        update_presentation();
    }
	#endregion
	
}
