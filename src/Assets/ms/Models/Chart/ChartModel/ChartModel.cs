/*
 * Wraps the chart library objects in model classes that a view fills and then turns into JSON.
 * ChartAxisModel, ChartLineModel and ChartBarModel each get a library chart from ChartExtension,
 * and ChartAreaModel holds only a range; each reports a fixed layer and type. ChartModel collects
 * these items, and DrawGraphic builds a fresh ChartContainer, adds layer 0 items before layer 1
 * items and returns the container's JSON. PointModel, BarItemModel and BarContainerModel carry
 * input data, with the bar models mirroring their values into library BarItem and Bar objects.
 * AxisProperty refreshes an axis and copies its computed lines and texts into Unity-friendly
 * LineModel and TextModel objects.
 */
using System;
using System.Collections.Generic;
using GarvoTix.libs.Charts;
using UnityEngine;
using Assets.ms.Extension;

namespace Assets.ms.Models.Chart.ChartModel
{
    /// <summary>
    /// Chart model to draw a chart view with several charts
    /// </summary>
    public class ChartModel
    {
        #region Variables

        /// <summary>
        /// Replaced by a new container on every DrawGraphic call; the constructor also creates one
        /// so AddChartItem accepts items before the first draw.
        /// </summary>
        private ChartContainer _baseChart;

        /// <summary>
        /// Items in insertion order. DrawGraphic reads this list without clearing it, so each call
        /// serializes every item added so far.
        /// </summary>
        private List<ChartBaseModel> charts = new List<ChartBaseModel>();

        private static int _id = -1;

        #endregion

        #region Constructors

        public ChartModel() 
        {
            // Created up front because AddChartItem stores items only while _baseChart is
            // non-null.
            _baseChart = new GarvoTix.libs.Charts.ChartContainer();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Get charts
        /// </summary>
        public List<ChartBaseModel> ChartItems
        {
            // Returns the live list rather than a copy, so callers can add or remove items without
            // going through AddChartItem.
            get { return charts; }
        }

        /// <summary>
        /// Add a chart item to chart view
        /// </summary>
        /// <param name="item">chart model</param>
        public void AddChartItem(ChartBaseModel item)
        {
            // Duplicates are kept and serialized once per entry. A null item is stored, and
            // DrawGraphic then throws NullReferenceException when it reads its layer.
            if (_baseChart != null)           
                charts.Add(item);
        }

        /// <summary>
        /// Get the chart container json string
        /// </summary>
        /// <returns></returns>
        public string DrawGraphic()
        {
            // A new container is needed on each call because ChartContainer.Add appends, and
            // reusing the old one would emit every chart again.
            _baseChart = null;
            _baseChart = new GarvoTix.libs.Charts.ChartContainer();

            //Create ordered layers by 'layer'
            List<ChartBaseModel> l0 = new List<ChartBaseModel>();
            // Only layers 0 and 1 are collected, and an item reporting any other layer is left out
            // of the output. Axes report 0; lines, bars and areas report 1.
            List<ChartBaseModel> l1 = new List<ChartBaseModel>();

            foreach (ChartBaseModel chart in charts) 
            {
                if(chart.layer == 0)
                    l0.Add(chart);
                else if(chart.layer == 1)
                    l1.Add(chart);
            }

            // Layer 0 is added first, so axes come before lines and bars in both JSON arrays. For
            // example, items added as [line, axis] are emitted as [axis, line].
            foreach (ChartBaseModel chart in l0)
            {
                switch(chart.ChartModelType)
                {
                    // Area items have no library chart, so they add nothing to the container.
                    case EChartModelType.Area:
                        break;

                    case EChartModelType.Bar:
                        ChartBarModel bar = chart as ChartBarModel;
                        // ChartContainer.Add also assigns container to this same instance.
                        bar.Bar.container = _baseChart;
                        _baseChart.Add(bar.Bar);
                        break;

                    case EChartModelType.Axis:
                        ChartAxisModel axis = chart as ChartAxisModel;
                        // An item that reports Axis but is not a ChartAxisModel fails the cast and
                        // is skipped.
                        if(axis != null) 
                        {
                            axis.Axis.container = _baseChart;
                            _baseChart.Add(axis.Axis);
                        }                            
                        break;

                    case EChartModelType.Line:
                        ChartLineModel lines = chart as ChartLineModel;
                        if(lines != null)
                        {
                            lines.Lines.container = _baseChart;
                            _baseChart.Add(lines.Lines);
                        }
                        break;
                }
            }

            // Same dispatch as the layer 0 loop, run for layer 1 so that lines and bars follow
            // every axis.
            foreach (ChartBaseModel chart in l1)
            {
                switch (chart.ChartModelType)
                {
                    case EChartModelType.Area:
                        break;

                    case EChartModelType.Bar:
                        ChartBarModel bar = chart as ChartBarModel;
                        bar.Bar.container = _baseChart;
                        _baseChart.Add(bar.Bar);
                        break;

                    case EChartModelType.Axis:
                        ChartAxisModel axis = chart as ChartAxisModel;
                        if (axis != null)
                        {
                            axis.Axis.container = _baseChart;
                            _baseChart.Add(axis.Axis);
                        }
                        break;

                    case EChartModelType.Line:
                        ChartLineModel lines = chart as ChartLineModel;
                        if (lines != null)
                        {
                            lines.Lines.container = _baseChart;
                            _baseChart.Add(lines.Lines);
                        }
                        break;
                }
            }

            // Produces {"text":[...],"data":[...]}, with one entry per added chart in the order
            // built above.
            return _baseChart.toJSONString();
       }

        #endregion Public Methods
    }

