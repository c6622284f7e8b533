/*
 * Draws the axes, grid lines and tick labels of a chart over a wrapped button item whose own
 * background is made invisible. onAwake sets up the base item and subscribes to its screen, layer,
 * size and transparency callbacks. It also creates two line meshes, one for grid lines and one for
 * axis lines. SetData and SetMinMax store the value range and redraw through update_presentation,
 * which sizes the meshes and calls DrawLines. DrawLines asks a ChartAxisModel for lines and texts,
 * multiplies their coordinates by the plot area, and rebuilds every label mesh on each call.
 * onAwake must run before any other method, since later methods use the meshes it creates without
 * checks.
 */
using Assets.ms;
using Assets.ms.Extension;
using Assets.ms.Models.Chart.ChartModel;
using syvelin.Unity.Gui;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class syvelinGui3dEveAxisProController : syvelinIGui3dEveAxisProController
{

    /// <summary>
    /// Wrapped button controller. Its item supplies the size, layer, transparency and transform
    /// that the chart meshes and labels follow.
    /// </summary>
    syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();

    /// <summary>
    /// Grid lines and axis lines are kept in separate meshes so the axis mesh can sit at its own
    /// depth, _zHeightAxis.
    /// </summary>
    syvelinGui3dMeshChart _linesGrid = null;
    syvelinGui3dMeshChart _linesAxis = null;

    /// <summary>
    /// Point and colour buffers handed to the meshes. DrawLines rebuilds them from empty on each
    /// call, adding two entries (start and end) per line.
    /// </summary>
    Vector3[] _linesPointsGrid = new Vector3[0];
    Color[] _linesColorsGrid = new Color[0];
    Vector3[] _linesPointsAxis = new Vector3[0];
    Color[] _linesColorsAxis = new Color[0];

    /// <summary>
    /// Label meshes from the last DrawLines call. Each call destroys them and creates replacements.
    /// </summary>
    List<syvelinGui3dMeshText> _textsChart = new List<syvelinGui3dMeshText>(0);
    /// <summary>
    /// Zoom window that update_presentation reuses when it redraws. It is multiplied by the axis
    /// type's factor before it reaches the model.
    /// </summary>
    float _zoomMax = 1;
    float _zoomMin;
    /// <summary>
    /// Fractions of the item's width and height given to the plot area. The chart origin is shifted
    /// by the remainder, so a width of 10 gives a plot 8 wide that starts 2 in.
    /// </summary>
    float _scaleX = 0.8f;
    float _scaleY = 0.9f;

    /// <summary>
    /// Depth offset added to the base item's zHeight. onAwake sets it, and each update_presentation
    /// recomputes it.
    /// </summary>
    float _zHeight;
    /// <summary>
    /// Depth of the axis mesh relative to the item; SetData replaces it. Labels sit a further 0.002
    /// back from this depth.
    /// </summary>
    float _zHeightAxis = -0.001f;

    /// <summary>
    /// Hex RGBA colour strings passed to the axis model. SetData replaces the text, grid and axis
    /// strings.
    /// </summary>
    string _bg_rgba = "FFFFFFFF";
    string _text_rgba = "FFFFFFFF";
    string _grid_rgba = "FFFFFFFF";
    string _axis_rgba = "FFFFFFFF";

    #region Implement syvelinIGui3dEveAxisProController

    /// <summary>
    /// Plot-area fractions as (width, height).
    /// </summary>
    public Vector2 scaleAxis
    {
        get
        {
            return new Vector2(_scaleX, _scaleY);
        }
    }

    string _name;
    string _charttype;
    double _min;
    double _max;
    bool _isMapStyle;

    /// <summary>
    /// Chosen from SetData's chart type string. It decides the column count used by fontSizeText
    /// and the zoom factor sent to the model.
    /// </summary>
    EAxisXType axisType = EAxisXType.Unknown;
    /// <summary>
    /// Reference date for the axis model. DrawLines overwrites it with its argument, even when it
    /// returns early.
    /// </summary>
    DateTime _date = DateTime.Now;

    #region IGui3dBaseController

    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem.item;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _baseItem.text;
        }
    }

    /// <summary>
    /// Depth reported to callers: the base item's depth plus this controller's offset.
    /// </summary>
    public float zHeight
    {
        get
        {
            return _baseItem.zHeight + _zHeight;
        }
    }

    #endregion

    /// <summary>
    /// This label is the base item's text mesh, which is separate from the chart labels.
    /// </summary>
    public string label
    {
        get
        {
            return _baseItem.text.text;
        }
        set
        {
            _baseItem.text.text = value;
        }
    }

    /// <summary>
    /// Updates the base item first, then rebuilds the chart from its current size.
    /// </summary>
    public void Update()
    {
        // base
        _baseItem.Update();

        // local
        update_presentation();

    }

    /// <summary>
    /// The range is stored as double and narrowed to float here.
    /// </summary>
    public float Min
    {
        get
        {
            return (float)_min;
        }
    }

    public float Max
    {
        get
        {
            return (float)_max;
        }
    }

    /// <summary>
    /// Selects which font size rule fontSizeText uses. Setting it does not trigger a redraw.
    /// </summary>
    public bool IsMapStyle
    {
        get
        {
            return _isMapStyle;
        }

        set
        {
            _isMapStyle = value;
        }
    }


    public EAxisXType AxisType
    {
        get
        {
            return axisType;
        }

        set
        {
            axisType = value;
        }
    }

    public DateTime Date
    {
        get
        {
            return _date;
        }

        set
        {
            _date = value;
        }
    }

    #endregion



}

