/*
 * Wraps a list control (_list) into a scrolling list that stacks items one after another along one
 * axis, keeps user data and a main-axis size for each item, and can center the stacked content.
 * onAwake must run first: it stores the item and list, builds an inactive scroll bar parented to
 * the list and a border, and subscribes to list and item events. The list's content-update start,
 * update and stop events drive update_scroll_bar. Screen and size changes, and the public Update,
 * run update_presentation to resize the scroll bar and border and re-center. Sizes cached by
 * AddItem in _itemsSize are handed back to the list's reorder calls by Reorder.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using syvelin.Unity;

public class syvelinGui3dListProController : syvelinIGui3dListProController, syvelinIGui3dBaseController
{
    private UnityEngine.MonoBehaviour               _behaviour;
    private syvelinIGui3dItem                           _item;
    private syvelinIGui3dListController                 _list;
    private syvelinIGui3dScrollBarProController         _scrollBar;
    private syvelinGui3dMeshBorder                      _border;
    private bool                                    _centerItems;
    private float                                   _zHeight;
    /// <summary>
    /// Lowest zHeight seen among added items, less 0.001. It starts at 0, only moves down between
    /// resets, and RemoveAllItems sets it back to 0; it is added to _zHeight to place the scroll
    /// bar and border.
    /// </summary>
    private float                                   _maxItemZ;
    private bool                                    _bHorizontal;
    private syvelinGui3dListProEvenContentUpdate        _onContentUpdateCallback;
    private syvelinGui3dListProEvenSelectionChanged     _onSelectionChangedCallback;

    private Dictionary<syvelinIGui3dBaseController, object>     _userData = new Dictionary<syvelinIGui3dBaseController, object>();
    /// <summary>
    /// Main-axis extent of each item (x when horizontal, y when vertical), captured by AddItem or
    /// refreshed by Reorder(true), and passed to the list's reorder methods.
    /// </summary>
    private Dictionary<syvelinIGui3dBaseController, float>	    _itemsSize = new Dictionary<syvelinIGui3dBaseController, float>();
	private Vector3[]									    _linesPoints = new Vector3[5];
	private Color[]										    _linesColors = new Color[5];

	public syvelinGui3dListProController() {}

    //**************************************
    public syvelinGui3dMeshBorder border
    { get { return _border; } }

    //**************************************
    public syvelinIGui3dItem item
    { get { return _item; } }

    //**************************************
    public syvelinIGui3dMeshText text
    { get { return _list.text; } }

    //**************************************
    public float zHeight
    { get { return _zHeight + _maxItemZ; } }

    //**************************************
    public bool horizontal
    {
        get { return _bHorizontal; }
        set {
            // Turns on scrolling only along the chosen axis, and only when scrollable is true, and
            // moves the scroll bar to the bottom or right edge to match.
            _bHorizontal = value;

            //--------------------------------------
            if (_bHorizontal)
            {
                _list.scrollHorizontal = _bScrollable;
                _list.scrollVertical = false;
                _scrollBar.orientation = EScrollBarOrientation.BottomHorizontal;
            }
            else
            {
                _list.scrollHorizontal = false;
                _list.scrollVertical = _bScrollable;
                _scrollBar.orientation = EScrollBarOrientation.RightVertical;
            }
        }
    }

    /// <summary>
    /// Declared here but also read by the horizontal setter; it defaults to true, so a new list
    /// scrolls along its main axis.
    /// </summary>
    private bool _bScrollable = true;
    public bool scrollable
    {
        get { return _bScrollable; }
        set {
            _bScrollable = value;
            // Disabling turns off both axes; enabling turns on just the axis that matches the
            // current orientation.
            if (_bScrollable)
            {
                if (_bHorizontal)
                {
                    _list.scrollHorizontal = true;
                    _list.scrollVertical = false;
                }
                else
                {
                    _list.scrollHorizontal = false;
                    _list.scrollVertical = true;
                }
            }
            else
            {
                _list.scrollHorizontal = false;
                _list.scrollVertical = false;
            }
        }
    }

    //**************************************
    public bool outline
    {
        get { return _border.gameObject.activeSelf; }
        set { _border.gameObject.SetActive(value); }
    }

    //**************************************
    public bool centerItems
    {
        get { return _centerItems; }
        set { _centerItems = value; }
    }

    //**************************************
    public int count
    {
        get { return _list.children.Count; }
    }

    //**************************************
    public List<syvelinIGui3dBaseController> children
    {
        get { return _list.children; }
    }

    //**************************************
    public Vector3 contentArea
    {
        get
        {
            // driverSize.y is negated so the extent reads as a positive height, the same flip that
            // update_scroll_bar and the centering code apply.
            return new Vector3(_list.driverSize.x, -_list.driverSize.y, _list.driverSize.z);
        }
    }

    //**************************************
    public syvelinIGui3dScrollBarProController scrollBar
    { get { return _scrollBar; } }

    //**************************************
    public void AttachCropCamera(Camera oCamera)
    {
        _list.AttachCropCamera(oCamera);
    }

    //**************************************
    public Camera DetachCropCamera()
    {
        return _list.DetachCropCamera();
    }

    //**************************************
    public void SetItemUserData(syvelinIGui3dBaseController oItem, object userData)
    {
        // Inserts or overwrites, so it also accepts items that were never added through AddItem.
        if (!_userData.ContainsKey(oItem)) _userData.Add(oItem, userData);
        else _userData[oItem] = userData;
    }

    //**************************************
    public object GetItemUserData(syvelinIGui3dBaseController oItem)
    {
        // Returns null both for unknown items and for items stored with null data.
        object oUserData = null;
        if (_userData.ContainsKey(oItem))
            oUserData = _userData[oItem];
            
        return oUserData;
    }

    //**************************************
    public void AddItem(syvelinIGui3dBaseController oItem, object userData = null)
    {
        AddItem(oItem, Vector2.zero, userData);
    }

    //**************************************
    public void AddItem(syvelinIGui3dBaseController oItem, Vector2 offsetPosition, object userData = null)
    {
        // If this item's zHeight is below the current minimum, the minimum becomes that value
        // minus 0.001, keeping the scroll bar and border just beyond the lowest item.
        if (oItem.item.controller.zHeight < _maxItemZ) _maxItemZ = oItem.item.controller.zHeight - 0.001f;

        Vector3 size = oItem.item.size;
        Vector3 translation = Vector3.zero;

        // The new item starts where the current content ends on the main axis; offsetPosition.x
        // moves it right and offsetPosition.y is subtracted from y. For example, a vertical list
        // with driverSize.y = -3 and offset (0.1, 0.2) gives translation (0.1, -3.2).
        if (_bHorizontal)
        {
            translation.x = _list.driverSize.x + offsetPosition.x;      // translate this item to the end of the current list
            translation.y = -offsetPosition.y;
        }
        else
        {
            translation.x = offsetPosition.x;
            translation.y = _list.driverSize.y - offsetPosition.y;      // translate this item to the end of the current list
        }

        _list.AddGui3dItem(oItem, translation, size);

        // Without centering, the content is pinned to the list origin; with centering, the
        // existing offset is kept until Reorder or update_presentation recomputes it.
        if (!_centerItems) _list.driverOffset = Vector3.zero;

        _list.ForceUpdate();

        if (!_userData.ContainsKey(oItem)) _userData.Add(oItem, userData);
        else _userData[oItem] = userData;

        // Caches the size along the main axis for later Reorder calls; an item added twice keeps
        // only its latest size.
        if (_bHorizontal)
        {
            if (!_itemsSize.ContainsKey(oItem)) _itemsSize.Add(oItem, size.x);
            else _itemsSize[oItem] = size.x;
        }
        else
        {
            if (!_itemsSize.ContainsKey(oItem)) _itemsSize.Add(oItem, size.y);
            else _itemsSize[oItem] = size.y;
        }
    }

    //**************************************
    public void RemoveItem(syvelinIGui3dBaseController oItem, bool bDestroy = true)
    {
        // Bookkeeping is dropped first, and the game object is destroyed last, after the list has
        // removed the item and been updated.
        if (_userData.ContainsKey(oItem)) _userData.Remove(oItem);
        if (_itemsSize.ContainsKey(oItem)) _itemsSize.Remove(oItem);

        _list.RemoveGui3dItem(oItem);
        // Removal always clears the driver offset, even when centerItems is set; a later Reorder
        // or update_presentation restores the centering.
        _list.driverOffset = Vector3.zero;
        _list.ForceUpdate();

        if (bDestroy) UnityEngine.Object.Destroy(oItem.item.gameObject);
    }

    //**************************************
    public void AlignContent(bool bBottom = true)
    {
        // With bBottom, finds the last visible child and shifts the list driver vertically so that
        // the child's position lines up with the list position minus the list size.
        if (bBottom)
        {
            syvelinIGui3dBaseController lastChild = null;

            // find last visible child
            bool found = false;
            // The loop stops at the child before the first inactive one that follows an active
            // run; if no such gap occurs, lastChild ends as the final child, active or not, and
            // stays null only for an empty list.
            for (int i = 0; i < _list.children.Count; i++)
            {
                lastChild = _list.children[i];
                if (lastChild.item.isActive)
                {
                    found = true;
                    continue;
                }
                else if (found)
                {
                    if (i > 0) lastChild = _list.children[i - 1];
                    break;
                }
            }

            if (lastChild != null)
            {
                // Only the y component of the difference is applied, so horizontal placement is
                // unchanged.
                Vector3 toLastChildTranslation = (_list.item.transform.position - _item.size) - lastChild.item.transform.position;
                _list.driver.transform.Translate(0, toLastChildTranslation.y, 0);
            }
        }
        else
        {
            syvelinIGui3dBaseController firstChild = null;

            // find first visible child
            for (int i = 0; i < _list.children.Count; i++)
            {
                // firstChild stays null when no child is active.
                firstChild = _list.children[i];
                if (firstChild.item.isActive) break;
                else firstChild = null;
            }

            if (firstChild != null)
            {
                syvelin.Console.WriteLine(firstChild.item.transform.position);
            }
        }
    }

    //**************************************
    public void ReorderFromContentSize()
    {
        _list.ReorderFromContentSize();
    }

    //**************************************
    public void Reorder(bool bRecompute = false)
    {
        // With bRecompute, the cached sizes are refreshed from each child's current size along the
        // main axis before reordering; otherwise the sizes captured at AddItem are reused, so
        // items resized since then keep their old slot size.
        if (bRecompute)
        {
            if (_bHorizontal)
            {
                // Uses the indexer, so children missing from the cache are added rather than
                // throwing.
                for (int i = 0; i < _list.children.Count; i++) _itemsSize[_list.children[i]] = _list.children[i].item.size.x;
                _list.ReorderHorizontally(_itemsSize);
            }
            else
            {
                for (int i = 0; i < _list.children.Count; i++) _itemsSize[_list.children[i]] = _list.children[i].item.size.y;
                _list.ReorderVertically(_itemsSize);
            }
        }
        else
        {
            if (_bHorizontal) _list.ReorderHorizontally(_itemsSize);
            else _list.ReorderVertically(_itemsSize);
        }

        // Centering splits the unused space evenly along the main axis. For a vertical list 4 high
        // with content 3 high, remain.y = 1 and offset.y = 0.5; when content fills or overflows
        // the list, the previous offset is left as it is.
        if (_centerItems)
        {
            Vector3 listSize = _item.size;
            Vector3 contentSize = _list.driverSize;
            contentSize.y = -contentSize.y;

            Vector3 remain = listSize - contentSize;
            Vector3 offset = _list.driverOffset;

            if (_bHorizontal)
            {
                if (remain.x > 0.0f) offset.x = remain.x * 0.5f;
            }
            else
            {
                if (remain.y > 0.0f) offset.y = remain.y * 0.5f;
            }

            _list.driverOffset = offset;        
        }
    }

    //**************************************
    public void RemoveAllItems(bool bDestroy = true)
    {
        // _maxItemZ returns to 0, so the scroll bar and border depth falls back to _zHeight.
        _list.RemoveAllItems(bDestroy);
        _maxItemZ = 0.0f;
        _userData.Clear();
        _itemsSize.Clear();
    }

    //**************************************
    public void Update()
	{
        // The list is updated first so update_presentation reads the current driverSize.
        _list.ForceUpdate();
        update_presentation();
    }

    public syvelinGui3dListProEvenContentUpdate onContentUpdateCallback
    {
        get { return _onContentUpdateCallback; }
        set { _onContentUpdateCallback = value; }
    }

    public syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback
    {
        get { return _onSelectionChangedCallback; }
        set { _onSelectionChangedCallback = value; }
    }

    //**************************************

    public void onAwake(MonoBehaviour behaviour, syvelinIGui3dItem item, syvelinIGui3dListController list)
    {
        // Must be called once before any other member, since nearly every member dereferences
        // _list, _item, _scrollBar or _border. It starts with vertical scrolling and no list
        // cursor, matching horizontal defaulting to false.
        _behaviour = behaviour;
        _item = item;
        _list = list;
        _list.cursorEnabled = false;
        _list.scrollHorizontal = false;
        _list.scrollVertical = true;

        _list.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

        // The scroll bar begins inactive, and each list callback below touches it only while it is
        // active, so the bar stays hidden until something activates it.
        _scrollBar = syvelin.Unity.Gui.System.CreateScrollBar();
        _scrollBar.item.name = "_scrollBar";
        _scrollBar.item.isActive = false;
        _scrollBar.item.mesh.color = new UnityEngine.Color(1, 1, 1, 0.3f);
        _scrollBar.orientation = EScrollBarOrientation.RightVertical;
        _scrollBar.visibleArea = Vector3.one;
        _scrollBar.contentArea = Vector3.one;
        _scrollBar.thickness = 0.01f;
        _scrollBar.position = 0;
        _scrollBar.item.transform.parent = _list.item.transform;
        _scrollBar.item.transform.localPosition = Vector3.zero;

        // Scrolling start resyncs and shows the bar at once, each content update resyncs it, and
        // scrolling stop resyncs it and hides it, passing 0.5 instead of 0 as the last argument.
        _list.onContentUpdateStartCallback += (syvelinIGui3dListController sender, Vector3 normalizedPosition) =>
        {
            if (_scrollBar.item.isActive)
            {
                update_scroll_bar(normalizedPosition);
                _scrollBar.item.Show(true, true, 0);
            }
        };

        _list.onContentUpdateCallback += (syvelinIGui3dListController sender, Vector3 normalizedPosition) =>
        {
            if (_scrollBar.item.isActive)
            {
                update_scroll_bar(normalizedPosition);
            }
        };

        _list.onContentUpdateStopCallback += (syvelinIGui3dListController sender, Vector3 normalizedPosition) =>
        {
            if (_scrollBar.item.isActive)
            {
                update_scroll_bar(normalizedPosition);
                _scrollBar.item.Show(false, true, 0.5f);
            }
        };

        // Re-raises the list's selection change with this controller as sender, only when a
        // handler is set.
        _list.onSelectionChangeCallback += (syvelinIGui3dListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost) =>
        {
            if (_onSelectionChangedCallback != null) _onSelectionChangedCallback(this, selected, lost);
        };

        _item.onScreenChangedCallback += onScreenChanged;
        _item.onLayerChangedCallback += onLayerChanged;
        _item.onSizeChangedCallback += onSizeChanged;
        _item.onTransparencyCallback += onTransparencyChanged;

		// The depth used for the border and scroll bar starts 0.001 below the item's zHeight; it
		// is stored in _zHeight at the end of setup.
		Vector3 position = Vector3.zero;
		position.z = _item.zHeight;
        position.z -= 0.001f;

        // The border lives on its own child object of the behaviour, at the local origin, drawn
        // inside the edge in the skin line color with square corners.
        GameObject gameObject = new GameObject("_border");
        _border = new syvelinGui3dMeshBorder(0);
        _border.Init(gameObject);
        _border.gameObject.transform.parent = _behaviour.transform;
        _border.gameObject.transform.localPosition = Vector3.zero;
        _border.color = syvelin.Unity.Gui.System.skin.eveLineColor;
        _border.isInner = true;
        _border.cornerMask = syvelin.RectCorners.None;
        _border.cornerRadius = 0.0f;
        _border.cornerResolution = 0;

		_zHeight = position.z;
   }

    //**************************************
    public void onDestroy()
    {
        // Releases the border created in onAwake.
        _border.Term();
    }

    //**************************************
	private void onScreenChanged(float w, float h)
	{
        update_presentation();
	}

	//**************************************
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
        // Keeps the scroll bar and border on the same layer as the item whenever its layer
        // changes.
        GameObject borderGameObject = _border.gameObject;
        int layer = oObj.layer;

        _scrollBar.item.layer = layer;
        borderGameObject.layer = layer;
	}

    //**************************************
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    //**************************************
    private void onTransparencyChanged(float transparency)
	{
        // One transparency value is applied to the border and the scroll bar alike.
        _border.transparency = _scrollBar.item.transparency = transparency;
	}

    //**************************************
    private void update_scroll_bar(Vector3 normalizedPosition)
    {
        // The visible area is the list item's size and the content area is the list content with y
        // flipped positive; the bar reads x or y of the normalized scroll position depending on
        // its orientation.
        _scrollBar.visibleArea = _item.size;
        _scrollBar.contentArea = new Vector3(_list.driverSize.x, -_list.driverSize.y, _list.driverSize.z);

        switch (_scrollBar.orientation)
        {
        case EScrollBarOrientation.BottomHorizontal:
        case EScrollBarOrientation.TopHorizontal:
            _scrollBar.position = normalizedPosition.x;
            break;

        case EScrollBarOrientation.RightVertical:
        case EScrollBarOrientation.LeftVertical:
            _scrollBar.position = normalizedPosition.y;
            break;
        }

        _scrollBar.Update();

        // Only z is overwritten, to _zHeight + _maxItemZ, the same depth the border uses; x and y
        // keep what the bar's update set.
        Vector3 tempVect = _scrollBar.item.transform.localPosition;
        tempVect.z = _zHeight + _maxItemZ;
        _scrollBar.item.transform.localPosition = tempVect;
    }

    //**************************************
	private void update_presentation()
	{
        // Bar thickness is three times mainCamera.pixelSize.x and border thickness is one times
        // that value, so both scale with it; the bar is refreshed only while active.
        if (_scrollBar.item.isActive)
        {
            _scrollBar.thickness = syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 3.0f;
            _scrollBar.visibleArea = _item.size;
            _scrollBar.contentArea = new Vector3(_list.driverSize.x, -_list.driverSize.y, _list.driverSize.z);
            _scrollBar.Update();
        }

        // The bar's depth is set even while it is inactive, so it is already right when it is
        // shown.
        Vector3 tempVect = _scrollBar.item.transform.localPosition;
        tempVect.z = _zHeight + _maxItemZ;
        _scrollBar.item.transform.localPosition = tempVect;

        // Border geometry is recomputed only while outline is on.
        if (_border.gameObject.activeSelf)
        {
            _border.gameObject.transform.localPosition = new Vector3(0, 0, _zHeight + _maxItemZ);
            _border.size = item.size;
            _border.thickness = syvelin.Unity.Gui.System.mainCamera.pixelSize.x;
            _border.Update();
        }

        // Same centering rule as Reorder, so screen or size changes re-center without a reorder.
        if (_centerItems)
        {
            Vector3 listSize = _item.size;
            Vector3 contentSize = _list.driverSize;
            contentSize.y = -contentSize.y;

            Vector3 remain = listSize - contentSize;
            Vector3 offset = _list.driverOffset;

            if (_bHorizontal)
            {
                if (remain.x > 0.0f) offset.x = remain.x * 0.5f;
            }
            else
            {
                if (remain.y > 0.0f) offset.y = remain.y * 0.5f;
            }

            _list.driverOffset = offset;
        }
    }
}