    #region Axis Model

    /// <summary>
    /// Holds an AxisChart built by ChartExtension.CreateAxis, together with the min and max it was
    /// given. It always reports layer 0, so DrawGraphic places it ahead of lines and bars. Its
    /// Property getter builds a new AxisProperty on each read, which calls Refresh on the axis
    /// every time.
    /// </summary>
    public class ChartAxisModel : ChartBaseModel
    {
        #region Constructors

        public ChartAxisModel(double minValue, double maxValue, string yText, string colorAxis, string colorGrid, string colorText, EAxisXType eGType, 
                                double zoomMin, double zoomMax, double fontSize, DateTime date)
        {
            _axis = new AxisChart();

            _axis = ChartExtension.CreateAxis(minValue, maxValue, yText, colorAxis, colorGrid, colorText, eGType, zoomMin, zoomMax, fontSize, date);

            // Each model instance takes its ID from ChartExtension.GetID once, at construction.
            _id = ChartExtension.GetID();

            _valueMin = minValue;
            _valueMax = maxValue;
        }

        #endregion Constructors

        #region Variables

        private AxisChart _axis;

        private int _id = -1;
        /// <summary>
        /// The -1 defaults are overwritten in the constructor, so a constructed instance always
        /// carries the caller's range.
        /// </summary>
        private double _valueMin = -1;
        private double _valueMax = -1;

        #endregion Variables

        #region ChartAxisModel Implementation

        public EChartModelType ChartModelType { get { return EChartModelType.Axis; } }


        public int ID { get { return _id; } }

        public int layer { get { return 0; } }

        public AxisChart Axis { get { return _axis; } }

        public double valueMin { get { return _valueMin; } }

        public double valueMax { get { return _valueMax; } }

        //create axis model properties
        public AxisProperty Property { get { return new AxisProperty(_axis); } }

        #endregion ChartAxisModel Implementation
    }

    #endregion Axis Model

    #region Lines Model

    /// <summary>
    /// Holds the LineChart that ChartExtension.CreateLineChart builds from the points and range. It
    /// reports layer 1, so it is drawn after axes.
    /// </summary>
    public class ChartLineModel : ChartBaseModel
    {
        #region Constructors