public partial class syvelinGui3dEveAxisProController // unity event methods
{

    public void onAwake(MonoBehaviour behaviour)
    {
        // base
        // BaseItem
        _baseItem.onAwake(behaviour);
        // Clears the base label and pushes the empty text to its mesh, so only the chart labels
        // show.
        _baseItem.onGfxStateCallback += onGfxState;
        _baseItem.text.text = string.Empty;
        _baseItem.text.Update();

        // Removes the base item's texture and gives it a fully transparent colour, so only lines
        // and labels are visible.
        _baseItem.item.mesh.texture = null;
        _baseItem.item.mesh.color = new Color( 0,0,0,0);

        // Screen and size changes trigger a full redraw. Layer and transparency changes are copied
        // to every child mesh.
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // local
        // chart lines

        Vector3 lpos = Vector3.zero;
        // The chart meshes start 0.001 behind the base item. update_presentation later resets
        // their depth from the item's local z.
        lpos.z = _baseItem.zHeight - 0.001f; // back

        _linesGrid = new syvelinGui3dMeshChart();
        _linesGrid.Init();
        _linesGrid.gameObject.name = "_linesGrid";
        _linesGrid.gameObject.transform.parent = _baseItem.item.transform;
        _linesGrid.gameObject.transform.localPosition = lpos;
        _linesGrid.gameObject.transform.Rotate(0, 0, 90); // make it top > down
        _linesGrid.eType = EChartType.MixedLine;
        _linesGrid.color = Color.white;

        for (int i = 0; i < _linesColorsGrid.Length; i++)
        {
            _linesColorsGrid[i] = syvelinGui3dSystem.skin.eveLineColor;
            _linesPointsGrid[i] = Vector3.zero;
        }

        _linesAxis = new syvelinGui3dMeshChart();
        _linesAxis.Init();
        _linesAxis.gameObject.name = "_linesAxis";
        _linesAxis.gameObject.transform.parent = _baseItem.item.transform;
        _linesAxis.gameObject.transform.localPosition = lpos;
        _linesAxis.gameObject.transform.Rotate(0, 0, 90); // make it top > down
        _linesAxis.eType = EChartType.MixedLine;
        _linesAxis.color = Color.white;


        for (int i = 0; i < _linesColorsAxis.Length; i++)
        {
            _linesColorsAxis[i] = syvelinGui3dSystem.skin.eveLineColor;
            _linesPointsAxis[i] = Vector3.zero;
        }


        // Records the chart depth as this controller's offset until update_presentation replaces
        // it.
        _zHeight = lpos.z;

    }

