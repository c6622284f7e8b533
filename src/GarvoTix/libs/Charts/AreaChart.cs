/*
 * Collects x/y points and turns them into a hand-built JSON-style string that also carries the
 * chart's range and color settings. makeDistribution replaces the points with a list of values
 * spread evenly along x. Both serialization methods first swap the current thread's culture for a
 * copy that uses "." as the decimal separator.
 */
namespace GarvoTix.libs.Charts
{ 
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;

public class AreaChart : ChartBase
{
    public string textFormatOfValue = "{0:0.00}";

    public AreaChart()
    {
        this.chartType = eChartType.Area;
    }

    public void AddPoint(double x, double y)
    {
        points.Add(new Point(x, y));
    }

    /// <summary>
    /// With 4 values the x positions are 0, 0.25, 0.5 and 0.75, so x never reaches 1. An empty list
    /// just leaves the chart with no points.
    /// </summary>
    public void makeDistribution(List<double> dati)
    {
        points.Clear();
        float passo = 0;
        for (int i = 0; i < dati.Count; i++)
        {
            double d;
            d = dati[i];
            AddPoint(passo, d);
            // The step is added up in float, so small rounding errors can build up over long
            // lists.
            passo += 1.0f / dati.Count;
        }
    }

    public override void Clear()
    {
        points.Clear();
    }

    public override string toJSONText()
    {

        // The culture change stays on the thread after this method returns, so later formatting on
        // the thread also uses ".".
        System.Globalization.CultureInfo currentCulture = (System.Globalization.CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
        currentCulture.NumberFormat.NumberDecimalSeparator = ".";
        Thread.CurrentThread.CurrentCulture = currentCulture; //solution for iPad
         
        double minValue = 1;

        string aScale;

        aScale = String.Format(textFormatOfValue, 1);

        string ret = string.Empty;


        return ret;
    }

    public override string toJSONString()
    {

        System.Globalization.CultureInfo currentCulture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
        currentCulture.NumberFormat.NumberDecimalSeparator = ".";
        System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture; //solution for iPad

        string ret = "{" +
					 "\t\"name\":\"Random Column\"," +
					 "\t\"type\":\"arealine\"," +
					 "\t\"min\":\"" + _min + "\"," +
					 "\t\"max\":\"" + _max + "\"," +
					 "\t\"rgba\":\"" + _color + "\"," +
					 "\t\"bg_rgba\":\"" + _backgroundColor + "\"," +
					 "\t\"rgba\":\"" + _color.Substring(0, 6) + _alpha + "\"," + //Set original alpha value of line
					 "\t\"points\":[";

        if (points.Count != 0)
        {
            Point lastPoint = points.Last();
            foreach (Point p in points)
            {
                ret += "{";
                ret += "\"x\":\"" + p.x + "\", \"y\":\"" + p.y + "\" ";
                ret += "}";
                if (p != lastPoint)
                    ret += ",";
            }
        }

        ret += "]}";

        return ret;
    }
}
}
