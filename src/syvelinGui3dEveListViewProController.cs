/*
 * Builds a panel from a button controller: its item is a dimmed or blurred backdrop with a label,
 * and onAwake creates a vertical scrolling list as its child. Clicking the backdrop raises
 * onCloseListView. update_presentation sizes the list to 80% of the panel width and lays out every
 * child row. It runs on Update, on screen and size changes, and after each addItemToList.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
///	Class:		syvelinGui3dEveListViewProController
///////////////////////////////////////////////////////////////////////////////
public class syvelinGui3dEveListViewProController : syvelinIGui3dEveListViewProController
{
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dListProController _list;
    /// <summary>
    /// Set in onAwake to the base's zHeight minus 0.001, so zHeight reports twice the base zHeight
    /// minus 0.001; with a base of 0 that is -0.001.
    /// </summary>
    private float _zHeight = 0;
    private syvelinIGui3dEveListViewProControllerProEvent _onCloseListView = null;

    public syvelinGui3dEveListViewProController()
    {

    }

    #region syvelinIGui3dEveListViewProController
    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }

    public float zHeight
    {
        get { return _base.zHeight + _zHeight; }
    }

    public string label
    {
        get { return _base.text.text; }
        set
        {
            _base.text.text = value;
        }
    }

    public void Update()
    {
        _base.Update();
        update_presentation();
    }



    public syvelinIGui3dEveListViewProControllerProEvent onCloseListView
    {
        get
        {
            return _onCloseListView;
        }
        set
        {

            _onCloseListView = value;
        } 
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        // Matches the non-FX branch of setBlur, which each layout reapplies or replaces.
        _base.item.mesh.color = Color.black;
        _base.item.mesh.transparency = 0.2f;

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;





        // Any click on the backdrop button counts as a request to close; with no handler set
        // nothing happens.
        _base.onClickedCallback += ((_) =>
        {
            if (_onCloseListView != null)
            {
                _onCloseListView(this);
            }
        });



        _base.text.anchor = TextAnchor.MiddleLeft;
        _base.text.text = string.Empty;
        _base.text.Update();




        Vector3 vPosition = Vector3.zero;
        vPosition.z = _base.zHeight - 0.001f;
        _list = syvelin.Unity.Gui.System.CreateList();
        _list.horizontal = false;
        _list.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
        _list.centerItems = true;
        _list.scrollBar.item.isActive = true;
        _list.outline = false;

        _list.item.name = "list";
        _list.item.transform.parent = _base.item.transform;
        // Only the depth matters here; x and y are recomputed by update_presentation.
        _list.item.transform.localPosition = new Vector3(vPosition.x, vPosition.y, -0.001f);
        _list.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _list.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _list.item.mesh.Update();

        _zHeight = vPosition.z;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }


    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Keeps the list on the backdrop's layer, which setBlur may change when a blurred capture
        // is used.
        _list.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {

        update_presentation();

    }

    private void onTransparencyChanged(float transparency)
    {
        _list.item.transparency = transparency;
    }



    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }


    #endregion



    #region private
    private void update_presentation()
    {
        setBlur();

        // The list takes 80% of the width and the full height, centred horizontally: a 500-wide
        // panel gives a 400-wide list at local x 50, and y works out to 0.
        _list.item.size = new Vector3(_base.item.size.x * 0.8f, _base.item.size.y);
        _list.item.transform.localPosition = new Vector3((_base.item.size.x - _list.item.size.x) / 2, -(_base.item.size.y - _list.item.size.y) / 2, -0.001f);
        // Vertical texture repeat equals the list height in rows, so the background tiles once per
        // row: a 400-high list with 40-high rows repeats it 10 times.
        _list.item.mesh.textureSize = new Vector2(1, _list.item.size.y / msUtility.CalculateHeightRow());
        _list.item.mesh.Update();
        foreach (syvelinIGui3dBaseController item in _list.children)
        {
            item.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;

            // Every child is forced into row style; RGB rows get two row heights, all others one,
            // before the list reorders them.
            if (item as syvelinIGui3dEveRowRGBProController == null)
            {
                item.item.size = new Vector3(_list.item.size.x, msUtility.CalculateHeightRow());
            }
            else
            {
                item.item.size = new Vector3(_list.item.size.x, msUtility.CalculateHeightRow() * 2);
            }
            item.Update();
        }
        _list.Reorder();
        _list.Update();
    }

    #endregion private

    #region public
    /// <summary>
    /// Each addition reruns the whole layout over all children.
    /// </summary>
    public void addItemToList(syvelinIGui3dBaseController item)
    {

        _list.AddItem(item);
        update_presentation();
    }




    /// <summary>
    /// With FX on, the backdrop draws the blurred texture from GetBluredTextureSetting on the layer
    /// it returns, and the label turns black. White mesh colour leaves that texture untinted. If no
    /// setting is returned, the colours still change but the texture stays as it was. With FX off,
    /// the backdrop is black at 0.2 transparency.
    /// </summary>
    private void setBlur()
    {
        if (msUtility.useFX)
        {
            int FinalImageLayer;
            RenderTexture FinalVirtualTexture;
            Vector2 FinalTextureOffset, FinalTextureSize;

            if (syvelin.Unity.Gui.System.GetBluredTextureSetting(_base, out FinalImageLayer, out FinalVirtualTexture, out FinalTextureOffset, out FinalTextureSize))
            {
                _base.item.layer = FinalImageLayer;
                _base.item.mesh.textureRender = FinalVirtualTexture;
                _base.item.mesh.textureOffset = FinalTextureOffset;
                _base.item.mesh.textureSize = FinalTextureSize;
                _base.item.transparency = 0.0f;
            }
            _base.item.mesh.color = Color.white;
            _base.text.color = Color.black;
            _base.text.Update();
        }
        else
        {
            _base.item.mesh.color = Color.black;
            _base.item.transparency = 0.2f;
            _base.text.Update();
        }

    }



    /// <summary>
    /// Does not rerun the layout.
    /// </summary>
    public void removeAllItemToList()
    {
        _list.RemoveAllItems();
    }

    #endregion public

}
