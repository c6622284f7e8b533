/*
 * Turns a JSON description into one or more stacked chart meshes (column, area line, line and
 * segment-based mixed line) plus free text labels, all parented under one container object that
 * the user can pan and stretch horizontally. onAwake must run first: it builds the base item, the
 * title text item, the container and the manipulator hooks, then creates the first chart.
 * BuildFromJsonData resizes the chart list, selects each chart in turn through SetCurrentChart and
 * fills it through the per-chart properties, which always act on the currently selected chart.
 * update_presentation then lays out every chart and label from the item's size and each chart's
 * min/max. update_xmin_xmax turns the container's x offset and scale into the visible fraction
 * range and reports changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using fastJSON;
using UnityEngine;

/// <summary>
/// Controller behind a 3D chart item; the constructor only stores the stencil and creates the
/// manipulator, so nearly every other member needs onAwake to have run, because they touch
/// _baseItem, _container or _charts.
/// </summary>
public class syvelinGui3dChartProController : syvelinIGui3dChartProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// One chart layer: its mesh plus the value range and orientation that update_presentation uses
    /// to size and place that mesh.
    /// </summary>
    private class                   _ChartData
    {
        #region __Attributes__
        public syvelinGui3dMeshChart    mesh;
        public EChartOrientation    eOrientation;
        public string               name            = string.Empty;
        public float                scale           = 1f;
        public float                min             = 0f;
        public float                max             = 1f;
        #endregion
        #region __LifeCycle__
        /// <summary>
        /// Creates and initialises the mesh with the given stencil, tints it white and parents it
        /// under oParent at the given local position, so that position is relative to the
        /// container.
        /// </summary>
        public                      _ChartData(GameObject oParent, Vector3 position, int stencil)
        {
            mesh                    = new syvelinGui3dMeshChart(stencil);
            mesh.Init();
            mesh.color              = Color.white;
            mesh.gameObject.transform.parent  = oParent.transform;
            mesh.gameObject.transform.localPosition = position;
        }

        /// <summary>
        /// Terminates the mesh before destroying its GameObject; the entry is unusable afterwards
        /// because mesh is null.
        /// </summary>
        public void                 Term()
        {
            mesh.Term();
            GameObject.Destroy(mesh.gameObject);
            mesh                    = null;
        }
        #endregion
    }

    /// <summary>
    /// A free text label; position is kept in item-relative units and rotation as Euler angles, and
    /// update_presentation converts both into a transform on each layout pass.
    /// </summary>
    private class                   _ChartTextData
    {
        #region __Attributes__
        public syvelinGui3dMeshText     text;
        public Vector3              position        = Vector3.zero;
        public Vector3              rotation        = Vector3.zero;

        #endregion
        #region __LifeCycle__
        public                      _ChartTextData(GameObject oParent, Vector3 vPosition, Vector3 vRotation, int stencil)
        {
            position                = vPosition;
            rotation                = vRotation;
            text    = new syvelinGui3dMeshText(stencil);
            text.Init();
            text.transform.parent    = oParent.transform;
            // Makes the text box match the text's own bounds right after Init.
            text.containerSize       = text.textBounds.size;
        }

        public void                 Term()
        {
            GameObject.Destroy(text.gameObject);
            text                    = null;
        }
        #endregion
    }
    #region __Attributes__
    /// <summary>
    /// MonoBehaviour passed to onAwake; its GameObject is the parent of everything this controller
    /// creates.
    /// </summary>
    private MonoBehaviour               _behaviour                      = null;
    private syvelinGui3dItem                _baseItem                       = null;
    private syvelinGui3dMeshText            _textItem = null;
    private List<_ChartData>            _charts                         = new List<_ChartData>();
    private List<_ChartTextData>        _texts                          = new List<_ChartTextData>();
    private syvelinImageManipulatorCallbacks    _manipulator                = null;
    /// <summary>
    /// When true, BuildFromJsonData skips the "text" array and drops every chart entry whose type
    /// is not column, arealine or line.
    /// </summary>
    private bool                        _doNotBuildMixedLineAndText     = false;
    /// <summary>
    /// Gates all three selection hooks installed in onAwake; while false, user input never reaches
    /// the manipulator.
    /// </summary>
    private bool                        _isManipulable                  = false;
    private syvelinGui3dChartProManipulationEvent _onManipulationCallback   = null;
    /// <summary>
    /// Parent of every chart mesh and text label; the manipulator moves and scales it, so panning
    /// and zooming move the whole chart content together.
    /// </summary>
    private GameObject                  _container;
    /// <summary>
    /// Created only when the stencil is non-zero; sized to the item in update_presentation.
    /// </summary>
    private syvelinGui3dMesh                _mask;
    /// <summary>
    /// Local z of the front-most element, recomputed by update_presentation; it is the title text's
    /// z.
    /// </summary>
    private float                       _zHeight                        = 0;
    private int                         _stencil                        = 0;
    /// <summary>
    /// Visible part of the chart width as fractions of the container's unscaled width, from 0 to 1;
    /// kept by update_xmin_xmax.
    /// </summary>
    private float                       _visibleXmin                    = 0;
    private float                       _visibleXmax                        = 1;
    /// <summary>
    /// Index that meshChart, eOrientation, scale, min and max read and write.
    /// </summary>
    private int                         _currentChart                   = 0;
    #endregion
    #region __Properties__
    public syvelinIGui3dItem                item { get { return _baseItem; } }
    public syvelinIGui3dMeshText            text { get { return _textItem; } }
    public float                        zHeight { get { return _zHeight; } }
    #endregion
    #region __LifeCycle__
    public                              syvelinGui3dChartProController(int stencil = 0)
    {
        _stencil = stencil;
        _manipulator                    = new syvelinImageManipulatorCallbacks();
    }
    #endregion

    #region __Public_API__
    /// <summary>
    /// Re-lays out charts and texts from the current item size and chart settings without
    /// rebuilding any mesh data.
    /// </summary>
    public void                         Update()
    {
        update_presentation();
    }

    /// <summary>
    /// Grows or shrinks the chart list to count, keeping existing charts, then selects chart 0. Any
    /// count below 2 becomes 1, so 0 or a negative value still leaves one chart and meshChart stays
    /// usable.
    /// </summary>
    public void                         SetChartsCount(int count)
    {
        if (count < 2)
            count       = 1;
        if (_charts.Count != count)
        {
            if (count > _charts.Count)
            {
                for (int i=_charts.Count;i<count;++i)
                {
                    // Each new chart sits 0.001 further along negative z than the one before:
                    // chart 0 at -0.020, chart 2 at -0.022, so no two charts share a depth.
                    _ChartData oChart   = new _ChartData(_container, new Vector3(0, 0, -(0.020f + (float)i * 0.001f)), _stencil);
                    oChart.mesh.gameObject.name += i;
                    // Needs _baseItem, so this method cannot run before onAwake.
                    oChart.mesh.gameObject.layer = _baseItem.layer;
                    _charts.Add(oChart);
                }
            }
            else
            {
                // Removes from the end: with 5 charts and count 2, toRemove is 3 and indices 4, 3
                // and 2 are terminated before RemoveRange(2, 3) drops those slots.
                int toRemove        = _charts.Count - count;
                int id              = _charts.Count - 1;
                for (int i = 0; i < toRemove; ++i)
                {
                    _ChartData oChart       = _charts[id];
                    oChart.Term();
                    _charts[id]             = null;
                    id--;
                }
                _charts.RemoveRange(count, toRemove);
            }
        }
        SetCurrentChart(0);
    }
    /// <summary>
    /// Creates a label under the container; it is placed only on the next update_presentation,
    /// which scales position by the item size. A fontSize of zero or less keeps the default size.
    /// </summary>
    public void                         AddText(string strText, Vector3 position, Color color, Vector3 rotation, TextAnchor eAnchor, FontStyle eStyle, int fontSize = -1)
    {
        _ChartTextData oChart           = new _ChartTextData(_container, position, rotation, _stencil);
        oChart.text.editable            = false;
        oChart.text.color               = color;
        oChart.text.fontStyle           = eStyle;
        oChart.text.anchor              = eAnchor;
        oChart.text.text                = strText;
        oChart.text.fontResolution      *= 1.5f;
        if (fontSize > 0)
        {
            // Scales the default size by fontSize/17: a pt of 17 leaves it unchanged, 34 doubles
            // it, 8.5 halves it.
            oChart.text.fontSize        *= ((float)fontSize)/((float)17f);
        }
        // The text is updated before its bounds are read, so containerSize matches the new string,
        // style and size.
        oChart.text.Update();
        oChart.text.containerSize       = oChart.text.textBounds.size;
        oChart.text.gameObject.layer     = _baseItem.layer;
        _texts.Add(oChart);
    }

    /// <summary>
    /// Destroys every label's GameObject and empties the list.
    /// </summary>
    public void                         ClearText()
    {
        for (int i = 0; i < _texts.Count; ++i)
        {
            _ChartTextData oChart   = _texts[i];
            oChart.Term();
            _texts[i]               = null;
        }
        _texts.Clear();
    }

    /// <summary>
    /// Clamps only from above: 0 is taken as is, an id at or past the count selects the last chart,
    /// any other value is stored unchanged.
    /// </summary>
    public void                         SetCurrentChart(int id)
    {
        if (id == 0)
        {
            _currentChart = id;
        }
        else if (id >= _charts.Count)
        {
            _currentChart               = _charts.Count - 1;
            return;
        }
        _currentChart = id;
    }

    #region __Chart_stuff__
    /// <summary>
    /// The per-chart members below all go through _currentChart, so callers must select a chart
    /// with SetCurrentChart before using them.
    /// </summary>
    public syvelinIGui3dMeshChart           meshChart                       { get { return _charts[_currentChart].mesh; } }
    public EChartOrientation            eOrientation                    {
        get
        {
            return _charts[_currentChart].eOrientation;
        }
        set
        {
            _charts[_currentChart].eOrientation = value;
        }
    }
    /// <summary>
    /// Stored on the base item's mesh, not per chart, so every chart shares one background and the
    /// last chart parsed sets it.
    /// </summary>
    public Color                        backgroundColor
    {
        get
        {
            return _baseItem.mesh.color;
        }
        set
        {
            _baseItem.mesh.color = value;
        }
    }
    public float                        scale
    {
        get
        {
            return _charts[_currentChart].scale;
        }
        // Clamps to the range 0 to 1: 1.5 becomes 1 and -0.2 becomes 0.
        set
        {
            _charts[_currentChart].scale        = value;
            if (_charts[_currentChart].scale > 1)
                _charts[_currentChart].scale    = 1;
            if (_charts[_currentChart].scale < 0)
                _charts[_currentChart].scale    = 0;
        }
    }
    public int                          chartsCount                     { get { return _charts.Count; } }
    public float                        min
    {
        get
        {
            return _charts[_currentChart].min;
        }
        set
        {
            _charts[_currentChart].min   = value;
        }
    }
    public float                        max
    {
        get
        {
            return _charts[_currentChart].max;
        }
        set
        {
            _charts[_currentChart].max   = value;
        }
    }
    /// <summary>
    /// These return the visible fraction range kept by update_xmin_xmax; with no zoom they are 0
    /// and 1.
    /// </summary>
    public float                        minZoom         { get { return _visibleXmin; } }
    public float                        maxZoom         { get { return _visibleXmax; } }
    public bool                         doNotBuildMixedLineAndText
    {
        get
        {
            return _doNotBuildMixedLineAndText;
        }
        set
        {
            _doNotBuildMixedLineAndText = value;
        }
    }
    public bool                         isManipulable
    {
        get
        {
            return _isManipulable;
        }
        set
        {
            _isManipulable      = value;
        }

    }
    public syvelinGui3dChartProManipulationEvent onManipulationCallback
    {
        get
        {
            return _onManipulationCallback;
        }
        set
        {
            _onManipulationCallback = value;
        }
    }
    /// <summary>
    /// Restores the unzoomed view by resetting the visible range and the container transform; it
    /// does not call the manipulation callback.
    /// </summary>
    public void                         ResetManipulator()
    {
        _visibleXmin                            = 0;
        _visibleXmax                            = 1;
        _container.transform.localPosition      = Vector3.zero;
        _container.transform.localScale         = Vector3.one;
        _container.transform.localRotation      = Quaternion.identity;
    }

    /// <summary>
    /// Asks the current chart's mesh for its values at delta; with no charts it returns a new empty
    /// list.
    /// </summary>
    public List<syvelinGui3dMeshChartData>  GetChartValueAtDelta(float delta)
    {
        if (_charts.Count == 0)
            return new List<syvelinGui3dMeshChartData>();
        _ChartData oChart           = _charts[_currentChart];
        syvelinIGui3dMeshChart oMesh    = oChart.mesh;
        return oMesh.GetChartValueAtDelta(delta);
    }

    /// <summary>
    /// Rebuilds labels and charts from a JSON object with optional "text" and "data" arrays. All
    /// numbers are read as strings and parsed with the invariant culture, apart from "pt". A
    /// missing required key or an unparsable number throws; the catch then leaves one cleared
    /// chart, while labels added before the failure stay.
    /// </summary>
    public void                         BuildFromJsonData(string strJsonData)
    {
        try
        {
            ClearText();
			// fastJSON returns an object; the cast gives null when the top level is not a JSON
			// object, which falls through to the empty chart below.
			var oParsed             = JSON.Parse (strJsonData) as Dictionary<string, object>;
            if (oParsed!=null)
            {

                if (!_doNotBuildMixedLineAndText)
                {
                    if (oParsed.ContainsKey("text"))
                    {
                        List<object> oTexts = oParsed["text"] as List<object>;

                        for (int i = 0; i < oTexts.Count; ++i)
                        {
                            Dictionary<string, object> oText        = oTexts[i] as Dictionary<string, object>;
                            Vector3 position                        = Vector3.zero;
                            Vector3 rotation                        = Vector3.zero;
                            FontStyle eFontStyle                    = FontStyle.Normal;
                            TextAnchor eAnchor                      = TextAnchor.MiddleCenter;
                            int fontSize                            = -1;
                            Color fontColor							= syvelinGui3dSystem.cursorColor;
                            string strText                          = string.Empty;

                            // Coordinates are in item-relative units; with AllowThousands in the
                            // invariant culture "1,000" reads as 1000, and an unparsable value
                            // becomes 0.
                            if (!float.TryParse(oText["x"].ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out position.x))
                            {
                                position.x                          = 0;
                            }

                            if (!float.TryParse(oText["y"].ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out position.y))
                            {
                                position.y                          = 0;
                            }

                            // TryParse accepts "NaN", so NaN is reset to 0 here.
                            if (float.IsNaN(position.x))
                                position.x                          = 0;
                            if (float.IsNaN(position.y))
                                position.y                          = 0;

                            // Rotation is about z only; a bad "r" value throws and ends the whole
                            // build in the catch block.
                            rotation.z                              = float.Parse(oText["r"].ToString(), CultureInfo.InvariantCulture);

                            // int.Parse is given no culture, so it uses the current culture.
                            fontSize                                = int.Parse(oText["pt"].ToString());

                            if (oText.ContainsKey ("rgba"))
                            {
                                fontColor							= syvelinMathUtility.ColorFromHex(oText["rgba"].ToString());
                            }

                            // An unknown "s" value keeps the Normal style set above; likewise an
                            // unknown "a" keeps MiddleCenter.
                            switch(oText["s"].ToString())
                            {
                                case "n":
                                    eFontStyle = FontStyle.Normal;
                                break;
                                case "b":
                                    eFontStyle = FontStyle.Bold;
                                break;
                                case "i":
                                    eFontStyle = FontStyle.Italic;
                                break;
                                case "bi":
                                    eFontStyle = FontStyle.BoldAndItalic;
                                break;
                            }

                            switch (oText["a"].ToString())
                            {
                                case "ul":
                                    eAnchor = TextAnchor.UpperLeft;
                                break;
                                case "uc":
                                    eAnchor = TextAnchor.UpperCenter;
                                break;
                                case "ur":
                                    eAnchor = TextAnchor.UpperRight;
                                break;
                                case "ml":
                                    eAnchor = TextAnchor.MiddleLeft;
                                break;
                                case "mc":
                                    eAnchor = TextAnchor.MiddleCenter;
                                break;
                                case "mr":
                                    eAnchor = TextAnchor.MiddleRight;
                                break;
                                case "ll":
                                    eAnchor = TextAnchor.LowerLeft;
                                break;
                                case "lc":
                                    eAnchor = TextAnchor.LowerCenter;
                                break;
                                case "lr":
                                    eAnchor = TextAnchor.LowerRight;
                                break;

                            }
                            // "name" holds the label's displayed string.
                            strText                                     = oText["name"].ToString();
                            AddText(strText, position, fontColor, rotation, eAnchor, eFontStyle, fontSize);
                        }
                    }
                }
                List<object> oCharts            = null;

                if (oParsed.ContainsKey("data"))
                {
                    oCharts                     = oParsed["data"] as List<object>;
                }

                if (oCharts != null)
                {
                    // Drops unsupported entries in place. After a removal i restarts at 0, so kept
                    // entries are checked again. For [line, mixedline, column], mixedline is
                    // removed at i=1, line is re-checked, and the result is [line, column]. An
                    // entry without "type" throws here.
                    if (_doNotBuildMixedLineAndText)
                    {
                        for (int i=0;i<oCharts.Count;)
                        {
                            Dictionary<string, object> oChart   = oCharts[i] as Dictionary<string, object>;
                            EChartType eChartType               = EChartType.Unknown;

                            string strType             = oChart["type"].ToString();

                            switch (strType)
                            {
                                case "column":
                                    eChartType          = EChartType.Column;
                                break;
                                case "arealine":
                                    eChartType          = EChartType.AreaLine;
                                break;
                                case "line":
                                    eChartType          = EChartType.Line;
                                break;
                                case "mixedline":
                                    eChartType          = EChartType.MixedLine;
                                    oChart              = null;
                                    oCharts.RemoveAt(i);
                                    i                   = 0;
                                    continue;
                                default:
                                    eChartType          = EChartType.Unknown;
                                    oChart              = null;
                                    oCharts.RemoveAt(i);
                                    i                   = 0;
                                    continue;
                            }
                            ++i;
                        }
                    }
                    // Done before the fill loop so there is one chart per entry; an empty list
                    // still yields one chart, which is cleared just below.
                    SetChartsCount(oCharts.Count);
                    if (oCharts.Count == 0)
                    {
                        backgroundColor         = Color.clear;
                        meshChart.Clear();
                        meshChart.Update();
                        Update();
                    }
                    
                    for (int i = 0; i < oCharts.Count; ++i)
                    {
                        // Selecting chart i first makes the min, max and meshChart assignments
                        // below act on that chart.
                        SetCurrentChart(i);
                        Dictionary<string, object> oChart   = oCharts[i] as Dictionary<string, object>;
                        // Fallback GameObject name when the entry has no "name".
                        string strName                      = "syvelinGui3dMeshChart";
                        EChartType eChartType               = EChartType.Unknown;
                        
                        if (oChart.ContainsKey ("name"))
                        {
                            strName                         = oChart["name"].ToString();
                        }
                        // An unknown type leaves eType Unknown, and the switch below fills no data
                        // for it.
                        string strType             = oChart["type"].ToString();
                        
                        switch (strType)
                        {
                            case "column":
                                eChartType          = EChartType.Column;
                                break;
                            case "arealine":
                                eChartType          = EChartType.AreaLine;
                                break;
                            case "line":
                                eChartType          = EChartType.Line;
                                break;
                            case "mixedline":
                                eChartType          = EChartType.MixedLine;
                                break;
                        }

                        min                         = float.Parse(oChart["min"].ToString(), CultureInfo.InvariantCulture);
                        max                         = float.Parse(oChart["max"].ToString(), CultureInfo.InvariantCulture);
                        // Equal bounds would make the min/max span zero in update_presentation, so
                        // they become 0 and 1.
                        if (Mathf.Abs(max-min) == 0)
                        {
                            min = 0;
                            max = 1;
                        }
                        backgroundColor             = syvelinMathUtility.ColorFromHex(oChart["bg_rgba"].ToString());
                        meshChart.eType             = eChartType;
                        meshChart.gameObject.name   = strName;
                        switch(eChartType)
                        {
                            case EChartType.Column:
                                {
                                    
                                    // Each bar has a width "w", a position "x" and parallel
                                    // "steps" and "rgba" arrays; step s takes colour s, so "rgba"
                                    // must have at least as many entries as "steps".
                                    List<object> bars = oChart["bars"] as List<object>;
                                    meshChart.SetBars(bars.Count);
                                    for (int b = 0; b < bars.Count; ++b)
                                    {
                                        Dictionary<string, object> bar = bars[b] as Dictionary<string, object>;
                                        List<object> steps = bar["steps"] as List<object>;
                                        List<object> colors = bar["rgba"] as List<object>;
                                        int stepCount = steps.Count;
                                        meshChart.SetBarProperties(b, float.Parse(bar["w"].ToString(), CultureInfo.InvariantCulture), float.Parse(bar["x"].ToString(), CultureInfo.InvariantCulture), stepCount);
                                        for (int s = 0; s < stepCount; ++s)
                                        {
                                            meshChart.SetBarStepProperties(b, s, float.Parse(steps[s].ToString(), CultureInfo.InvariantCulture), syvelinMathUtility.ColorFromHex(colors[s].ToString()));
                                        }
                                    }
                                }
                                break;

                            case EChartType.AreaLine:
                                {
                                    // The area is built with a white vertex colour and then tinted
                                    // with the mesh colour, taken from "rgba" or white when absent
                                    // or empty.
                                    List<object> points = oChart["points"] as List<object>;
                                    string strColor = string.Empty;
                                    if (oChart.ContainsKey("rgba"))
                                    {
                                        strColor = oChart["rgba"].ToString();
                                    }

                                    Color areaStartColor = Color.white;
                                    if (!string.IsNullOrEmpty(strColor))
                                    {
                                        areaStartColor = syvelinMathUtility.ColorFromHex(strColor);
                                    }
                                    Vector3[] points2d = new Vector3[points.Count];
                                    for (int p = 0; p < points.Count; ++p)
                                    {
                                        Dictionary<string, object> point = points[p] as Dictionary<string, object>;
                                        points2d[p] = new Vector3(float.Parse(point["x"].ToString(), CultureInfo.InvariantCulture), float.Parse(point["y"].ToString(), CultureInfo.InvariantCulture), 0);
                                    }
                                    meshChart.SetAreaLine(points2d, Color.white);
                                    meshChart.color = areaStartColor;
                                }

                            break;
                            case EChartType.Line:
                            {
                                List<object> points = oChart["points"] as List<object>;
                                string strColor = string.Empty;
                                if (oChart.ContainsKey("rgba"))
                                {
                                    strColor = oChart["rgba"].ToString();
                                }
                                Color lineColor = Color.white;
                                if (!string.IsNullOrEmpty(strColor))
                                {
                                    lineColor = syvelinMathUtility.ColorFromHex(strColor);
                                }
                                // With "colors" each point gets its own colour, matched by index,
                                // and the mesh colour is left as it was. Without it the points are
                                // white and "rgba" or white becomes the mesh colour.
                                Color[] colors = new Color[points.Count];
                                Vector3[] points2d = new Vector3[points.Count];
                                if (oChart.ContainsKey ("colors"))
                                {
                                    List<object> oColors = oChart["colors"] as List<object>;
                                    for (int p = 0; p < points.Count; ++p)
                                    {
                                        Dictionary<string, object> point = points[p] as Dictionary<string, object>;
                                        points2d[p] = new Vector3(float.Parse(point["x"].ToString(), CultureInfo.InvariantCulture), float.Parse(point["y"].ToString(), CultureInfo.InvariantCulture), 0);
                                        colors[p] = syvelinMathUtility.ColorFromHex(oColors[p].ToString());
                                    }
                                }
                                else
                                {
                                    for (int p=0;p<points.Count;++p)
                                    {
                                        Dictionary<string, object> point    = points[p] as Dictionary<string, object>;
                                        points2d[p]                         = new Vector3(float.Parse(point["x"].ToString(), CultureInfo.InvariantCulture), float.Parse(point["y"].ToString(), CultureInfo.InvariantCulture),0);
                                        colors[p]                           = Color.white;
                                    }
                                    meshChart.color = lineColor;
                                }
                                meshChart.SetLine(points2d, colors);
                            }
                            
                            break;

                            case EChartType.MixedLine:
                            {
                                List<object> points = oChart["points"] as List<object>;
                                string strColor = string.Empty;
                                if (oChart.ContainsKey("rgba"))
                                {
                                    strColor = oChart["rgba"].ToString();
                                }
                                Color lineColor = Color.white;
                                if (!string.IsNullOrEmpty(strColor))
                                {
                                    lineColor = syvelinMathUtility.ColorFromHex(strColor);
                                }
                                // Each entry is a separate segment from (x0,y0) to (x1,y1), so n
                                // entries give 2n vertices: 3 entries fill indices 0 to 5. Both
                                // ends of a segment share one colour.
                                Color[] colors = new Color[points.Count*2];
                                Vector3[] points2d = new Vector3[points.Count*2];
                                int id = 0;
                                if (oChart.ContainsKey ("colors"))
                                {
                                    List<object> oColors            = oChart["colors"] as List<object>;
                                    for (int p = 0; p < points.Count; ++p)
                                    {
                                        Dictionary<string, object> point    = points[p] as Dictionary<string, object>;
                                        points2d[id]                        = new Vector3(float.Parse(point["x0"].ToString(), CultureInfo.InvariantCulture), float.Parse(point["y0"].ToString(), CultureInfo.InvariantCulture), 0);
                                        points2d[id+1]                      = new Vector3(float.Parse(point["x1"].ToString(), CultureInfo.InvariantCulture), float.Parse(point["y1"].ToString(), CultureInfo.InvariantCulture), 0);
                                        colors[id]                          = syvelinMathUtility.ColorFromHex(oColors[p].ToString());
                                        colors[id+1]                        = colors[id];
                                        id                                  += 2;
                                    }
                                }
                                else
                                {
                                    for (int p=0;p<points.Count;++p)
                                    {
                                        Dictionary<string, object> point    = points[p] as Dictionary<string, object>;
                                        points2d[id]                        = new Vector3(float.Parse(point["x0"].ToString(), CultureInfo.InvariantCulture), float.Parse(point["y0"].ToString(), CultureInfo.InvariantCulture),0);
                                        points2d[id+1]                      = new Vector3(float.Parse(point["x1"].ToString(), CultureInfo.InvariantCulture), float.Parse(point["y1"].ToString(), CultureInfo.InvariantCulture), 0);
                                        colors[id]                          = colors[id+1] = lineColor;
                                        id                                  += 2;
                                    }
                                }
                                meshChart.SetMixedLine(points2d, colors);
                            }

                            break;
                        }
                        // Apply modification in mesh.
                        meshChart.Update();
                        // Lays everything out again after each chart, so the final pass sees every
                        // chart filled.
                        Update();
                    }
                }
                else
                {
                    //Nothing to render... So clear the main container.
                    SetChartsCount(1);
                    backgroundColor         = Color.clear;
                    meshChart.Clear();
                    meshChart.Update();
                    Update();
                }
            }
            else
            {
                //At least it will be an empty chart.
                SetChartsCount(1);
                backgroundColor         = Color.clear;
                meshChart.Clear();
                meshChart.Update();
                Update();
            }
        }
        catch (Exception ex)
        {
            // Parse and key errors end here; the rest of this block mirrors the empty-chart
            // fallback.
            syvelin.Console.WriteLine(ex);
            //At least it will be an empty chart.
            SetChartsCount(1);
            backgroundColor         = Color.clear;
            meshChart.Clear();
            meshChart.Update();
            Update();
        }
    }

    /// <summary>
    /// Builds a sample document that uses each supported feature: ten labels and five charts
    /// covering column, arealine, line with and without per-point colours, and mixedline.
    /// </summary>
    public static string                    BuildDemoJson()
    {
        // Labels are placed at item-relative x and y from 0 to 1; the bar labels are rotated 90
        // degrees.
        string strTextPart      = "\"text\":[" +
	"\t{ \"name\":\"Origin 0\t\",\"x\":\"0\",\"y\":\"0\",\"r\":\"45\",\"s\":\"b\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFFFF\" }," +
	"\t{ \"name\":\"Threshold (10)\t\",\"x\":\"0\",\"y\":\"0.1\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFF44\" }," +
	"\t{ \"name\":\"Average   (50)\t\",\"x\":\"0\",\"y\":\"0.5\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFFAA\" }," +
	"\t{ \"name\":\"Max      (100)\t\",\"x\":\"0\",\"y\":\"1\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
	"\t{ \"name\":\"Bar 1\",\"x\":\"0\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
	"\t{ \"name\":\"Bar 2\",\"x\":\"0.3\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
	"\t{ \"name\":\"Bar 3\",\"x\":\"0.5\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
	"\t{ \"name\":\"Bar 4\",\"x\":\"0.8\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
	"\t{ \"name\":\"Bar 5\",\"x\":\"0.9\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
	"\t{ \"name\":\"Bar 6\",\"x\":\"1\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }]";

        // min -1 and max 2 give a span of 3. The first bar's "x" is "0.", which the invariant
        // float.Parse reads as 0.
        string strChart1        = "{" +
	"\t\"name\":\"Random Column\"," +
	"\t\"type\":\"column\"," +
	"\t\"min\":\"-1\"," +
	"\t\"max\":\"2\"," +
	"\t\"bg_rgba\":\"FF00FF22\"," +
	"\t\"bars\":[" +
	"\t  { \"w\":\"0.1\", \"x\":\"0.\" , \"steps\":[ \"0.1\",\"0.4\",\"0.5\" ], \"rgba\":[ \"FF0000FF\",\"00FF00FF\",\"0000FFFF\" ] }," +
	"\t  { \"w\":\"0.1\", \"x\":\"0.3\" , \"steps\":[ \"-0.1\",\"-0.4\",\"-0.5\" ], \"rgba\":[ \"FF0000EE\",\"00FF00EE\",\"0000FFEE\" ] }," +
	"\t  { \"w\":\"0.1\", \"x\":\"0.5\" , \"steps\":[ \"0.1\",\"0.03\",\"0.3\" ], \"rgba\":[ \"FF0000DD\",\"00FF00DD\",\"0000FFDD\" ] }," +
	"\t  { \"w\":\"0.1\", \"x\":\"0.8\" , \"steps\":[ \"0.1\",\"0.04\",\"0.4\" ], \"rgba\":[ \"FF0000CC\",\"00FF00CC\",\"0000FFCC\" ] }," +
	"\t  { \"w\":\"0.1\", \"x\":\"0.9\" , \"steps\":[ \"0.1\",\"0.05\",\"0.5\" ], \"rgba\":[ \"FF0000BB\",\"00FF00BB\",\"0000FFBB\" ] }," +
	"\t  { \"w\":\"0.1\", \"x\":\"1\" , \"steps\":[ \"0.1\",\"0.06\",\"0.6\" ], \"rgba\":[ \"FF0000AA\",\"00FF00AA\",\"0000FFAA\" ] }" +
	"\t]}";

        // A wide asymmetric range: min -50 against max 5.
        string strChart2        = "{" +
	"\t\"name\":\"Random AreaLine\"," +
	"\t\"type\":\"arealine\"," +
	"\t\"min\":\"-50\"," +
	"\t\"max\":\"5\"," +
	"\t\"bg_rgba\":\"FF000022\"," +
	"\t\"rgba\":\"FFFFFF22\"," +
	"\t\"points\":[" +
	"\t  { \"x\":\"0\", \"y\":\"0\" }," +
	"\t  { \"x\":\"0.5\", \"y\":\"5\" }," +
	"\t  { \"x\":\"1\", \"y\":\"-50\" }" +
	"\t]}";

        string strChart3        = "{" +
	"\t\"name\":\"Random Line\"," +
	"\t\"type\":\"line\"," +
	"\t\"min\":\"0\"," +
	"\t\"max\":\"1\"," +
	"\t\"bg_rgba\":\"FF000022\"," +
	"\t\"rgba\":\"00FF00BB\"," +
	"\t\"points\":[" +
	"\t  { \"x\":\"0\", \"y\":\"0.1\" }," +
	"\t  { \"x\":\"0.5\", \"y\":\"0.8\" }," +
	"\t  { \"x\":\"0.75\", \"y\":\"0\" }," +
	"\t  { \"x\":\"1\", \"y\":\"1\" }" +
	"\t]}";
        // Four points matched by four entries in "colors", which takes the per-point colour
        // branch.
        string strChart4        = "{" +
	"\t\"name\":\"Random Line\"," +
	"\t\"type\":\"line\"," +
	"\t\"min\":\"0\"," +
	"\t\"max\":\"1\"," +
	"\t\"bg_rgba\":\"FF000022\"," +
	"\t\"rgba\":\"00FF00BB\"," +
	"\t\"points\":[" +
	"\t  { \"x\":\"0\", \"y\":\"0.9\" }," +
	"\t  { \"x\":\"0.1\", \"y\":\"0.8\" }," +
	"\t  { \"x\":\"0.3\", \"y\":\"0.7\" }," +
	"\t  { \"x\":\"1\", \"y\":\"0\" }" +
	"\t]," +
	"\t\"colors\":[" +
	"\t \"FF0000FF\"," +
    "    \"FF000066\"," +
	"\t \"110000AA\"," +
	"\t \"0F00F0FF\"" +
	"\t]}";

        // Three segments, each from x 0 to x 1, at y 0, 0.5 and 1.
        string strChart5        = "{" +
	"\t\"name\":\"Mixed Line\"," +
	"\t\"type\":\"mixedline\"," +
	"\t\"min\":\"0\"," +
	"\t\"max\":\"1\"," +
	"\t\"bg_rgba\":\"0000FF11\"," +
	"\t\"rgba\":\"FFFFFFAA\"," +
	"\t\"points\":[" +
	"\t  { \"x0\":\"0\", \"y0\":\"0\",\"x1\":\"1\", \"y1\":\"0\" }," +
	"\t  { \"x0\":\"0\", \"y0\":\"0.5\",\"x1\":\"1\", \"y1\":\"0.5\" }," +
	"\t  { \"x0\":\"0\", \"y0\":\"1\",\"x1\":\"1\", \"y1\":\"1\" }" +
	"\t]," +
	"\t\"colors\":[" +
	"\t \"FFFF00FF\"," +
    "    \"FFFFFFFF\"," +
	"\t \"FF0000FF\"" +
	"\t]}";

        // Joins the parts into {"text":[...],"data":[...]} in the shape BuildFromJsonData reads.
        return "{"+strTextPart+",\"data\":["+strChart1+","+strChart2+","+strChart3+","+strChart4+","+strChart5+"]}";
    }
    #endregion
    #endregion
    #region __Implementation__
    #region __Cymerel_impl__
    /// <summary>
    /// Builds the base item on the behaviour's GameObject with its BoxCollider, then the title
    /// text, the container, the input hooks, an optional mask and the first chart. The container
    /// must exist before SetChartsCount, which parents charts under it.
    /// </summary>
    public void                         onAwake(MonoBehaviour behaviour)
    {
        _behaviour                      = behaviour;
        GameObject oParentObject        = _behaviour.gameObject;
        _baseItem                       = new syvelinGui3dItem();
        _baseItem.Init(oParentObject, oParentObject.GetComponent<BoxCollider>(), this, _stencil);
        _baseItem.mesh.color            = Color.clear;
        _baseItem.mesh.Update();
        // Screen and size changes trigger a full relayout; a layer change is pushed to every child
        // object.
        _baseItem.onScreenChangedCallback   += onScreenChanged;
        _baseItem.onLayerChangedCallback    += onLayerChanged;
        _baseItem.onSizeChangedCallback     += onSizeChanged;
        _textItem                       = new syvelinGui3dMeshText(_stencil);
        _textItem.Init();
        _textItem.color                 = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent    = oParentObject.transform;
        // The title text starts just in front of the item; update_presentation later moves it in
        // front of every chart and label.
        _textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.001f);
        _container                      = new GameObject("_container");
        _container.transform.parent     = oParentObject.transform;
        _container.transform.localPosition = new Vector3(0, 0, 0);
        // Selection and child notifications feed the manipulator, and a click resets it, only
        // while _isManipulable is true.
        _baseItem.selectable.onSelectionCallBack += delegate(syvelinSelectionManager.SelectionData oData)
        {
	        if(_isManipulable)
                _manipulator.Parse(oData);
        };

        _baseItem.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData)
        {
	        if(_isManipulable)
                _manipulator.Reset();
        };
        _baseItem.selectable.onChildrenNotify += delegate(syvelinSelectionManager.SelectionData oData)
        {
	        if(_isManipulable)
                _manipulator.Parse(oData);
        };

        // The manipulator drives the container, so panning and zooming move every chart and label
        // together.
        _manipulator.Init(_container);
        _manipulator.onStartMoveCallback       += delegate(syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position)
        {
        };
        // y and z are copied back from the container, so dragging pans only along x.
        // update_xmin_xmax then keeps the content covering the item and reports the new range.
        _manipulator.onMoveCallback            += delegate(syvelinImageManipulatorCallbacks sender, Vector3 position)
        {
            position.y  = _container.transform.position.y;
            position.z   = _container.transform.position.z;
            _container.transform.position  = position;
            update_xmin_xmax(true);
        };
        // As with moving, only x scale and x position are taken from the gesture, while rotation
        // is applied as given. The transform callback below does the same on every update.
        _manipulator.onStartTransformCallback        += delegate(syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position)
        {
            localScale.y                   = _container.transform.localScale.y;
            localScale.z                    = _container.transform.localScale.z;
            position.y                      = _container.transform.position.y;
            position.z                      = _container.transform.position.z;
            _container.transform.localScale     = localScale;
            _container.transform.rotation       = rot;
            _container.transform.position       = position;
            update_xmin_xmax(true);
        };
        _manipulator.onTransformCallback            += delegate(syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position)
        {
            localScale.y                   = _container.transform.localScale.y;
            localScale.z                   = _container.transform.localScale.z;
            position.y                     = _container.transform.position.y;
            position.z                      = _container.transform.position.z;
            _container.transform.localScale     = localScale;
            _container.transform.rotation       = rot;
            _container.transform.position       = position;
            update_xmin_xmax(true);
        };
        // A mask is built only for a non-zero stencil; later code checks _mask for null.
        if(_stencil!=0)
        {
            GameObject oObj         = new GameObject("_mask");
            _mask                   = new syvelinGui3dMesh(-1);
            _mask.Init(oObj);
            _mask.gameObject.transform.parent    = oParentObject.transform;
            _mask.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        }
        // Leaves one empty chart selected so the per-chart properties work straight after onAwake.
        SetChartsCount(1);
        SetCurrentChart(0);
    }

    /// <summary>
    /// Terminates every chart, the base item, the mask if one exists, and all labels.
    /// </summary>
    public void                         onDestroy()
    {
        for (int i = 0; i < _charts.Count; ++i)
        {
            _ChartData oChar        = _charts[i];
            oChar.Term();
            oChar                   = null;
            _charts[i]              = null;
        }
        _charts.Clear();
        _baseItem.Term();
        if (_mask != null)
        {
            _mask.Term();
        }
        ClearText();
    }
    private void                        onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    /// <summary>
    /// Copies the item's new layer to the mask, container, title text, every chart mesh and every
    /// label so all of them render on that layer.
    /// </summary>
    private void                        onLayerChanged(GameObject oObj, int previousLayer)
    {
        if (_mask != null)
        {
            _mask.gameObject.layer  = oObj.layer;
        }
        _container.layer            = _textItem.gameObject.layer    = oObj.layer;
        for (int i = 0; i < _charts.Count; ++i)
        {
            _charts[i].mesh.gameObject.layer = oObj.layer;
        }
        for (int i = 0; i < _texts.Count; ++i)
        {
            _texts[i].text.gameObject.layer = oObj.layer;
        }
    }
    private void                        onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    #endregion
    #region __Chart_Impl__
    /// <summary>
    /// Converts the container's x offset p and x scale s into the visible fraction range. For item
    /// width W: xmin = -p/(s*W) and xmax = (W-p)/(s*W). It first clamps p so the content always
    /// covers the item.
    /// </summary>
    private void                        update_xmin_xmax(bool bDispatchEvent)
    {
        Vector3 containerSize       = _baseItem.size;
        Vector3 localScale           = _container.transform.localScale;
        Vector3 localPosition        = _container.transform.localPosition;

        // Scales of 1 or less are forced to 1, so the content can never be narrower than the item.
        if (localScale.x <= 1)
        {
            localScale.x             = 1;
            _container.transform.localScale = localScale;
        }
        // With W=2, s=2 and p=-1: xmin = 1/4 = 0.25 and xmax = 3/4 = 0.75.
        float xmin                  = -(localPosition.x / localScale.x / containerSize.x);
        float xmax                  = -((localPosition.x-containerSize.x)/localScale.x/containerSize.x);
        bool bApply                 = false;
        // Panned past the left edge: the offset snaps to 0, so xmin becomes 0.
        if (xmin <= 0)
        {
            localPosition.x         = 0;
            bApply                  = true;
        } 
        // Panned past the right edge: the offset becomes -(s*W - W), so xmax becomes 1. With W=2
        // and s=2 that gives p=-2, xmin 0.5 and xmax 1. If both clamps fire, this one wins.
        if (xmax >= 1)
        {
            localPosition.x         = -((localScale.x*containerSize.x) - containerSize.x);
            bApply                  = true;
        } 
        if (bApply)
        {
            _container.transform.localPosition  = localPosition;
            xmin                   = -(localPosition.x / localScale.x / containerSize.x);
            xmax                   = -((localPosition.x - containerSize.x) / localScale.x / containerSize.x);
        }
        // The range is stored, and the callback fires, only when either bound has changed;
        // float.Epsilon makes any difference count.
        if (Mathf.Abs(xmax - _visibleXmax) >= float.Epsilon || Mathf.Abs(xmin - _visibleXmin) >= float.Epsilon)
        {
            _visibleXmax                    = xmax;
            _visibleXmin                    = xmin;
            if (_onManipulationCallback != null && bDispatchEvent == true)
            {
                _onManipulationCallback(this, _visibleXmin, _visibleXmax);
            }
        }
    }
    /// <summary>
    /// Lays out every chart and label from the item size and the min/max of each chart. It then
    /// places the title text in front of all of them and records that depth in _zHeight before
    /// recomputing the visible range.
    /// </summary>
    private void                        update_presentation()
    {
        _textItem.containerSize          = _baseItem.size;
        _textItem.Update();
        if (_mask != null)
        {
            _mask.size                  = _baseItem.size;
            _mask.Update();
            _mask.gameObject.transform.localPosition     = Vector3.zero;
        }
        // Ends the chart loop holding the last chart's z, which is the furthest along negative z,
        // so labels can go in front of all charts.
        float zPosition                     = 0.0f;
        for (int i = 0; i < _charts.Count; ++i)
        {
            _ChartData oChart                  = _charts[i];
            var zPos                            = oChart.mesh.gameObject.transform.localPosition.z;
            float sMin = oChart.min; 
            float sMax = oChart.max;
            // Where zero falls in the value range. For min -1 and max 2: span 3 and dRef -1/3, so
            // the absolute value is 1/3.
            float dRef = oChart.min / (oChart.max-oChart.min);
            float delta = sMax - sMin;
            switch(oChart.eOrientation)
            {
                // Rotates the mesh 90 degrees about z and gives it height/span by width. Lerp from
                // -height to 0 at 1/3 puts it at y = -2/3 of the height.
                case EChartOrientation.Horizontal:
                    oChart.mesh.transform.localRotation = Quaternion.identity;
                    oChart.mesh.transform.Rotate(0, 0, 90);
                    oChart.mesh.canvasSize              = new Vector3(_baseItem.size.y/delta, _baseItem.size.x, 0);
                    oChart.mesh.Update();
                    var xpos    = 0.0f;
                    var ypos    = Mathf.Lerp(-_baseItem.size.y, 0, Mathf.Abs(dRef));
                    oChart.mesh.transform.localPosition = new Vector3(xpos, ypos, zPos);
                break;
                // Unrotated, width by height/span. The value held in ypos is used as the x
                // coordinate: a third of the width for the example above.
                case EChartOrientation.Vertical:
                    oChart.mesh.transform.localRotation = Quaternion.identity;
                    oChart.mesh.canvasSize              = new Vector3(_baseItem.size.x, _baseItem.size.y/delta, 0);
                    oChart.mesh.Update();
                    xpos    = 0.0f;
                    ypos    = Mathf.Lerp(0.0f, _baseItem.size.x, Mathf.Abs(dRef));
                    oChart.mesh.transform.localPosition = new Vector3(ypos, xpos, zPos);
                break;
            }
            zPosition                           = zPos;
        }
        // Labels sit 0.001 in front of the last chart: with three charts the last is at -0.022, so
        // labels go at -0.023.
        zPosition                           += -0.001f;

        Vector3 ct                          = _baseItem.size;
        for (int i=0;i<_texts.Count;++i)
        {
            _ChartTextData oChart               = _texts[i];
            oChart.text.transform.localRotation = Quaternion.identity;
            oChart.text.containerSize           = oChart.text.textBounds.size;
            // Item-relative units become local units: x is scaled by width, and y becomes (y-1)
            // times height, so y=1 lands on 0 and y=0 lands at minus the full height.
            oChart.text.transform.localPosition = new Vector3(oChart.position.x*ct.x, (oChart.position.y-(1))*ct.y, zPosition);
            // The rotation is reapplied from identity on every pass, so it never accumulates.
            oChart.text.transform.Rotate(oChart.rotation);
        }
        
        // The title text goes another 0.001 in front of the labels: -0.024 in the example above.
        zPosition                           += -0.001f;
        Vector3 pos                         = _textItem.transform.localPosition;
        pos.z                               = zPosition;
        _textItem.transform.localPosition            = pos;

		_zHeight							= zPosition;
        // A relayout can change the item width, so the visible range is recomputed and reported.
        update_xmin_xmax(true);
    }
    #endregion
    #endregion
}
