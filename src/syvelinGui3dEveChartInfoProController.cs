/*
 * Builds a stack of colored info rows inside a button-based panel, outlined by a border whose
 * thickness comes from the main camera's pixelSize.x. addRow creates each row through the factory,
 * parents it to the panel item and alternates its background between the skin's two colors.
 * update_presentation then splits the panel height equally among all rows. onAwake must run first:
 * it sets up the base button controller, subscribes to the item's screen, layer, size and
 * transparency callbacks, and creates the border those callbacks touch. Layer and transparency
 * changes are copied to the border and every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class syvelinGui3dEveChartInfoProController : syvelinIGui3dEveChartInfoProController
{
    #region INTERNAL VARIABLES
    /// <summary>
    /// Outline drawn around the whole panel; it is created in onAwake, so every callback that
    /// touches it needs onAwake to have run.
    /// </summary>
    syvelinGui3dMeshBorder _border = null;
    
    syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    /// <summary>
    /// Rows in display order; a row's index decides its vertical slot in update_presentation.
    /// </summary>
    List<syvelinIGui3dEveRowInfoColorTextProController> _items = new List<syvelinIGui3dEveRowInfoColorTextProController>();

    /// <summary>
    /// Extra depth set in onAwake to the base zHeight minus 0.001; the zHeight property adds it to
    /// the base value.
    /// </summary>
    float _zHeight = 0;

    /// <summary>
    /// Which skin background the next added row gets: true for eveBackgroundColorA, false for B. It
    /// flips after each addRow and is reset by RemoveAllRow.
    /// </summary>
    bool backgroundA = true;
    #endregion
    #region Properties

    #region BASE PROPERTIES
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
        // Example: with a base zHeight of 0 at awake, _zHeight is -0.001 and this returns -0.001.
        get { return _base.zHeight + _zHeight; }
    }
    #endregion

    public string label
    {
        get { return _base.text.text; }
        set { _base.text.text = value; }
    }
    #endregion
    #region Update
    /// <summary>
    /// Runs the base button update, then lays out every row and the border again on each call.
    /// </summary>
    public void Update()
    {
        _base.Update();

        update_presentation();
    }
    #endregion

    #region INITIALIZATION
    public void onAwake( MonoBehaviour behaviour )
    {
        // Button cotroller initialization
        _base.onAwake( behaviour );

        {
            _base.onGfxStateCallback += this.onGfxState;

            // The panel starts with empty text and no texture, so only skin color A shows as its
            // background.
            _base.text.text = string.Empty;
            _base.text.Update();
            _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            _base.item.mesh.texture = null;
        }

        item.onScreenChangedCallback += this.onScreenChanged;
        item.onLayerChangedCallback += this.onLayerChanged;
        item.onSizeChangedCallback += this.onSizeChanged;
        item.onTransparencyCallback += this.onTransparencyChanged;

        text.anchor = TextAnchor.MiddleLeft;
        text.Update();

        Vector3 zPos = Vector3.zero;
        zPos.z = _base.zHeight + -0.001f;

        // The border has its own GameObject parented to the behaviour's transform rather than to a
        // row, so RemoveAllRow does not destroy it.
        GameObject gameObject = new GameObject( "_border" );
        _border = new syvelinGui3dMeshBorder(0);
        _border.Init( gameObject );
        _border.gameObject.transform.parent = behaviour.transform;
        _border.gameObject.transform.localPosition = Vector3.zero;
        _border.color = Color.white;
        _border.isInner = true;
        _border.cornerMask = 0;
        _border.cornerRadius = 0;
        _border.cornerResolution = 0;
        _border.thickness = syvelin.Unity.Gui.System.mainCamera.pixelSize.x;
        _border.Update();

        // The stored offset is base zHeight minus 0.001, the same depth step the rows use to sit
        // in front of the panel.
        _zHeight = zPos.z;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }
    #endregion

    #region BASE CALLBACK FUNCTIONS
    void onScreenChanged( float w, float h )
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the new layer to the border, the panel item and each row so they all stay on one
    /// layer.
    /// </summary>
    void onLayerChanged( GameObject oObj, int previousLayer )
    {
        _border.gameObject.layer = _base.item.layer = oObj.layer;
        foreach ( var item in _items )
        {
            item.item.layer = oObj.layer;
        }
    }

    void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
    {
        update_presentation();
    }

    void onTransparencyChanged( float transparency )
    {
        foreach ( var item in _items )
        {
            item.item.transparency = transparency;
        }
        _border.transparency =_base.item.transparency = transparency;
    }
    #endregion
    #region CALLBACK EVENTS
    void onGfxState( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
    {
    }
    #endregion

    /// <summary>
    /// Example: a panel 1 wide and 0.3 high with three rows gives each row size (1, 0.1) at local y
    /// 0, -0.1 and -0.2, stacking downward. Each row's label and value font sizes are both computed
    /// from that row size. With no rows the loop is skipped, so the division by _items.Count never
    /// runs. The border covers the full panel at z -0.01, further forward than the rows at -0.001.
    /// </summary>
    void update_presentation()
    {
        int i = 0;
        foreach ( var item in _items )
        {
            item.item.size = new Vector3( _base.item.size.x, _base.item.size.y / _items.Count );
            item.item.transform.localPosition = new Vector3( 0,-( item.item.size.y*i ),-0.001f );
            item.item.layer = _base.item.layer;
            item.baseItemRow.text.fontSize = msUtility.CalculateFontSize( ( Vector2 )item.item.size, msUtility.EFontSize.large, 1.2f );
            item.infoText.text.fontSize = msUtility.CalculateFontSize( ( Vector2 )item.item.size, msUtility.EFontSize.large, 1.2f );
            item.text.Update();
            i++;
            item.Update();
        }
        _border.size = _base.item.size;
        _border.gameObject.transform.localPosition = new Vector3( 0,0,-0.01f );
        _border.Update();
    }

    /// <summary>
    /// Creates one row showing chartName in chartColor and chartValue in chartValueColor, appends
    /// it and lays out all rows again. Backgrounds alternate starting from color A: the first row
    /// gets A, the second B, the third A.
    /// </summary>
    public void addRow( string chartName, Color chartColor, string chartValue, Color chartValueColor )
    {
        var controller = msFactory.CreateInfoColorText( chartName );
        // Parenting to the panel item makes the localPosition set in update_presentation relative
        // to the panel.
        controller.item.transform.parent = _base.item.transform;

        controller.text.text = chartName;
        controller.text.color = chartColor;
        controller.baseItemRow.customFont = true;
        // The label x offset and the value offset are fractions (0.09 and 0.2) of
        // msUtility.CalculateHeightRow(0).
        controller.textXOffest = msUtility.CalculateHeightRow( 0 ) * 0.09f;
        controller.text.offset = new Vector3( 0, 0 );
        controller.text.Update();

        if (this.backgroundA)
        {
            controller.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            controller.item.mesh.Update();
        }
        else
        {
            controller.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
            controller.item.mesh.Update();
        }

        controller.SetText( chartValue, msUtility.CalculateHeightRow( 0 ) *0.2f );
        controller.SetColor( chartValueColor );
        _items.Add( controller );
        update_presentation();
        this.backgroundA = !backgroundA;
    }

    /// <summary>
    /// Destroys every row's GameObject, then replaces the list with an empty one and resets the
    /// alternation, so the next addRow starts with color A again.
    /// </summary>
    public void RemoveAllRow()
    {
        for( int i = 0; i < _items.Count; ++i )
        {
            UnityEngine.Object.Destroy( _items[i].item.gameObject );
            _items[i] = null;
        }

        _items = new List<syvelinIGui3dEveRowInfoColorTextProController>( 0 );
        this.backgroundA = true;

    }
}
