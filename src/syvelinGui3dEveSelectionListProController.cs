/*
 * Lays out a vertical list of radio-style rows on top of a button-like base item. Each row is
 * stretched to the base width, and the base height is split evenly between the rows. addItem
 * builds a row, routes its selection and text events back through this list, and triggers a
 * relayout. update_presentation then sizes, stacks, colours and restyles every row. Screen and
 * size changes on the base rerun that layout, and layer and transparency changes are pushed to
 * each row; onAwake must run before rows are added, since it sets up the base they are parented
 * to.
 */
using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dEveSelectionListProController : syvelinIGui3dEveSelectionListProController
{
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    // public
    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    /// <summary>
    /// Adds the offset fixed in onAwake to the base's current depth. With a base depth of 0.01 at
    /// awake the offset is 0.009, so this returns 0.019 while the base stays at 0.01.
    /// </summary>
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    /// <summary>
    /// Set once in onAwake to the base depth minus 0.001 and not recomputed afterwards.
    /// </summary>
    private float _zHeight = 0;

    private Color32 _itemsBackgroundColor = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
    public Color32 itemsBackgroundColor { get { return _itemsBackgroundColor; } set { _itemsBackgroundColor = value; } }
    private bool _eveListStyle = true;
    public bool eveListStyle { get { return _eveListStyle; } set { _eveListStyle = value; } }

    private syvelinIGui3dEveSelectionListProSelectionEvent _onSelectionChange = null;
    public syvelinIGui3dEveSelectionListProSelectionEvent onSelectionChange { get { return _onSelectionChange; } set { _onSelectionChange = value; } }
    private syvelinIGui3dEveSelectionListProTextEvent _onTextChange = null;
    public syvelinIGui3dEveSelectionListProTextEvent onTextChange { get { return _onTextChange; } set { _onTextChange = value; } }

    // private impl:
    private List<syvelinIGui3dEveRowRadiusButtonProController> _items = new List<syvelinIGui3dEveRowRadiusButtonProController>();
    /// <summary>
    /// Id of the row last reported through onSelectionChange. The starting value of -1 matches no
    /// row id, so the first selection is reported.
    /// </summary>
    private int _lastIdSelected = -1;

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        text.anchor = TextAnchor.MiddleLeft;
        text.text = string.Empty;
        text.Update();

        // calculate z
        Vector3 p = Vector3.zero;
        p.z = _base.zHeight + -0.001f;
        _zHeight = p.z;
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
    /// Only the rows follow the new layer here; the base item itself is not touched.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        foreach (syvelinIGui3dEveRowRadiusButtonProController item in _items)
            item.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        foreach (syvelinIGui3dEveRowRadiusButtonProController item in _items)
            item.item.transparency = transparency;
    }

    /// <summary>
    /// Subscribed in onAwake but ignores every graphics state change.
    /// </summary>
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    /// <summary>
    /// Runs from Update, from the screen and size callbacks, and after each addItem, so row
    /// geometry is rebuilt often rather than only on change.
    /// </summary>
    private void update_presentation()
    {
        // update to apply correct texture image in a 1 row only and then divide size 
        _base.item.mesh.textureSize = new Vector2(1.0f, _base.item.size.y / msUtility.CalculateHeightRow(0.0f));
        _base.item.mesh.Update();

        // update rows
        int rowId = 0;
        bool selected = true;
        foreach (syvelinIGui3dEveRowRadiusButtonProController item in _items)
        {
            // update item
            item.item.size = new Vector3(_base.item.size.x, _base.item.size.y / _items.Count);
            item.item.transform.localPosition = new Vector3(0, -(item.item.size.y * rowId), -0.001f);

            if (!_eveListStyle)
            {
                item.item.mesh.color = _itemsBackgroundColor;
            }
            else
            {
                // Colours alternate starting with A on row 0, so rows 0, 2 and 4 get A and rows 1
                // and 3 get B.
                if (selected)
                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                else
                    item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

                selected = !selected;
            }

            item.baseItemRow.customFont = true;
            // Font size comes from the row's new size, so text scales with the row height.
            item.text.fontSize = msUtility.CalculateFontSize(item.item.size, msUtility.EFontSize.large);
            item.text.Update();

            item.item.mesh.Update();
            // Re-applied on every layout, so all rows match the base even after a layer or
            // transparency change.
            item.item.layer = _base.item.layer;
            item.item.transparency = _base.item.transparency;
            item.Update();

            rowId++;
        }
    }

    /// <summary>
    /// Appends one row. inputValue is ignored for RadiusOnly rows.
    /// </summary>
    public void addItem(string text, ESelectionRowItemType itemType, string inputValue = "")
    {
        syvelinIGui3dEveRowRadiusButtonProController item = msFactory.CreateRadiusButton("_radiusButton_" + text);
        // The id is the row's index in _items at the moment it is appended, which is what the
        // selection and text events report.
        item.id = _items.Count;
        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        // Parenting to the base makes rows follow its transform; the local positions set in
        // update_presentation are relative to it.
        item.item.transform.parent = _base.item.transform;
        item.item.layer = _base.item.layer;
        item.item.transparency = _base.item.transparency;
        item.text.text = text;
        item.text.Update();

        if (itemType != ESelectionRowItemType.RadiusOnly) // only in this situation not put input text (because like a radius)
            item.textValue = inputValue;

        // Gives radio behaviour: rows are matched by id, the clicked row is switched on and every
        // other row is switched off.
        item.onSelectionChange += (sender, value) =>
        {
            foreach (syvelinIGui3dEveRowRadiusButtonProController eItem in _items)
            {
                if (eItem.id == sender.id)
                    eItem.radiusValue = true;
                else
                    eItem.radiusValue = false;
            }

            // A repeated click on the already selected row does not raise onSelectionChange again.
            if (sender.id != _lastIdSelected)
                if (_onSelectionChange != null)
                    _onSelectionChange(this, sender.id);

            _lastIdSelected = sender.id;
        };

        // Forwards the edit together with the row id, so a listener can tell which row changed.
        item.onTextChange += (sender, value) =>
        {
            if (_onTextChange != null)
                _onTextChange(this, value, sender.id);
        };

        switch (itemType)
        {
            case ESelectionRowItemType.InputOnly:
                item.inputEnabled = true;
                item.radiusEnabled = false;

                break;

            case ESelectionRowItemType.RadiusAndInput:
                item.inputEnabled = true;
                item.radiusEnabled = true;

                break;

            case ESelectionRowItemType.RadiusOnly:
                item.inputEnabled = false;
                item.radiusEnabled = true;

                break;
        }

        // if for TokenItem is InputOnly then disable click input event because text must not change
        if (_items.Count == 0 && itemType == ESelectionRowItemType.InputOnly)
            item.enableTextChangeOnRadioSelected = false;
        else
            item.enableTextChangeOnRadioSelected = true;

        item.Update();

        // Added before the relayout so it is sized and coloured with the other rows; the colour A
        // set above is replaced there.
        _items.Add(item);
        update_presentation();
    }

    /// <summary>
    /// Inverse of the row split. With four rows and itemSizeY 0.05 it returns (base width, 0.2, 0);
    /// with no rows it returns Vector3.one.
    /// </summary>
    public Vector3 baseItemSizeFromItemSize(float itemSizeY)
    {
        if (_items.Count > 0)
            return new Vector3(_base.item.size.x, itemSizeY * _items.Count);
        else
            return Vector3.one;
    }
}
