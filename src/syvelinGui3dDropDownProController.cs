/*
 * Implements a 3D drop-down field: a background item that shows the selected entry's text and
 * icon, with an arrow button at its right end. Entries are kept in a list, and AddItem measures
 * each name with the field's own text mesh to track the widest one. A click asks the GUI system to
 * show the list for this controller and passes onCloseDropDown, which resets the arrow color when
 * the list closes. onAwake must run before AddItem or Update, since both use the text mesh it
 * creates. The displayed entry and the layout are refreshed by update_presentation on Update and
 * on size and screen changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------------------------------------
public class syvelinGui3dDropDownProController : syvelinIGui3dDropDownProController
{
    //------------------------------------------------------------------------
    public enum EVisualItemsStyle
    {
        EveClassic,
        Normal,
        Auto,
    };
    //------------------------------------------------------------------------
    public class Item
    {
        /// <summary>
        /// One entry of the list; update_presentation applies the fields of the selected entry
        /// only.
        /// </summary>
        public string name = string.Empty;
        public Color color = Color.white;
        public Texture2D texture = null;
        /// <summary>
        /// x and y go into the icon mesh's textureSize, and z and w into its textureOffset, when
        /// this entry is shown.
        /// </summary>
        public Vector4 textureTransform = Vector4.zero;
    };
    //------------------------------------------------------------------------
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dButtonProController _icon;
    private syvelinIGui3dButtonProController _arrow;

    private float _zHeight;

    /// <summary>
    /// Index into _items, or -1 when nothing is selected.
    /// </summary>
    private int _selectedItem = -1;
    /// <summary>
    /// Widest text-bounds width of any name added since the last ClearAllItems.
    /// </summary>
    private float _maxTextLength = 0.0f;

    private syvelinGui3dDropDownProEvent _onSelectionChangedCallback;

    /// <summary>
    /// When set, an empty selection leaves the last shown text or icon in place instead of
    /// resetting them.
    /// </summary>
    private bool _keepText;
    private bool _keepIcon;

    private List<Item> _items = new List<Item>();

    private EVisualItemsStyle _eVisualItemsStyle = EVisualItemsStyle.Normal;
    //------------------------------------------------------------------------
    public syvelinIGui3dButtonProController Arrow { get { return _arrow; } }
    //------------------------------------------------------------------------
    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return _zHeight; } }
    public syvelinIGui3dButtonProController icon { get { return _icon; } }
    //------------------------------------------------------------------------
    public int selectedItem
    {
        set
        {
            // Clamps to the range -1 through Count - 1: with 3 items, 7 becomes 2 and -5 becomes
            // -1; with no items, any value becomes -1.
            int v = value;

            if (v < 0)
                v = -1;
            else if (v >= _items.Count)
                v = _items.Count - 1;

            // The callback fires only on a real change, after the new index is stored; the display
            // is not refreshed until the next update_presentation.
            if (_selectedItem != v)
            {
                _selectedItem = v;

                if (_onSelectionChangedCallback != null)
                    _onSelectionChangedCallback(this);
            }
        }

        get { return _selectedItem; }
    }
    //------------------------------------------------------------------------
    public EVisualItemsStyle eVisualItemsStyle
    {
        get { return _eVisualItemsStyle; }
        set { _eVisualItemsStyle = value; }
    }
    //------------------------------------------------------------------------
    public bool keepText
    {
        get { return _keepText; }
        set { _keepText = value; }
    }
    //------------------------------------------------------------------------
    public bool keepIcon
    {
        get { return _keepIcon; }
        set { _keepIcon = value; }
    }
    //------------------------------------------------------------------------
    public int countItems { get { return _items.Count; } }
    public float maxTextLength { get { return _maxTextLength; } }
    //------------------------------------------------------------------------
    public Item GetItem(int index)
    {
        Item lItem = null;

        // Out-of-range indices, -1 included, return null instead of throwing.
        if (index > -1 && index < _items.Count)
            lItem = _items[index];

        return lItem;
    }
    //------------------------------------------------------------------------
    public void AddItem(string name)
    {
        // The shorter overloads fill in white, no texture and a zero texture transform.
        this.AddItem(name, Color.white, null, Vector4.zero);
    }
    //------------------------------------------------------------------------
    public void AddItem(string name, Color color)
    {
        this.AddItem(name, color, null, Vector4.zero);
    }
    //------------------------------------------------------------------------
    public void AddItem(string name, Texture2D texture, Vector4 textureTransform)
    {
        this.AddItem(name, Color.white, texture, textureTransform);
    }
    //------------------------------------------------------------------------
    public void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform)
    {
        Item lItem = new Item();

        lItem.name = name;
        lItem.color = color;
        lItem.texture = texture;
        lItem.textureTransform = textureTransform;

        // The field's text mesh is also used for measuring: its text and overflow are swapped out,
        // measured and then restored, with an Update after each change so the bounds and the shown
        // text match the current settings.
        string previousText = _textItem.text;
        bool previousOverflow = _textItem.overflow;

        _textItem.text = name;
        _textItem.overflow = true;
        _textItem.Update();
        Vector3 size = _textItem.textBounds.size;
        // Only a wider name raises the maximum; widths of 2.5 and then 1.8 leave it at 2.5.
        if (size.x > maxTextLength)
            _maxTextLength = size.x;
        _textItem.overflow = previousOverflow;
        _textItem.text = previousText;
        _textItem.Update();

        // Appended after measuring; adding an entry changes neither the selection nor the
        // displayed text.
        _items.Add(lItem);
    }
    //------------------------------------------------------------------------
    public void ClearAllItems()
    {
        // Assigned directly, so clearing does not fire the selection callback.
        _selectedItem = -1;
        _maxTextLength = 0.0f;
        _items.Clear();
	}
	//--------------------------------------------------------------------------
    public void Update()
	{
		update_presentation();
	}
	//--------------------------------------------------------------------------
    public syvelinGui3dDropDownProEvent onSelectionChangedCallback
	{
        get { return _onSelectionChangedCallback; }
        set { _onSelectionChangedCallback = value; }
	}
	//--------------------------------------------------------------------------
    public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject gObject = _behaviour.gameObject;

		_baseItem = new syvelinGui3dItem ();
		_baseItem.Init(gObject, gObject.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.selectionCallbacks.onUpCallback += onUp;
        _baseItem.selectionCallbacks.onDownCallback += onDown;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.selectionCallbacks.onClickedCallback += onClicked;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

		// Text and icon sit 0.001 off the field's plane along -z.
		Vector3 position = new Vector3(0.0f, 0.0f, -0.001f);

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
        _textItem.gameObject.name = "_textItem";
		_textItem.text = "...";
		_textItem.overflow = false;
        _textItem.anchor = TextAnchor.MiddleLeft;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = gObject.transform;
		_textItem.gameObject.transform.localPosition = position;

		_icon = syvelin.Unity.Gui.System.CreateButton();
		_icon.item.name = "_icon";
        _icon.text.text = string.Empty;
        _icon.item.isActive = false;
        _icon.item.mesh.color = Color.white;
        _icon.item.isInteractive = false;
        _icon.onGfxStateCallback = (sender, eState) => { };
        _icon.item.transform.parent = gObject.transform;
        _icon.item.transform.localPosition = position;
		_icon.Update();

        // The arrow goes a further 0.001 along -z, to -0.002, which also becomes zHeight.
        position.z += -0.001f;

		_arrow = syvelin.Unity.Gui.System.CreateButton();
		_arrow.item.name = "_arrow";
        _arrow.text.text = string.Empty;
        _arrow.item.isInteractive = false;
        _arrow.item.mesh.color = Color.white;
        _arrow.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        // The arrow image is a region of the skin's icon atlas: the looked-up vector's x and y are
        // its size, and z and w are its offset.
        Vector4 vTransform = syvelin.Unity.Gui.System.skin.icons.Get("arrow_down");
        _arrow.item.mesh.textureSize = new Vector2(vTransform.x, vTransform.y);
        _arrow.item.mesh.textureOffset = new Vector2(vTransform.z, vTransform.w);
        _arrow.item.isInteractive = false;
        _arrow.onGfxStateCallback = (sender, eState) => { };
        _arrow.item.transform.parent = gObject.transform;
        _arrow.item.transform.localPosition = position;
		_arrow.Update();

		_zHeight = position.z;
	}
	//--------------------------------------------------------------------------
    public void onDestroy()
	{
        // Any open drop-down is hidden first, then the text and base item are terminated.
        syvelin.Unity.Gui.System.HideDropDown();
		_textItem.Term();
		_baseItem.Term();
	}
	//--------------------------------------------------------------------------
	private void onScreenChanged(float w, float h)
	{
        // Any open list is hidden before the field is laid out again for the new screen size.
        syvelin.Unity.Gui.System.HideDropDown();
		update_presentation();
	}
	//--------------------------------------------------------------------------
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_arrow.item.layer = _icon.item.layer = _textItem.gameObject.layer = oObj.layer;
	}
	//--------------------------------------------------------------------------
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	//--------------------------------------------------------------------------
    private void onTransparencyChanged (float transparency)
	{
		_arrow.item.transparency = _icon.item.transparency = _textItem.transparency = transparency;
	}
    //--------------------------------------------------------------------------
    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Passing onCloseDropDown lets the arrow color set in onDown be reset when the list
        // closes.
        syvelin.Unity.Gui.System.ShowDropDown(this, onCloseDropDown);
    }
    //--------------------------------------------------------------------------
    private void onDown(syvelinSelectionManager.SelectionData oData)
    {
        _arrow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
    }
    //--------------------------------------------------------------------------
    private void onUp(syvelinSelectionManager.SelectionData oData)
    {
        // With no items the arrow turns white again at once; otherwise it keeps the selection
        // color until onCloseDropDown runs.
        if (_items.Count <= 0)
            _arrow.item.mesh.color = Color.white;
    }
	//--------------------------------------------------------------------------
	private void update_presentation()
	{
		float height = _baseItem.size.y;

		_textItem.containerSize = _baseItem.size;
		_textItem.offset = new Vector3(height, 0.0f, 0.0f);
		// The horizontal overflow scale gives up one height-wide square; a 4 x 1 field gives 1 -
		// 1/4 = 0.75.
		_textItem.overflowScale = new Vector3(1.0f - height / _baseItem.size.x, 1.0f);
		_textItem.Update();

		_icon.item.mesh.scale = new Vector3(0.9f, 0.9f, 1.0f);
		_icon.item.size = new Vector3(height, height, 0.0f);

		// The selected entry, or null when nothing is selected.
		Item lItem = GetItem(_selectedItem);

		if (lItem != null)
		{
			_icon.item.isActive = lItem.texture != null;
			_icon.item.mesh.texture = lItem.texture;
			_icon.item.mesh.textureSize = new Vector2(lItem.textureTransform.x, lItem.textureTransform.y);
			_icon.item.mesh.textureOffset = new Vector2(lItem.textureTransform.z, lItem.textureTransform.w);
            _textItem.text = lItem.name;
            // Text and icon both take the entry's color.
            _textItem.color = _icon.item.mesh.color = lItem.color;
		}
		else
		{
			if (!_keepText)
				_textItem.text = "...";

			if (!_keepIcon)
				_icon.item.isActive = false;
		}

        _textItem.Update();
		
        // Only x and y are rewritten, so the arrow keeps the z set in onAwake; it is pinned to the
        // right end, at x = 3 on a 4 x 1 field.
        Vector3 p = _arrow.item.transform.localPosition;
        p.x = _baseItem.size.x - height;
        p.y = 0.0f;
		_arrow.item.size = new Vector3(height, height, 0.0f);
        _arrow.item.transform.localPosition = p;
	}
    //--------------------------------------------------------------------------
    private void onCloseDropDown()
    {
        _arrow.item.mesh.color = Color.white;
    }
    //--------------------------------------------------------------------------
}
