/*
 * Drives one row of a 3D drop-down list: a background item with a text label, an optional square
 * icon at the left and a two-point line chart along the row. onAwake must run before any other
 * member, since it builds the children under the behaviour's GameObject and subscribes to the base
 * item's callbacks. Size and screen changes, and each Update, re-run update_presentation to lay
 * the children out from the row's size. Layer and transparency changes are copied onto the
 * children, and press and release swap the row to selection colors and back through a small color
 * cache.
 */
using UnityEngine;

public class syvelinGui3dDropDownItemProController : syvelinIGui3dDropDownItemProController
{
    private MonoBehaviour _behaviour;

    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dButtonProController _icon;
    private syvelinGui3dMeshChart _lines;

    /// <summary>
    /// Reused two-entry buffers for the line chart; the colors are filled once in onAwake and only
    /// the points change on layout.
    /// </summary>
    private Vector3[] _linesPoints = new Vector3[2];
    private Color[] _linesColors = new Color[2];
    /// <summary>
    /// Index 0 holds the base mesh color and index 1 the icon color, saved on press so release can
    /// put them back.
    /// </summary>
    private Color[] _colorsCache = new Color[2];

    /// <summary>
    /// Z offset of the children from the row's plane, set to -0.001 in onAwake.
    /// </summary>
    private float _zHeight;

    //--------------------------------------------------------------------------
    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return _zHeight; } }
    public syvelinIGui3dButtonProController icon { get { return _icon; } }
    /// <summary>
    /// Shows or hides the line chart through its GameObject's active state; update_presentation
    /// still sets its points while it is hidden.
    /// </summary>
    public bool line
    {
        get { return _lines.gameObject.activeSelf; }
        set { _lines.gameObject.SetActive(value); }
    }

    //--------------------------------------------------------------------------
    public void Update()
    {
        update_presentation();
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
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.selectionCallbacks.onDownCallback += onDown;
        _baseItem.selectionCallbacks.onUpCallback += onUp;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;

        // Every child shares this local position, 0.001 off the row's plane along -z.
        Vector3 lPosition = new Vector3(0.0f, 0.0f, -0.001f);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "Item";
        _textItem.anchor = TextAnchor.MiddleLeft;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = gObject.transform;
        _textItem.gameObject.transform.localPosition = lPosition;

        _icon = syvelin.Unity.Gui.System.CreateButton();
        _icon.item.name = "_icon";
        _icon.text.text = string.Empty;
        _icon.item.mesh.color = Color.white;
        _icon.item.isInteractive = false;
        // The icon's graphic-state callback is replaced by one that does nothing, so no button
        // state change recolors it.
        _icon.onGfxStateCallback = (sender, eState) => { };
        _icon.item.transform.parent = gObject.transform;
        _icon.item.transform.localPosition = lPosition;
        _icon.Update();

        _lines = new syvelinGui3dMeshChart();
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = gObject.transform;
        _lines.gameObject.transform.localPosition = lPosition;
        // Turned 90 degrees about z once here; layout never changes this rotation.
        _lines.gameObject.transform.Rotate(0, 0, 90.0f);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.white;

        // Both line ends get the skin's line color, and the points stay at zero until the first
        // layout.
        for(int i = 0; i < _linesColors.Length; ++i)
        {
            _linesColors[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
            _linesPoints[i] = Vector3.zero;
        }

        _zHeight = lPosition.z;
    }
    //--------------------------------------------------------------------------
    public void onDestroy()
    {
        _lines.Term();
        _textItem.Term();
        _baseItem.Term();
    }
    //--------------------------------------------------------------------------
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    //--------------------------------------------------------------------------
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _lines.gameObject.layer = _icon.item.layer = _textItem.gameObject.layer = oObj.layer;
    }
    //--------------------------------------------------------------------------
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    //--------------------------------------------------------------------------
    private void onTransparencyChanged(float transparency)
    {
        _lines.transparency = _icon.item.transparency = _textItem.transparency = transparency;
    }
    //--------------------------------------------------------------------------
    private void onDown(syvelinSelectionManager.SelectionData oData)
    {
        // Saved before anything is recolored, so onUp can restore the colors from before the
        // press.
        _colorsCache[0] = _baseItem.mesh.color;
        _colorsCache[1] = _icon.item.mesh.color;

        Color newColor = syvelin.Unity.Gui.System.skin.textSelectedColor;
        _icon.item.mesh.color = _textItem.color = newColor;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.selectionColor;
        _textItem.Update();
    }
    //--------------------------------------------------------------------------
    private void onUp(syvelinSelectionManager.SelectionData oData)
    {
        // The text takes the icon's saved color, because only two colors are cached.
        _baseItem.mesh.color = _colorsCache[0];

        Color newColor;
        _icon.item.mesh.color = _textItem.color = newColor = _colorsCache[1];
        _textItem.Update();
    }
    //--------------------------------------------------------------------------
    private void update_presentation()
    {
        // The row height sets both the icon square and the text's left offset; a 4 x 1 row gives a
        // 1 x 1 icon and text starting 1 unit in.
        float height = _baseItem.size.y;

        _textItem.containerSize = _baseItem.size;
        _textItem.offset = new Vector3(height, 0.0f, 0.0f);
        _textItem.Update();

        _icon.item.mesh.scale = new Vector3(0.9f, 0.9f, 1.0f);
        _icon.item.size = new Vector3(height, height, 0.0f);
        // The icon is shown only while it has a texture, and this is checked again on every
        // layout.
        _icon.item.isActive = _icon.item.mesh.texture != null;

        // The line spans the row's width at y = -height; for a 4 x 1 row the points are (0, -1)
        // and (4, -1).
        _linesPoints[0].x = 0.0f;
        _linesPoints[1].x = _baseItem.size.x;
        _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
        _lines.SetMixedLine(_linesPoints, _linesColors);
        _lines.Update();
    }
}
//----------------------------------------------------------------------------