        public ChartLineModel(List<PointModel> points, double valueMin, double valueMax)
        {
            _lines = ChartExtension.CreateLineChart(points, valueMin, valueMax);

            _id = ChartExtension.GetID();

            _valueMin = valueMin;
            _valueMax = valueMax;
        }

        #endregion Constructors

        #region Variables

        private LineChart _lines;

        private int _id = -1;
        private double _valueMin = -1;
        private double _valueMax = -1;

        #endregion Variables 

        #region LineChartModel Implementation

        public EChartModelType ChartModelType { get { return EChartModelType.Line; } }
        public int ID{ get { return _id; } }
        public int layer { get { return 1; } }
        public LineChart Lines { get { return _lines; } }
        public double valueMin { get { return _valueMin; } }
        public double valueMax { get { return _valueMax; } }

        #endregion LineChartModel Implementation
    }

    #endregion Lines Model

    #region BarChart Model

    /// <summary>
    /// Holds the BarChart that ChartExtension.CreateBarChart builds from the bar containers, and
    /// keeps the caller's list by reference. It reports layer 1.
    /// </summary>
    public class ChartBarModel : ChartBaseModel
    {
        #region Constructors

        public ChartBarModel(double valueMin, double valueMax, List<BarContainerModel> bars)
        {
            _barChart = ChartExtension.CreateBarChart(valueMin, valueMax, bars);

            _id = ChartExtension.GetID();

            _valueMin = valueMin;
            _valueMax = valueMax;

            _bars = bars;
        }

        #endregion Constructors

        #region Variables

        private BarChart _barChart;
        private List<BarContainerModel> _bars;

        private int _id = -1;
        private double _valueMin = -1;
        private double _valueMax = -1;

        #endregion Variables

        #region BarChart Implementation

        public EChartModelType ChartModelType { get { return EChartModelType.Bar; } }

        public int ID { get { return _id; } }

        public BarChart Bar { get { return _barChart; } }

        public int layer { get { return 1; } }

        public double valueMin { get { return _valueMin; } }

        public double valueMax { get { return _valueMax; } }

        #endregion BarChart Implemetation
    }

    /// <summary>
    /// Holds only an ID and a range, with no library chart, so DrawGraphic's Area case adds nothing
    /// for it.
    /// </summary>
    public class ChartAreaModel : ChartBaseModel
    {
        #region Constructors

        public ChartAreaModel(double valueMin, double valueMax)
        {
            _id = ChartExtension.GetID();

            _valueMin = valueMin;
            _valueMax = valueMax;
        }

        #endregion Constructors

        #region Variables

        private int _id = -1;
        private double _valueMin = -1;
        private double _valueMax = -1;

        #endregion Variables

        #region AreaChart Implementation

        public EChartModelType ChartModelType { get { return EChartModelType.Area; } }

        public int ID { get { return _id; } }

        public int layer { get { return 1; } }

        public double valueMin { get { return _valueMin; } }

        public double valueMax { get { return _valueMax; } }

        #endregion AreaChart Implemetation
    }

    #endregion BarChart Model

    #region Point Model

    /// <summary>
    /// Immutable x and y pair handed to ChartExtension.CreateLineChart.
    /// </summary>
    public class PointModel
    {
        #region Constructors

        public PointModel(double x, double y)
        {
            _x = x;
            _y = y;
        }

        #endregion Constructors

        #region Variables

        private double _x;
        private double _y;

        #endregion Variables

        #region Properties 

        public double x { get { return _x; } }

        public double y { get { return _y; } }

        #endregion Properties
    }

    #endregion

    #region Bar Item Model

    /// <summary>
    /// Creates its library BarItem once. The value and color copies here are not updated if the
    /// BarItem's public fields are changed later.
    /// </summary>
    public class BarItemModel
    {
        #region Constructors