    public void onDestroy()
    {
        // local
        foreach (syvelinGui3dMeshText gui in _textsChart)
        {
            // Label meshes are terminated before the base item is torn down.
            gui.Term();
        }
        _linesGrid.Term();

        // base
        _baseItem.onDestroy();

    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {

        // local
        foreach (syvelinGui3dMeshText gui in _textsChart)
        {
            gui.gameObject.layer = oObj.layer;
        }
        // The new layer is copied to both line meshes and the base item in one chained assignment.
        _linesAxis.gameObject.layer =
            _linesGrid.gameObject.layer=
            _baseItem.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        // local
        foreach (syvelinGui3dMeshText gui in _textsChart)
        {
            gui.transparency = transparency;
        }
        _linesAxis.transparency=_linesGrid.transparency = _baseItem.item.transparency = transparency;

    }

    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

}

public partial class syvelinGui3dEveAxisProController // more methods
{

    /// <summary>
    /// Sizes both line meshes to the whole item and sets their depth. DrawLines then overwrites the
    /// x and y set here, unless min equals max; in that case they stay at (0, -height).
    /// </summary>
    void update_presentation()
    {

        // local
        // chart
        _linesGrid.size = new Vector3(_baseItem.item.size.x,
            _baseItem.item.size.y);
        _linesGrid.transform.localPosition =
         new Vector3(0, -_baseItem.item.size.y
            ,
             _baseItem.item.transform.localPosition.z - 0.001f
            );
        _linesAxis.size = new Vector3(_baseItem.item.size.x,
        _baseItem.item.size.y);
        _linesAxis.transform.localPosition =
         new Vector3(0, -_baseItem.item.size.y,
           _baseItem.item.transform.localPosition.z+_zHeightAxis
                        );

        // Redraws with the stored zoom window and date, so a resize keeps the current view.
        DrawLines(_zoomMin, _zoomMax, Date);

        // texts
        foreach (syvelinGui3dMeshText gui in _textsChart)
        {
            // Labels rebuilt by DrawLines get the current layer, transparency and font size
            // applied again.
            gui.gameObject.layer = _baseItem.item.layer;
            gui.transparency = _baseItem.item.transparency;
            gui.fontSize = fontSizeText();

        }

        // The reported depth follows the axis mesh depth, taken relative to the item's local z.
        _zHeight = _baseItem.item.transform.localPosition.z+_zHeightAxis;
    }

    /// <summary>
    /// Replaces the value range and redraws at once.
    /// </summary>
    public void SetMinMax(double min, double max)
    {
        _min = min;
        _max = max;
        update_presentation();
    }

