using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dEveIconsViewerProController : syvelinIGui3dEveIconsViewerProController, syvelinIGui3dBaseController
{
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private List<syvelinIGui3dEveIconProController> _cells = new List<syvelinIGui3dEveIconProController>();

    private bool _isInIdView = false;
    private float _zHeight = 0.0f;

    private syvelinGui3dEveIconsViewerProEvent _onIconSelected = null;

    #region syvelinIGui3dBaseController

    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    #endregion

    #region syvelinIGui3dEveIconsViewerProController

    public bool isInIdView { get { return _isInIdView; } set { _isInIdView = value; } }

    public syvelinGui3dEveIconsViewerProEvent onIconSelected { get { return _onIconSelected; } set { _onIconSelected = value; } }

    /// Shows one cell for each icons image of the scene; clicking one shows its icons.
    public void showId()
    {
        remove_cells();

        string[] ids = msUtility.GetIconsIDs();
        for (int i = 0; i < ids.Length; ++i)
        {
            string id = ids[i];
            syvelinIGui3dEveIconProController cell = add_cell(id,
                                                            msUtility.eve_model.Resources.GetTexture2D(id), Vector2.one, Vector2.zero,
                                                            msUtility.eve_model.Resources.GetTexture2D(id + "_selected"), Vector2.one, Vector2.zero,
                                                            i);
            cell.text.text = id;
            cell.text.Update();
            cell.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData)
            {
                show_icons(id);
            };
        }

        _isInIdView = true;
        update_presentation();
    }

    public void Update()
    {
        _base.Update();

        update_presentation();
    }

    #endregion

    #region Life cycle

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;

        _base.item.name = "iconsViewer";
        _base.text.text = string.Empty;
        _base.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        _base.item.mesh.texture = null;
        _base.item.mesh.color = new Color(0, 0, 0, 0);
        _base.item.isInteractive = false;

        _zHeight = -0.001f;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }

    #endregion

    #region Implementation

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        foreach (syvelinIGui3dEveIconProController cell in _cells)
        {
            cell.item.layer = oObj.layer;
        }
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        foreach (syvelinIGui3dEveIconProController cell in _cells)
        {
            cell.item.transparency = transparency;
        }
    }

    /// Shows the icons of one icons image; clicking one selects it.
    private void show_icons(string id)
    {
        remove_cells();

        List<IconModel> icons = msUtility.GetIcons(id);
        for (int i = 0; i < icons.Count; ++i)
        {
            IconModel icon = icons[i];
            syvelinIGui3dEveIconProController cell = add_cell(icon.srcID,
                                                            icon.Icon, icon.IconTextureSize, icon.IconTextureOffset,
                                                            icon.IconSelected, icon.IconSelectedTextureSize, icon.IconSelectedTextureOffset,
                                                            i);
            cell.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData)
            {
                if (_onIconSelected != null)
                {
                    _onIconSelected(this, icon.srcID, icon.size, icon.position, icon.mapSize, cell.iconID);
                }
            };
        }

        _isInIdView = false;
        update_presentation();
    }

    private syvelinIGui3dEveIconProController add_cell(string name, Texture2D icon, Vector2 iconSize, Vector2 iconOffset,
                                                      Texture2D iconSelected, Vector2 iconSelectedSize, Vector2 iconSelectedOffset, int id)
    {
        syvelinIGui3dEveIconProController cell = msFactory.CreateIcon(name, icon, iconSize, iconOffset, Color.white,
                                                                    iconSelected, iconSelectedSize, iconSelectedOffset, Color.white, id);
        cell.item.transform.parent = _base.item.transform;
        cell.item.layer = _base.item.layer;
        cell.item.transparency = _base.item.transparency;
        cell.withoutBackgroud = true;
        cell.text.text = string.Empty;
        cell.text.Update();
        _cells.Add(cell);
        return cell;
    }

    private void remove_cells()
    {
        foreach (syvelinIGui3dEveIconProController cell in _cells)
        {
            GameObject.Destroy(cell.item.gameObject);
        }
        _cells.Clear();
    }

    private void update_presentation()
    {
        // a grid of square cells, centred in the width, as tall as its rows
        float cellSize = msUtility.CalculateHeightRow(0) * 1.5f;
        int columns = Mathf.Max(1, (int)(_base.item.size.x / cellSize));
        int rows = (_cells.Count + columns - 1) / columns;
        float margin = (_base.item.size.x - columns * cellSize) / 2;

        _base.item.size = new Vector3(_base.item.size.x, rows * cellSize, _base.item.size.z);

        for (int i = 0; i < _cells.Count; ++i)
        {
            syvelinIGui3dEveIconProController cell = _cells[i];
            cell.fontSize = cellSize * 0.15f;
            cell.item.size = new Vector3(cellSize, cellSize, 0);
            cell.item.transform.localPosition = new Vector3(margin + (i % columns) * cellSize, -(i / columns) * cellSize, _zHeight);
            cell.Update();
        }
    }

    #endregion
}
