/*
 * Keeps a vertical, centred, transparent list parented to an invisible base item, and slides that
 * base between two heights using short animation clips. While editable, an add icon is rebuilt and
 * appended to the list on every edit-mode refresh, and clicking it raises onOptionClickedCallback.
 * Layout keeps the list the same size as the base and stretches each child to the base width while
 * leaving its height. _isHide and _isOnAnimation track the slide state: Show and Hide act only
 * from the opposite state, and Animate(false) chains a hide into a show. onAwake must run first,
 * because it creates the list that every other member uses.
 */
using UnityEngine;

public delegate void syvelinGui3dEveTabListAnimationProEvent();

public class syvelinGui3dEveTabListProController : syvelinIGui3dEveTabListProController
{
    private syvelinIGui3dListProController _list = null;
    private syvelinIGui3dEveIconProController _addButton = null;
    private syvelinGui3dEveTabListAnimationProEvent _onEndAnimation = null;
    private syvelinGui3dEveTabListAnimationProEvent _onStartAnimation = null;
    private syvelinGui3dEveTabListProEvent _onOptionClickedCallback = null;
    private bool _isEditable = false;
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private float _zHeight = 0;
    /// <summary>
    /// True from the moment a slide is set up until its end callback runs.
    /// </summary>
    private bool _isOnAnimation = false;
    /// <summary>
    /// Starts true, so the first Show call runs and the first Hide call does nothing.
    /// </summary>
    private bool _isHide = true;
    
    public syvelinGui3dEveTabListAnimationProEvent onEndAnimation { get { return _onEndAnimation; } set { _onEndAnimation = value; } }
    public syvelinGui3dEveTabListAnimationProEvent onStartAnimation { get { return _onStartAnimation; } set { _onStartAnimation = value; } }
    public syvelinGui3dEveTabListProEvent onOptionClickedCallback { get { return _onOptionClickedCallback; } set { _onOptionClickedCallback = value; } }
    public bool isEditable
    {
        get
        {
            return _isEditable;
        }

        set
        {
            // Setting the property rebuilds or removes the add button at once, even when the value
            // is unchanged.
            _isEditable = value;
            SetEditMode();
        }
    }
    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    public float zHeight { get { return _base.zHeight + _zHeight; } }
    public bool isOnAnimation { get { return _isOnAnimation; } }
    public bool isHide { get { return _isHide; } }
    public int ChildCount
    {
        // Reads _list, so it needs onAwake to have run first.
        get { return _list.children.Count; }
    }
    public string label { get { return _base.text.text; } set { _base.text.text = value; } }

    public syvelinIGui3dListProController list { get { return _list; } set { _list = value; } }

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;
        // Empty handler, so graphics state changes are ignored.
        _base.onGfxStateCallback += (sender, eState) =>
        {
        };