    public void DrawLines(float zoomMin, float zoomMax, DateTime date)
    {
        Date = date;

        // If min equals max, the previous lines and labels are left untouched and the zoom is not
        // stored.
        if (_min == _max)
            return;

        // The zoom is stored only after the range check, so update_presentation reuses the last
        // window that was actually drawn.
        _zoomMin = zoomMin;
        _zoomMax = zoomMax;

        #region calc chart axis line


        // Plot area. For example, an item 10 by 5 with scales 0.8 and 0.9 gives a plot 8 by 4.5.
        float xSize = _baseItem.item.size.x * _scaleX;
        float ySize = _baseItem.item.size.y * _scaleY;

        // Both meshes move to the plot origin: x is the width minus the plot width, and y is the
        // negative plot height. With the numbers above this is (2, -4.5), and the depth is kept.
        _linesGrid.transform.localPosition = new Vector3(
            _baseItem.item.size.x - xSize,
            -_baseItem.item.size.y + (_baseItem.item.size.y - ySize),
            _linesGrid.transform.localPosition.z);




        _linesAxis.transform.localPosition = new Vector3(
            _baseItem.item.size.x - xSize,
            -_baseItem.item.size.y + (_baseItem.item.size.y - ySize),
            _linesAxis.transform.localPosition.z);

        // The model receives the zoom bounds multiplied by the axis type's factor, plus the font
        // size it uses for its texts.
        Assets.ms.Models.Chart.ChartModel.ChartAxisModel axismodel = new Assets.ms.Models.Chart.ChartModel.ChartAxisModel(
              _min, _max, _name, _axis_rgba, _grid_rgba, _text_rgba,  AxisType, _zoomMin*AxisType.GetMultiplyingFactor(), _zoomMax* AxisType.GetMultiplyingFactor(), fontSizeText(), date);
        AxisProperty axis = axismodel.Property;


        var lines = axis.Lines;

        // Buffers start empty so no lines from the previous draw remain.
        _linesPointsGrid = new Vector3[0];
        _linesColorsGrid = new Color[0];

        _linesPointsAxis = new Vector3[0];
        _linesColorsAxis = new Color[0];

        // The first pass collects grid lines. Each line appends its start and end, with x and y
        // multiplied by the plot size. For example, start (0.5, 1) becomes (4, 4.5) on an 8 by 4.5
        // plot, and z stays 0.
        foreach (var line in lines)
        {
            if (!line.IsAxis)
            {
                Array.Resize(ref _linesPointsGrid, _linesPointsGrid.Length + 2 /* start + end*/);
                Array.Resize(ref _linesColorsGrid, _linesColorsGrid.Length + 2);

                _linesPointsGrid[_linesPointsGrid.Length-2].x = (float)((line.Start.x) * xSize);
                _linesPointsGrid[_linesPointsGrid.Length - 2].y = (float)((line.Start.y) * ySize);

                _linesPointsGrid[_linesPointsGrid.Length-1].x = (float)((line.End.x) * xSize);
                _linesPointsGrid[_linesPointsGrid.Length - 1].y = (float)((line.End.y) * ySize);

                _linesColorsGrid[_linesColorsGrid.Length - 2] = line.ColorStart;
                _linesColorsGrid[_linesColorsGrid.Length - 1] = line.ColorEnd;

            }

        }

        // The grid mesh is fed only after all grid lines are collected.
        _linesGrid.SetMixedLine(_linesPointsGrid, _linesColorsGrid);
        _linesGrid.Update();

        // The second pass does the same for axis lines, writing into their own buffers and mesh.
        foreach (var line in lines)
        {
            if (line.IsAxis)
            {
                Array.Resize(ref _linesPointsAxis, _linesPointsAxis.Length + 2 /* start + end*/);
                Array.Resize(ref _linesColorsAxis, _linesColorsAxis.Length + 2);

                _linesPointsAxis[_linesPointsAxis.Length-2].x = (float)((line.Start.x) * xSize);
                _linesPointsAxis[_linesPointsAxis.Length - 2].y = (float)((line.Start.y) * ySize);

                _linesPointsAxis[_linesPointsAxis.Length-1].x = (float)((line.End.x) * xSize);
                _linesPointsAxis[_linesPointsAxis.Length - 1].y = (float)((line.End.y) * ySize);

                _linesColorsAxis[_linesColorsAxis.Length - 2] = line.ColorStart;
                _linesColorsAxis[_linesColorsAxis.Length - 1] = line.ColorEnd;

            }

        }


        _linesAxis.SetMixedLine(_linesPointsAxis, _linesColorsAxis);
        _linesAxis.Update();


        #endregion

        #region calc chart texts

        var texts = axis.Texts;

        // Old label GameObjects are destroyed and terminated before new ones are made for the
        // current texts.
        foreach (syvelinGui3dMeshText gui in _textsChart)
        {
            GameObject.Destroy(gui.gameObject);
            gui.Term();
        }
        _textsChart = new List<syvelinGui3dMeshText>(0);

        foreach (var text in texts)
        {
            // Each label is parented to the item, sized to the item, anchored at its upper left
            // and placed 0.002 back from the axis depth.
            syvelinGui3dMeshText textMesh = new syvelinGui3dMeshText();
            textMesh.Init();
            textMesh.gameObject.name = "_textMesh_" + text.TextValue;
            textMesh.transform.parent = _baseItem.item.transform;
            textMesh.text = text.TextValue;
            textMesh.containerSize = _baseItem.item.size;
            textMesh.anchor = TextAnchor.UpperLeft;
            textMesh.color = syvelinGui3dSystem.skin.textColor;
            textMesh.transform.localPosition = new Vector3(
                textMesh.transform.localPosition.x,
                textMesh.transform.localPosition.y,
                _zHeightAxis - 0.002f/*back*/
                );

            textMesh.fontSize = fontSizeText();
            // The label is updated before textBounds is read, so the measured width reflects the
            // new text and font size.
            textMesh.Update();

            // The horizontal offset starts at the plot's left edge, size.x * (1 - _scaleX), and
            // adds the text's x multiplied by the plot width. For example, x 0.5 in a 10-wide item
            // gives 4 + 2 = 6.
            float offsetx = ((float)(text.Transform.Position.x * xSize + _baseItem.item.size.x * (1 - _scaleX)));
            textMesh.Update();
            // especial x text
            if (text.IsYText)
            {
                // Texts flagged IsYText are moved left by half their measured width, which centres
                // them on that position.
                offsetx -= textMesh.textBounds.size.x / 2;
            }


            // The vertical offset is measured downward: the plot height minus the text's scaled y,
            // where a term based on the main camera's pixel height is first subtracted from that
            // scaled y.
            textMesh.offset = new Vector3(offsetx,
                -(float)(_baseItem.item.size.y * _scaleY - (text.Transform.Position.y * ySize - syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4))
                );
            textMesh.gameObject.layer = _baseItem.item.layer;
            textMesh.transparency = _baseItem.item.transparency;
            // The model's hex colour replaces the skin colour set earlier, after transparency has
            // been applied.
            textMesh.color = syvelinMathUtility.ColorFromHex(text.TextColor);
            textMesh.Update();

            _textsChart.Add(textMesh);

        }

        #endregion
    }

