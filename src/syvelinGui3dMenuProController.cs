/*
 * Controller for a menu panel built from a base item with text, a title bar and a scrolling list,
 * all children of the GameObject given to onAwake. onAwake must run first, because the other
 * members use the items it creates. Size, layer, transparency and screen changes on the base item
 * reach the children, and update_presentation puts the title bar at the top and gives the list the
 * remaining height.
 */
using UnityEngine;

public class syvelinGui3dMenuProController : syvelinIGui3dMenuProController
{
    private MonoBehaviour _behaviour;

    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dTitleBarProController _titleBar;
    private syvelinIGui3dListProController _list;

    private float _zHeight;
    /// <summary>
    /// Set in onAwake to -0.003, one 0.001 step beyond the list and title bar. update_presentation
    /// adds the list's zHeight to it to place the title bar.
    /// </summary>
    private float _titleBarZ;

    /// <summary>
    /// Kept as a float; itemPixelHeight truncates it to an int when read.
    /// </summary>
    private float _itemPixelHeight;
    private float _itemHeight = 0.25f;

    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    public float zHeight
    {
        get { return _zHeight; }
    }

    public string label
    {
        get { return _titleBar.label; }
        set { _titleBar.label = value; }
    }

    public float itemHeight
    {
        get { return _itemHeight; }
        set { _itemHeight = value; }
    }

    public int itemPixelHeight
    {
        get { return (int)_itemPixelHeight; }
        set { _itemPixelHeight = value; }
    }

    public bool horizontal 
    {
        get { return _list.horizontal; }
        set { _list.horizontal = value; }
    }

    public int itemsCount
    {
        get { return _list.count; }
    }

    public syvelinIGui3dScrollBarProController scrollBar
    {
        get { return _list.scrollBar; }
    }

    public syvelinIGui3dTitleBarProController titleBar
    {
        get { return _titleBar; }
    }

    /// <summary>
    /// The list takes the new camera's layer before the camera is attached as its crop camera, so
    /// the list and camera share a layer.
    /// </summary>
    public void CreateViewPort()
    {
        Camera camera = syvelinGui3dSystem.Create3dOrthographicCamera();
        camera.transform.parent = _baseItem.transform;
        _list.item.layer = camera.gameObject.layer;
        _list.AttachCropCamera(camera);
    }

    /// <summary>
    /// DetachCropCamera returns null when no camera is attached, and then nothing is destroyed.
    /// </summary>
    public void DestroyViewPort()
    {
        Camera camera = _list.DetachCropCamera();
        if (camera != null)
        {
            GameObject.Destroy(camera);
        }
    }

    public void AddItem(syvelinIGui3dBaseController oItem)
    {
        _list.AddItem(oItem);
    }

    public void RemoveAllItems()
    {
        _list.RemoveAllItems(true);
    }

    /// <summary>
    /// Height is the title bar height, when the title bar is active, plus itemHeight for each item.
    /// With a 0.3 title bar, 0.25 items and count 4 it is 0.3 + 1.0 = 1.3. Width is kept and depth
    /// is set to 0.
    /// </summary>
    public void BestFitFromCount(int count)
    {
        float titleBarHeight = _titleBar.item.isActive ? _titleBar.item.size.y : 0f;
        _baseItem.size = new Vector3(_baseItem.size.x, titleBarHeight + _itemHeight * count, 0f);
        _list.Update();
    }

    public void BestFitFromHeight(float height)
    {
        _baseItem.size = new Vector3(_baseItem.size.x, height, 0f);
        _list.Update();
    }

    /// <summary>
    /// Layout runs before the list is reordered and updated, so the list works with its new size.
    /// </summary>
    public void Update()
    {
        update_presentation();
        _list.Reorder(false);
        _list.Update();
    }

    public syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback
    {
        get { return _list.onSelectionChangedCallback; }
        set { _list.onSelectionChangedCallback = value; }
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        GameObject gameObject = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;

        // Each child layer sits 0.001 further along negative z: text at -0.001, list and title bar
        // at -0.002, and the stored z values at -0.003.
        Vector3 position = new Vector3(0f, 0f, -0.001f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelinGui3dSystem.skin.textColor;
        _textItem.gameObject.transform.parent = gameObject.transform;
        _textItem.gameObject.transform.localPosition = position;

        position.z += -0.001f;

        _list = syvelinGui3dSystem.Create3dList().syvelinController;
        _list.item.name = "_list";
        _list.item.transform.parent = gameObject.transform;
        _list.item.transform.localPosition = position;
        _list.item.mesh.isEmpty = true;
        _list.horizontal = false;

        _titleBar = syvelinGui3dSystem.Create3dTitleBarPro().syvelinController;
        _titleBar.label = "Menu";
        _titleBar.item.name = "_titleBar";
        _titleBar.item.transform.parent = gameObject.transform; 
        _titleBar.item.transform.localPosition = position;

        position.z += -0.001f;

        _titleBarZ = position.z;
        _zHeight = position.z;
    }

    public void onDestroy()
    {
        _list.onSelectionChangedCallback = null;
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// A layer change on the base object is copied to the list, the title bar and the text.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        GameObject obj = _textItem.gameObject;
        int layer = oObj.layer;

        _list.item.layer = layer;
        _titleBar.item.layer = layer;
        obj.layer = layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// The base item's transparency is copied unchanged to the list, the title bar and the text.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        syvelinGui3dMeshText text = _textItem;
        float a = transparency;

        _list.item.transparency = a;
        _titleBar.item.transparency = a;
        text.transparency = a;
    }

    /// <summary>
    /// Example with the title bar active, base height 2 and a skin title bar height of 0.3. The
    /// title bar sits at y 0 with height 0.3, and y moves to -0.3. The list is then placed at y
    /// -0.3 with height 2 − 0.3 = 1.7. Without the title bar, the list gets the full height at y 0.
    /// </summary>
    private void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        Vector3 size = _baseItem.size;
        Vector3 position = _textItem.transform.localPosition;
        position.x = 0f;

        if (_titleBar.item.isActive)
        {
            position.y = 0f;
            position.z = _titleBarZ + _list.zHeight;
            size.y = syvelinGui3dSystem.skin.titelBarHeight;
            _titleBar.item.size = size;
            _titleBar.item.transform.localPosition = position;
            position.y -= size.y;
        }
        else
        {
            position.y = 0f;
        }

        // Subtracting the negative y adds it, which removes the title bar height from the list's
        // height.
        size.y = _baseItem.size.y - -position.y;

        _list.item.size = size;
        // The list keeps its own z; only its x, y and size change.
        position.z = _list.item.transform.localPosition.z;
        _list.item.transform.localPosition = position;
    }
}