        // No texture and a fully transparent colour keep the base and list backgrounds invisible,
        // so only the list's children show.
        _base.item.mesh.texture = null;
        _base.item.mesh.color = new Color(0f, 0f, 0f, 0f);
        _base.text.text = string.Empty;
        _list = syvelin.Unity.Gui.System.CreateList();
        _list.item.transform.parent = _base.item.transform;
        _list.horizontal = false;
        _list.item.mesh.texture = null;
        _list.item.mesh.color = new Color(0f, 0f, 0f, 0f);
        _list.scrollBar.item.isActive = false;
        _list.outline = false;
        _list.item.name = "list";
        _list.centerItems = true;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the layer to the base and list items; the list's children are not set here.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        int layer = oObj.layer;
        _base.item.layer = layer;
        _list.item.layer = layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _base.item.transparency = transparency;
        _list.item.transparency = transparency;
    }

    /// <summary>
    /// Runs from Update and on screen and size changes. Because it calls SetEditMode, the add
    /// button is rebuilt on every call while editable.
    /// </summary>
    private void update_presentation()
    {
        SetEditMode();

        _list.item.size = _base.item.size;

        // Copy of the base size: each child takes its x and z but keeps its own height. With a (3,
        // 1, 0) base, a child 0.2 high becomes (3, 0.2, 0).
        Vector3 v = _base.item.size;

        for (int i = 0; i < _list.children.Count; i++)
        {
            syvelinIGui3dBaseController controller = _list.children[i];

            v.y = controller.item.size.y;
            controller.item.size = v;
        }

        _list.Update();
    }

    /// <summary>
    /// Only runs from the hidden state. onStartAnimation fires before the clip is created, whereas
    /// Hide fires it from the clip's start callback.
    /// </summary>
    private void Show()
    {
        if (_isHide)
        {
            if (_onStartAnimation != null)
                _onStartAnimation();

            _isOnAnimation = true;
            // Each slide adds a new component to the item's GameObject to drive its clip.
            syvelinAnimationClipEmpty _syvelinAnimation = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip _animationClip = _syvelinAnimation.syvelinAnimationClip;
            // The state flips to shown as soon as the slide is set up, so a second Show before the
            // slide ends is ignored.
            _isHide = !_isHide;
            _animationClip.duration = 0.25f;
            _animationClip.easeType = syvelinAnimatorEase.EType.OutLinear;
            _animationClip.start = _base.item.transform.position;
            // Targets the top of the camera's world view while keeping the current x and z.
            _animationClip.end = new Vector3(_base.item.transform.position.x, syvelin.Unity.Gui.System.mainCamera.worldViewMax.y, _base.item.transform.position.z);
            _animationClip.onStartCallback += (sender, easeDelta) =>
            {
                // All three callbacks place the item at the eased point between start and end.
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            _animationClip.onUpdateCallback += (sender, easeDelta) =>
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            _animationClip.onEndCallback += (sender, easeDelta) =>
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                // Cleared before onEndAnimation runs, so a listener sees the slide as finished.
                _isOnAnimation = false;
                if (_onEndAnimation != null)
                    _onEndAnimation();
            };
            _animationClip.Start();
        }
    }

    /// <summary>
    /// Mirror of Show: it only runs while shown and targets y 5.
    /// </summary>
    public void Hide()
    {
        if (!_isHide)
        {
            _isOnAnimation = true;
            syvelinAnimationClipEmpty _syvelinAnimation = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip _animationClip = _syvelinAnimation.syvelinAnimationClip;
            _isHide = !_isHide;
            _animationClip.duration = 0.25f;
            _animationClip.easeType = syvelinAnimatorEase.EType.OutLinear;
            _animationClip.start = _base.item.transform.position;
            _animationClip.end = new Vector3(_base.item.transform.position.x, 5.0f, _base.item.transform.position.z);
            _animationClip.onStartCallback += (sender, easeDelta) =>
            {
                if (_onStartAnimation != null)
                    _onStartAnimation();
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            _animationClip.onUpdateCallback +=  (sender, easeDelta) =>
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            _animationClip.onEndCallback += (sender, easeDelta) =>
            {
                {
                    item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                    _isOnAnimation = false;
                    if (_onEndAnimation != null)
                        _onEndAnimation();
                }
            };
            _animationClip.Start();
        }
    }

    /// <summary>
    /// Animate(true) behaves the same as Show. Animate(false) from the shown state slides to y 5
    /// without changing _isHide, then on arrival marks the list hidden and calls Show, which slides
    /// it back; when already hidden it does nothing.
    /// </summary>
    public void Animate(bool show)
    {
        if (!show)
        {
            if (!_isHide)
            {
                // onStartAnimation is not raised for this first leg; Show raises it for the second
                // leg.
                _isOnAnimation = true;
                syvelinAnimationClipEmpty _syvelinAnimation = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
                syvelinIAnimationClip _animationClip = _syvelinAnimation.syvelinAnimationClip;
                _animationClip.duration = 0.25f;
                _animationClip.easeType = syvelinAnimatorEase.EType.OutLinear;
                _animationClip.start = _base.item.transform.position;
                _animationClip.end = new Vector3(_base.item.transform.position.x, 5.0f, _base.item.transform.position.z);
                _animationClip.onStartCallback += (sender, easeDelta) =>
                {
                    item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                };
                _animationClip.onUpdateCallback += (sender, easeDelta) =>
                {
                    item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                };
                _animationClip.onEndCallback += (sender, easeDelta) =>
                {
                    // when the end apply:
                    item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                    // The flip must come before Show, which only runs while _isHide is true.
                    _isHide = !_isHide;
                    Show();
                };
                _animationClip.Start();
            }
        }
        else
        {
            Show();
        }
    }

    
    public void AddItem(syvelinIGui3dBaseController item)
    {
        _list.AddItem(item);
    }

    public void RemoveAllItems(bool destroy = true)
    {
        _list.RemoveAllItems(destroy);
    }

    /// <summary>
    /// Called from the isEditable setter and from every update_presentation.
    /// </summary>
    private void SetEditMode()
    {
        if (_isEditable)
        {
            bool __buttonText = true;
            // The old button's text visibility is carried over, so a label hidden on the old
            // button stays hidden on the new one.
            if (_addButton != null)
            {
                __buttonText = _addButton.text.gameObject.activeSelf;
                // The old icon is removed from the list with destroy true before a new one
                // replaces it.
                _list.RemoveItem(_addButton, true);
                _addButton = null;
            }

            // The icon's four values are split into an xy pair and a zw pair, and the same pairs
            // are used for both the normal and selected textures.
            Vector4 v = syvelin.Unity.Gui.System.skin.icons.Get("add");
            _addButton = msFactory.CreateIcon("_addButton", syvelin.Unity.Gui.System.skin.icons.texture, new Vector2(v.x, v.y), new Vector2(v.z, v.w), Color.white,
                syvelin.Unity.Gui.System.skin.iconsSelected.texture, new Vector2(v.x, v.y), new Vector2(v.z, v.w), Color.white, -1);
            _addButton.isAddButton = true;
            _addButton.text.text = msUtility.Translate("Add");
            _addButton.text.Update();
            _addButton.text.gameObject.SetActive(__buttonText);
            _addButton.iconScale = new Vector2(0.75f, 0.75f);
            _addButton.Update();

            _addButton.item.selectionCallbacks.onClickedCallback += oData =>
            {
                if (_onOptionClickedCallback != null)
                    _onOptionClickedCallback(this);
            };

            _list.AddItem(_addButton);
            _addButton.item.transform.localScale = Vector2.one;
        }
        else
        {
            if (_addButton != null)
            {
                _list.RemoveItem(_addButton, true);
                _addButton = null;
            }
        }

        // Reorder and Update run in both branches, so the list is laid out again even when no
        // button was added or removed.
        _list.Reorder(false);
        _list.Update();
    }
}
