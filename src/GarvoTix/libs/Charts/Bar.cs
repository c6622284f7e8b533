/*
 * One stacked bar: left position, width, label color and a list of value and color segments. Value
 * sums the segments, and toJSONString writes the width, the x position, the scaled values and the
 * colors in matching arrays.
 */
namespace GarvoTix.libs.Charts
{
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Bar
{
    public double _width = 0.1f;
    public double _xpos = 0.01f; //margin left
    public string _textColor = "FFFFFFFF";

    public List<BarItem> items = new List<BarItem>();

    public Bar()
    {
        _xpos = 0.1;
    }
    public Bar(double x, double width)
    {
        _xpos = x;
        _width = width;
    }

    public Bar(double x, double width, string textColor)
    {
        _textColor = textColor;
        _xpos = x;
        _width = width;
    }

    public double Value()
    {
        double ret = 0;
        foreach (BarItem b in items)
        {
            ret += b._value;
        }

        return ret;
    }

    /// <summary>
    /// Each call moves and resizes the whole bar, not just the new segment.
    /// </summary>
    public void Add(double x, double width, double value, string color = "FFFFFF80")
    {
        _xpos = x;
        _width = width;
        BarItem item = new BarItem(value, color);
        items.Add(item);
    }

    public void Add(BarItem b)
    {
        items.Add(b);
    }

    public void Add(double x, double width, string color = "FFFFFF80")
    {
        _xpos = x;
        _width = width;
        // Uses the bar width as the segment's value.
        BarItem item = new BarItem(_width, color);
        items.Add(item);
    }

    public string toJSONString(double scale = 1)
    {
        // An empty bar serializes to an empty string.
        if (items.Count == 0)
            return string.Empty;

        // Numbers are concatenated using the current culture; BarChart.toJSONString sets the
        // thread's decimal separator to "." before it calls this method.
        string ret = "{\"w\":\"" + _width + "\", \"x\":\"" + _xpos + "\" ,\"steps\": [";

        BarItem lastItem = items.Last();
        foreach (BarItem item in items)
        {
            ret += "\"" + item._value * scale + "\"";
            if (item != lastItem)
                ret += ",";
        }

        ret += "], \"rgba\":[";

        foreach (BarItem item in items)
        {
            ret += "\"" + item._color + "\"";
            if (item != lastItem)
                ret += ",";
        }

        ret += "]";

        ret += "}";

        return ret;
    }
}
}
