/*
 * Builds a row that shows a label from a base eve row, a bar graph and a right-aligned numeric
 * value text, and lays them out according to the item's visual style. onAwake creates the bar
 * graph and the value text as children of the row item. It also subscribes to the item's screen,
 * layer, size and transparency callbacks, which either lay the row out again or pass the change to
 * both children. The value property drives the bar graph and the text together. SetMeshBarGraph
 * rebuilds the bars and colors each one by its position along a color gradient.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRowBarGraphProController : syvelinIGui3dEveRowBarGraphProController
{
    #region INTERNAL VARIABLES
    syvelinIGui3dBarGraphProController oBarGraph = null;
    syvelinIGui3dTextProController _textValue = null;

    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    bool _isDisable = false;
    bool _isHide = false;
    bool _isTimerMode = false;

    /// <summary>
    /// Invoked with no arguments when the bar graph is clicked, if it is set.
    /// </summary>
    syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;

    /// <summary>
    /// Set to -0.001 in onAwake and returned by zHeight on its own, without the base row's depth.
    /// </summary>
    float _zHeight = 0;

    IconModel iconBarGraph = new IconModel();
    #endregion
    #region Properties Row
    public bool isFeedbackBarVisible
    {
        get { return _baseItem.isFeedbackBarVisible; }
        set { _baseItem.isFeedbackBarVisible = value; }
    }

    public bool isArrowSubMenuVisible
    {
        get { return _baseItem.isArrowSubMenuVisible; }
        set { _baseItem.isArrowSubMenuVisible = value;  }
    }

        public bool isDisable
    {
        get { return _isDisable; }
        set { _isDisable = value; }
    }

    public bool isHide
    {
        get { return _isHide; }
        set { _isHide = value; }
    }

    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; }
    }
    #endregion
    #region Properties BarGraph
    public float min
    {
        set{ oBarGraph.min = value; }
        get{ return oBarGraph.min; }
    }

    public float max
    {
        set{ oBarGraph.max = value; }
        get{ return oBarGraph.max; }
    }

    /// <summary>
    /// Setting writes the number to the bar graph and shows it as text through float.ToString, so
    /// 42.5 appears as "42.5" under a culture that uses a dot. Reading returns the bar graph value,
    /// not the text. Both parts need onAwake to have created the children.
    /// </summary>
    public float value
    {
        set{ 
            oBarGraph.value = value; 
            _textValue.text.text = value.ToString();
            _textValue.text.Update();
        }
        get{ 
            return oBarGraph.value; 
        }
    }
    #endregion



    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get{ return _onClickComponentCallback; }
        set{ _onClickComponentCallback = value; }
    }

    #region Properties
    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }

    public float zHeight
    {
        get { return _zHeight; }
    }
    #endregion
    #region Update
    /// <summary>
    /// Update only lays the row out; the base row itself is updated at the end of
    /// update_presentation.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }
    #endregion

    #region INITIALIZATION
    public void onAwake( MonoBehaviour behaviour )
    {
        // Base cotroller initialization
        _baseItem.onAwake(behaviour);

        _baseItem.item.onScreenChangedCallback += this.onScreenChanged;
        _baseItem.item.onLayerChangedCallback += this.onLayerChanged;
        _baseItem.item.onSizeChangedCallback += this.onSizeChanged;
        _baseItem.item.onTransparencyCallback += this.onTransparencyChanged;

        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        _baseItem.item.mesh.textureSize = new Vector2(1, 2);

        Vector3 zPos = new Vector3(0,0,-0.001f);

        oBarGraph = syvelin.Unity.Gui.System.CreateBarGraph();
        oBarGraph.item.gameObject.transform.parent = _baseItem.item.transform;
        // Keeps the bar graph's current x and y and moves it to z -0.001, in front of the row;
        // update_presentation sets its actual position.
        oBarGraph.item.gameObject.transform.localPosition = new Vector3( oBarGraph.item.gameObject.transform.localPosition.x,
            oBarGraph.item.gameObject.transform.localPosition.y,
            zPos.z );
        oBarGraph.text.text = string.Empty;

        // Clicks on the bar graph are forwarded to onClickComponentCallback; with no callback set,
        // a click does nothing.
        oBarGraph.item.selectionCallbacks.onClickedCallback += (oData) =>
        {
            if( _onClickComponentCallback != null )
                _onClickComponentCallback();
        };

        _textValue = syvelin.Unity.Gui.System.CreateText();
        _textValue.item.name = "_textValue";
        _textValue.item.transform.parent = _baseItem.item.transform;
        _textValue.text.text = string.Empty;
        // The value text draws no background mesh, is right-aligned and has overflow turned off.
        _textValue.item.mesh.isEmpty = true;
        _textValue.text.anchor = TextAnchor.MiddleRight;
        _textValue.text.overflow = false;
        _textValue.text.Update();

        _zHeight = zPos.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }
    #endregion
    #region BASE CALLBACK FUNCTIONS
    void onScreenChanged( float w, float h )
    {
        
        update_presentation();
    }

    void onLayerChanged( GameObject oObj, int previousLayer )
    {
        int newLayer = oObj.layer;
        _baseItem.item.layer = newLayer;
        oBarGraph.item.layer = newLayer;
        _textValue.item.layer = newLayer;
    }

    void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
    {
        update_presentation();
    }

    void onTransparencyChanged( float transparency )
    {
        _baseItem.item.transparency = _textValue.item.transparency = oBarGraph.item.transparency = transparency;
    }
    #endregion

    void update_presentation()
    {
        // Each style sets the children's size and position. The code after the switch runs for
        // every style, including SummaryStyle, which changes nothing here.
        switch( _baseItem.item.eVisualStyle )
        {
                #region ROW STYLE - SELECTION - SWITCH
        case syvelinGui3dItem.EVisualStyle.RowStyle:

            // Value Text Update
            _textValue.item.isActive = true;
            // The value text is 1.5 times the width from CalculateComponentSize and is pinned to
            // the row's right edge. It is centred vertically with y = -(h/2) + th/2.
            Vector3 textSize = ( Vector3 )msUtility.CalculateComponentSize( _baseItem.item.size.x, 1 );
            textSize.x *= 1.5f;
            _textValue.item.size = textSize;
            _textValue.item.transform.localPosition = new Vector3( 
                _baseItem.item.size.x - _textValue.item.size.x,
                - ( _baseItem.item.size.y / 2f ) + ( _textValue.item.size.y / 2f ),
                -0.001f );
            
            // Font size is 0.3 of CalculateHeightRow(0), and the text is shifted left by a third
            // of that height.
            _textValue.text.fontSize = msUtility.CalculateHeightRow( 0 )*0.3f;
            _textValue.text.offset = new Vector3(-msUtility.CalculateHeightRow( 0 )/3,0);
            
            // BarGraph update
            oBarGraph.item.size = new Vector3( 
                _baseItem.item.size.x/2f - (_textValue.item.size.x) - (syvelin.Unity.Gui.System.mainCamera.pixelSize.x*8),
                _baseItem.item.size.y/1.5f );
            // The bar graph is half the row width minus the value text width and eight times
            // mainCamera.pixelSize.x, its height is two thirds of the row height, and it sits
            // directly left of the text. Example: row width 1, text width 0.15 and pixelSize.x
            // 0.001 give width 0.342 and x = 1 - 0.342 - 0.15 = 0.508.
            oBarGraph.item.gameObject.transform.localPosition = new Vector3( 
                _baseItem.item.size.x - oBarGraph.item.size.x - _textValue.item.size.x,
                -( ( _baseItem.item.size.y / 2f ) - ( oBarGraph.item.size.y / 2f ) ),
                -0.001f );

            // Only the circle visual gets a scale derived from the size; other modes use unit
            // scale.
            if( oBarGraph.meshBarGraph.eMode == EBarGraphVisual.Circle )
            {
                oBarGraph.meshBarGraph.scale = msUtility.CalculateScale( oBarGraph.item.size, 1f );
            }
            else
            {
                oBarGraph.meshBarGraph.scale = ( Vector3 )Vector2.one;
            }

            // Get Quota For Text
            List<float> quota = new List<float>();
            // The label's overflowScale is computed from the row width and the widths taken by the
            // label offset, the bar graph and the value text.
            quota.Add( _baseItem.text.offset.x );
            quota.Add( oBarGraph.item.size.x );
            quota.Add( _textValue.item.size.x );
            _baseItem.overflowScale = msUtility.TextOverFlowScale( quota, _baseItem.item.size.x );
            _baseItem.text.Update();

            // Update Bar Graph
            oBarGraph.Update();
        break;
                #endregion
                #region ICON STYLE - SWITCH
        case syvelinGui3dItem.EVisualStyle.IconStyle:
            // Icon style hides the value text and lets the bar graph fill the whole item. Its
            // centring offsets then come out to zero, it sits at z -0.003, and its mesh is scaled
            // by 0.75.
            oBarGraph.meshBarGraph.scale = Vector3.one;
            _textValue.item.isActive = false;
            Vector3 tmpPanelsize = _baseItem.item.size;
            oBarGraph.item.size = tmpPanelsize;
            oBarGraph.item.gameObject.transform.localPosition = new Vector3( (_baseItem.item.size.x - oBarGraph.item.size.x) / 2f, -(tmpPanelsize.y - oBarGraph.item.size.y) / 2f, -0.003f ) ;
            oBarGraph.item.mesh.scale = msUtility.CalculateScale(oBarGraph.item.size, 0.75f);
            oBarGraph.item.mesh.Update();
        break;
                #endregion
                #region SUMMARY STYLE - SWITCH
        case syvelinGui3dItem.EVisualStyle.SummaryStyle: break;
                #endregion
        }

        // The mesh size always follows the item size chosen above, and then the base row is
        // refreshed.
        oBarGraph.meshBarGraph.size = oBarGraph.item.size;
        oBarGraph.meshBarGraph.Update();
        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update();
    }

    #region PUBLIC FUNCTIONS
    /// <summary>
    /// Rebuilds the bar mesh with nBar bars in the given visual and orientation and calls
    /// SetAlpha(0.3, 1.0). It then colors bar i with the gradient value at position
    /// i/(barsCount-1). Example: with 5 bars the positions are 0, 0.25, 0.5, 0.75 and 1.0, so the
    /// first bar takes the color at stop 0.0 and the last the color at 1.0.
    /// </summary>
    public void SetMeshBarGraph( 
            EBarGraphVisual eGfxType,
            EBarGraphOrientation eOrientationType,
            int nBar)
    {
        try
        {
            syvelinIGui3dMeshBarGraph meshBarGraph = oBarGraph.meshBarGraph;

            // Create Bar Graph
            meshBarGraph.Rebuild( nBar, eGfxType, eOrientationType );

            // Transparency
            meshBarGraph.SetAlpha( 0.3f, 1.0f );

            // Colors Setup
            Color[] colorsBarGraph = new Color[6]{ 
                Color.blue,
                Color.green,
                Color.green,
                Color.yellow,
                Color.yellow,
                Color.red
            };

            // Stops pair with colorsBarGraph by index: blue at 0.0, green at 0.3, yellow at 0.8
            // and red at 1.0, with each inner color listed twice at the same stop.
            float[] stepBarGraph = new float[6]{ 
                0.0f,
                0.3f,
                0.3f,
                0.8f,
                0.8f,
                1.0f
            };


            // Uses barsCount from the rebuilt mesh rather than nBar.
            float step = 1f / ( meshBarGraph.barsCount - 1 );

            // Color Gradient
            for( int i = 0; i < meshBarGraph.barsCount; ++i )
            {
                float tmpArcMiddle = step * i;

                Color tmpColor = syvelinMathUtility.Gradient( colorsBarGraph, stepBarGraph, tmpArcMiddle );

                meshBarGraph.SetColor( tmpColor, i );
            }

            oBarGraph.Update();
        }
        catch( Exception ex )
        {
            // Any exception is logged with its message and not rethrown, so callers carry on with
            // the mesh in whatever state it was left.
            Debug.Log( "error in StMeshBarGraph " + ex.Message );
        }
    }
    #endregion
}
