/*
 * Base class for library charts. It holds the value range, a color and a background color, each
 * kept as six hex digits plus two alpha digits, and a reference back to its container. Subclasses
 * override the two JSON methods; by default these write a console message and return an empty
 * string.
 */
namespace GarvoTix.libs.Charts
{
	using System;
using System.Collections.Generic;
using UnityEngine;

public class ChartBase
{
    public List<Point> points = new List<Point>();

    public double _max;
    public double _min;

    public string YText = string.Empty;
    public string XText = string.Empty;
    public string unitMeasure = string.Empty;

    public string _color = "FF0000";
    public string _backgroundColor = "000000";
    public string _backgroundAlpha = "00";
    public string _alpha = "FF";

    public enum eChartType
    {
        Line,
        Area,
        Bar,
    }

    public eChartType chartType;
    /// <summary>
    /// Assigned by ChartContainer.Add.
    /// </summary>
    public ChartContainer container;

    public ChartBase()
    {

    }

    public virtual void Clear()
    { 
    }

    public void setMinMax(double min, double max)
    {
        _min = min;
        _max = max;
    }

    /// <summary>
    /// Needs at least 8 characters; a shorter string throws in Substring.
    /// </summary>
    public void setRGBAColor(string rgba = "FF0000FF")
    {
        _color = rgba.Substring(0, 6);
        _alpha = rgba.Substring(6, 2);
    }

    public void setBackgroundRGBAColor(string rgba = "FF0000FF")
    {
        _backgroundColor = rgba.Substring(0, 6);
        _backgroundAlpha = rgba.Substring(6, 2);
    }

    public void setAlpha(string alpha = "FF")
    {
        _alpha = alpha;
    }

    public void setMax(double max)
    {
        _max = max;
    }

    public void setMin(double min)
    {
        _min = min;
    }

    public virtual string toJSONString()
    {
        Console.WriteLine("toJSONString missing");
        // ChartContainer still joins this empty result with commas.
        return string.Empty;
    }

    public virtual string toJSONText()
    {
        Console.WriteLine("toJSONText missing");
        return string.Empty;
    }
}
}