    public void SetData(string name, string charttype, double min, double max, string text_rgba,
        string grid_rgba, string axis_rgba, float zHeightAxis)
    {
        // Stores the range, name, colours and axis depth; the single redraw happens at the end.
        this._name = name;
        this._min = min;
        this._max = max;
        this._text_rgba = text_rgba;
        this._grid_rgba = grid_rgba;
        this._axis_rgba = axis_rgba;
        _zHeightAxis = zHeightAxis;

        // Known chart type strings select the axis type. Any other string leaves the previous
        // AxisType in place.
        switch (charttype)
        {
            case "":
                AxisType = EAxisXType.Unknown;
                break;
            case "day":
                AxisType = EAxisXType.Daily;
                break;
            case "week":
                AxisType = EAxisXType.Weekly;
                break;
            case "month":
                AxisType = EAxisXType.Monthly;
                break;
            case "year":
                AxisType = EAxisXType.Annual;
                break;
        }

        update_presentation();
    }

    float fontSizeText()
    {
        if (_isMapStyle)
        {

            // Map style uses a column count per axis type (12, 24, 31 or 7, otherwise 1) and takes
            // half a column width. This is capped at a tenth of msUtility.CalculateHeightRow() and
            // then scaled by the item's world x scale. For example, width 12 with Annual gives 0.5
            // before the cap.
            int colCount = 1;

            switch (AxisType)
            {
                case EAxisXType.Annual:
                    colCount = 12;
                    break;
                case EAxisXType.Daily:
                    colCount = 24;

                    break;
                case EAxisXType.Monthly:
                    colCount = 31;
                    break;
                case EAxisXType.Weekly:
                    colCount = 7;

                    break;

            }

            float font_size = _baseItem.item.size.x / colCount * .5f;

            if (font_size > msUtility.CalculateHeightRow() * .1f)
            {
                font_size = msUtility.CalculateHeightRow() * .1f;
            }

            return font_size * _baseItem.item.transform.lossyScale.x;
        }

        // Otherwise the size is the width divided by the column count (36, 24, 31 or 21, otherwise
        // 1), then halved, with no cap and no world scale. For example, width 21 with Weekly gives
        // 0.5.
        int colCount2 = 1;

        switch (AxisType)
        {
            case EAxisXType.Annual:
                colCount2 = 36; // 3 dekad per month
                break;
            case EAxisXType.Daily:
                colCount2 = 24;

                break;
            case EAxisXType.Monthly:
                colCount2 = 31;
                break;
            case EAxisXType.Weekly:
                colCount2 = 21; // 3 dekad per week

                break;
        }

        return _baseItem.item.size.x / colCount2 / 2;
    }
}
