/*
 * Builds a panel that stacks notification cards in a scrolling list, with a trash button at x 0
 * near the panel's bottom. onAwake creates the list and the button and must run first.
 * AddNotificationItem shows the panel if it is hidden, creates a card and subscribes to its delete
 * event. A deleted card raises onReadNotification with false, and the panel hides once the list is
 * empty. The trash button raises the event with true, clears every card and hides the panel.
 */
using UnityEngine;

public class syvelinGui3dNotificationViewerProController : syvelinIGui3dNotificationViewerProController, syvelinIGui3dBaseController
{
    #region Private Variables
    private syvelinIGui3dListProController _list;
    private syvelinIGui3dButtonProController _closeButton = null;
    public syvelinGui3dNotificationViewerProEvent _onReadNotification = null;
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private float _zHeight;
	#endregion

	#region Public Properties
	public syvelinIGui3dItem 		item 		{ get { return _base.item;} }
	public syvelinIGui3dMeshText 	text 		{ get { return _base.text;} }
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    public syvelinGui3dNotificationViewerProEvent onReadNotification
    {
        get { return _onReadNotification; }
        set { _onReadNotification = value; }
    }
    #endregion	
	
	#region Public Methods
	
	public void Update()
	{
		_base.Update();
		
		update_presentation();
	}
	public void onAwake( MonoBehaviour behaviour)
	{
		_base.onAwake( behaviour );
		_base.onGfxStateCallback += onGfxState;
		
		item.onScreenChangedCallback 		+= onScreenChanged;
		item.onLayerChangedCallback 		+= onLayerChanged;
		item.onSizeChangedCallback 			+= onSizeChanged;
		item.onTransparencyCallback 		+= onTransparencyChanged;

        text.text = string.Empty;
        text.Update();

        _base.item.mesh.texture     = null;
		_base.item.mesh.color 	= Color.black;
		_base.item.mesh.Update();

        // The depth offset is built in two steps around the creation of the children: base zHeight
        // minus 0.001, then another 0.001.
        Vector3 mypos = new Vector3();
        mypos.z = _base.zHeight + (-0.001f);

        
        _list = syvelin.Unity.Gui.System.CreateList();
        _list.item.name = "_name";
        _list.item.transform.parent = _base.item.transform;
        _list.border.isEmpty = true;
        _list.scrollBar.item.isActive = true;
        _list.item.mesh.color = Color.clear;
        _list.item.mesh.texture = null;
        _list.item.mesh.Update();
        _list.Update();

        #region Trash
        _closeButton = syvelin.Unity.Gui.System.CreateButton();
        _closeButton.item.name = "_closeButton";
        _closeButton.item.transform.parent = _base.item.transform;
        _closeButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController control, syvelinGui3dButtonProController.EGfxState eState)
        {
            
        };
        // Raises onReadNotification with true before any card is removed, then empties the list
        // and hides the panel.
        _closeButton.onClickedCallback += delegate(syvelinIGui3dButtonProController control)
        {
            if (_onReadNotification != null)
                _onReadNotification( this, true );

            _list.RemoveAllItems(true);
            Hide();
        };
        _closeButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.trashTexture;
        _closeButton.item.mesh.color = Color.red;
        _closeButton.text.text = string.Empty;
        _closeButton.text.Update();
        #endregion
        
        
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
        _list.item.layer = _closeButton.item.layer = oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
        _list.item.transparency = _closeButton.item.transparency = transparency;
	}
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		
	}
	/// <summary>
	/// Applies the background, then re-centres every card. For example, with a panel width of 3 and
	/// a row height of 0.8, each card is 2×1.2 at x 0.5, and card i sits at y -1.2·i - 0.1·(i+1),
	/// so a 0.1 gap appears above each card.
	/// </summary>
	private void update_presentation()
	{
        setBlur();

        _list.item.size = _base.item.size;
        _list.item.transform.localPosition = new Vector3((_base.item.size.x - _list.item.size.x) / 2, -(_base.item.size.y - _list.item.size.y) / 2, -0.001f);

        int i = 0;
        int j = 1;
        foreach (syvelinIGui3dNotificationItemProController control in _list.children)
        {
            if (control != null)
            {
                control.item.size = new Vector3(_base.item.size.x / 1.5f, msUtility.CalculateHeightRow() * 1.5f);
                control.item.transform.localPosition = new Vector3((_list.item.size.x - control.item.size.x) / 2, (-(control.item.size.y) * i) + (-(msUtility.CalculateHeightRow() / 8) * j), -0.001f);
                // Cards are repositioned on every layout pass, and initPosition is kept in step,
                // so a card released after a short drag slides back to its current slot.
                control.initPosition = control.item.transform.localPosition;
                
                i++;
                j++;
            }
        }
        _list.ReorderFromContentSize();
        _list.Update();

        _closeButton.item.size = new Vector3(msUtility.CalculateHeightRow() / 2, msUtility.CalculateHeightRow() / 2);
        _closeButton.item.transform.localPosition = new Vector3(0, -(_base.item.size.y - _closeButton.item.size.y), -0.005f);
    }

    /// <summary>
    /// Returns silently for a title or message longer than 10000 characters, or when more than 200
    /// cards are listed, so a list of exactly 200 still accepts one more. Neither title nor message
    /// may be null, because their lengths are read.
    /// </summary>
    public void AddNotificationItem(string title, string message, IconModel icon = null)
    {
        if (title.Length > 10000 || message.Length > 10000 || _list.children.Count > 200)
            return;
        
        if (_base.item.isActive == false) Show();

        // The card name comes from the title, so two cards with the same title get the same name.
        syvelinIGui3dNotificationItemProController control = msFactory.CreateNotificationItem("_notification_item_" + title);

        control.title = title;
        control.message = message;
        control.setIcon(icon);
        control.item.size = new Vector3(_base.item.size.x / 1.5f, msUtility.CalculateHeightRow() * 1.5f);
        _list.AddItem( control);

        // Removing the card lays out the remaining ones again and hides the panel when it was the
        // last card.
        control.onDeleteItem += delegate(syvelinIGui3dNotificationItemProController sender)
        {
            if (_onReadNotification != null)
                _onReadNotification(this, false);

            _list.RemoveItem(sender, true);
            update_presentation();
            if (_list.children.Count == 0)
            {
                Hide();
            }
        };
        update_presentation();
        
    }
    /// <summary>
    /// With effects on, a blurred background render is applied when the system provides one, and
    /// the mesh is tinted white with black text. Otherwise the background is black at 0.8 alpha.
    /// </summary>
    private void setBlur()
    {
        if (msUtility.useFX)
        {
            int layer;
            RenderTexture backgroundTexture;
            Vector2 texOffset, texSize;
            if (syvelin.Unity.Gui.System.GetBluredTextureSetting(_base, out layer, out backgroundTexture, out texOffset, out texSize))
            {
                _base.item.layer = layer;
                _base.item.mesh.textureRender = backgroundTexture;
                _base.item.mesh.textureOffset = texOffset;
                _base.item.mesh.textureSize = texSize;
            }
            _base.item.mesh.color  = Color.white;
            _base.text.color = Color.black;
            _base.text.Update();
        }
        else
        {
            _base.item.mesh.color = new Color(0, 0, 0, 0.8f);
            _base.text.Update();
        }
    }
    
    /// <summary>
    /// Hide and Show only toggle the base item's active flag; the cards stay in the list.
    /// </summary>
    public void Hide()
    {
        _base.item.isActive = false;
    }

    public void Show()
    {
        _base.item.isActive = true;
    }
    #endregion
	
}