        public BarItemModel(double value, string color)
        {
            _barItem = new BarItem(value, color);
            _value = value;
            _color = color;
        }

        #endregion Constructors

        #region Variables

        private BarItem _barItem;
        private double _value = -1;
        /// <summary>
        /// The default is overwritten by the constructor.
        /// </summary>
        private string _color = "FFFFFFFF";

        #endregion Variables 

        #region Properties

        public BarItem BarItem { get { return _barItem; } }

        public double value { get { return _value; } }

        public string color { get { return _color; } }

        #endregion Properties
    }

    #endregion Bar Item Model

    #region Bar Container Model

    /// <summary>
    /// Mirrors a list of items into a library Bar built with the same x, width and text color.
    /// Items are added to the Bar in list order, which sets the order of the values in
    /// Bar.toJSONString's steps and rgba arrays.
    /// </summary>
    public class BarContainerModel
    {
        #region Constructors

        public BarContainerModel(List<BarItemModel> barItems, double x, double width, string textColor)
        {
            // Stores the caller's list by reference, so AddBarItem's additions are visible to the
            // caller. A null list makes the foreach below throw.
            _items = barItems;
            _bar = new Bar(x, width, textColor);

            _x = x;
            _width = width;
            _textColor = textColor;

            foreach (BarItemModel b in barItems)
            {
                _bar.Add(b.BarItem);
            }
        }

        #endregion Constructors

        #region Variables

        private Bar _bar;
        private List<BarItemModel> _items = new List<BarItemModel>();
        private double _x = -1;
        private double _width = -1;
        private string _textColor = "FFFFFFFF";

        #endregion Variables

        #region Properties

        public List<BarItemModel> BarItems { get { return _items; } }

        public double x { get { return _x; } }

        public double width { get { return _width; } }

        public string textColor { get { return _textColor; } }

        #endregion Properties

        #region Public Method

        public void AddBarItem(BarItemModel item)
        {
            if (_items != null)
            {
                // Appends to both the list and the Bar, so the two keep the same order.
                _items.Add(item);
                _bar.Add(item.BarItem);
            }
        }

        #endregion Publi Method
    }

    #endregion BarContainerModel

    #region AxisModel

    /// <summary>
    /// Plain data copy of one library Line, with Unity float coordinates, start and end colors and
    /// the axis flag; AxisProperty.GetLines fills it.
    /// </summary>
    public class LineModel
    {
        #region Constructors

        public LineModel(Vector2 pStart, Vector2 pEnd, Color colorStart, Color colorEnd, bool isAxis)
        {
            _pStart = pStart;
            _pEnd = pEnd;
            _colorStart = colorStart;
            _colorEnd = colorEnd;
            _isAxis = isAxis;
        }

        #endregion

        #region Variables

        private bool _isAxis;
        private Vector2 _pStart = Vector2.zero;
        private Vector2 _pEnd = Vector2.zero;
        private Color _colorStart = Color.white;
        private Color _colorEnd = Color.white;

        #endregion Variables

        #region Properties 

        public Vector2 Start { get { return _pStart; } }
        
        public Vector2 End { get { return _pEnd; } }
        
        public Color ColorStart { get { return _colorStart; } }
        
        public Color ColorEnd { get { return _colorEnd; } }

        public bool IsAxis { get { return _isAxis; } }

        #endregion
    }

    /// <summary>
    /// Data copy of one library Text, filled by AxisProperty.GetTexts. AxisChart.Refresh creates
    /// the title with IsYText false and IsGTitle true.
    /// </summary>
    public class TextModel
    {
        #region Constructors

        public TextModel(string textValue, string textAnchor, string textStyle, string textColor, ChartTransform chartTransform, bool isYText, bool isGTitle)
        {
            _textValue = textValue;
            _textAnchor = textAnchor;
            _textStyle = textStyle;
            _textColor = textColor;
            _chartTransform = chartTransform;
            _isYText = isYText;
            _isGTitle = isGTitle;
        }

        #endregion Constructors

        #region Variables

        private string _textValue;
        private string _textAnchor;
        private string _textStyle;
        private string _textColor;

        private bool _isGTitle;

        private ChartTransform _chartTransform;

        /// <summary>
        /// The default true is overwritten by the constructor.
        /// </summary>
        private bool _isYText = true;

        #endregion

        #region Properties

        public string TextValue { get { return _textValue; } }

        public string TextAnchor { get { return _textAnchor; } }

        public string TextStyle { get { return _textStyle; } }

        public string TextColor { get { return _textColor; } }

        public ChartTransform Transform { get { return _chartTransform; } }

        public bool IsYText { get { return _isYText; } }

        public bool IsGTitle { get { return _isGTitle; } }

        #endregion
    }

    /// <summary>
    /// Position, rotation and font size of a text, passed through unchanged from the library Text.
    /// </summary>
    public class ChartTransform
    {
        #region Constructors

        public ChartTransform(Point position, double rotation, double fontSize)
        {
            _position = position;
            _rotation = rotation;
            _fontSize = fontSize;
        }
        #endregion Constructo

        #region Vari

        private Point _position;
        private double _rotation;
        private double _fontSize;

        #endregion Variables

        #region Properties 

        public Point Position { get { return _position; } }

        public double Rotation { get { return _rotation; } }

        public double FontSize { get { return _fontSize; } }

        #endregion Properties 
    }

    #endregion AxisModel

    #region Axis Property Class

    /// <summary>
    /// Snapshot of an axis taken at construction; the lists do not follow later changes to the
    /// axis. With a null axis both lists stay empty.
    /// </summary>
    public class AxisProperty
    {
        #region Constructors

        public AxisProperty(AxisChart axis)
        {
            _axis = axis;

            if (_axis != null)
            {
                // recalculate the lines and the text position
                _axis.Refresh();

                // Refresh must run before these two calls, because it rebuilds the axis texts that
                // GetTexts copies and adds the lines that GetLines copies.
                _texts = GetTexts();
                _lines = GetLines();
            }
        }

        #endregion Constructors

        #region Variables

        private AxisChart _axis;
        private List<TextModel> _texts = new List<TextModel>();
        private List<LineModel> _lines = new List<LineModel>();

        #endregion

        #region Properties

        public List<TextModel> Texts { get { return _texts; } }

        public List<LineModel> Lines { get { return _lines; } }

        #endregion

        #region Private Methods

        /// <summary>
        /// Converts each library Line from double Points to float Vector2.
        /// </summary>
        private List<LineModel> GetLines()
        {
            List<LineModel> list = new List<LineModel>();

            if (_axis != null)
            {
                foreach (Line l in _axis.lines)
                {
                    Vector2 s = new Vector2((float)l.pStart.x, (float)l.pStart.y);
                    Vector2 e = new Vector2((float)l.pEnd.x, (float)l.pEnd.y);

                    // The six-digit color and two-digit alpha are joined back into one string, and
                    // the same Color is used for both ends.
                    list.Add(new LineModel(s, e, syvelinMathUtility.ColorFromHex(l._color + l._alpha), syvelinMathUtility.ColorFromHex(l._color + l._alpha), l._isAxis));
                }
            }

            return list;
        }

        /// <summary>
        /// After Refresh, the texts group holds tick labels first, then labels queued with AddText,
        /// then the title, and the copy keeps that order.
        /// </summary>
        private List<TextModel> GetTexts()
        {
            List<TextModel> list = new List<TextModel>();

            if (_axis != null)
            {
                foreach (Text t in _axis.texts.Texts) 
                {
                    list.Add(new TextModel(t.TextValue, t.TextAnchor, t.TextStyle, t.TextColor, t.Transform, t.isYText, t.isGTitle));
                }
            }

            return list;
        }

        #endregion
    }

    #endregion Axis Property Class
}
