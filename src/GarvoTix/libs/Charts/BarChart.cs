/*
 * A bar chart that holds Bar objects. toJSONString writes the range, the background and each bar's
 * data, and toJSONText writes one value label per bar, positioned relative to the range. Both
 * methods set the thread's culture so numbers use a "." decimal separator, and both return a
 * fallback string if anything throws.
 */
namespace GarvoTix.libs.Charts
{
	using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;

public class BarChart : ChartBase
{
    public List<Bar> bars = new List<Bar>();

    public string textFormatOfValue = "{0:0}";

    public int _textSizeOfBars = 20;

    public BarChart()
    {
        this.chartType = eChartType.Bar;
    }

    public void Add(Bar b)
    {
        bars.Add(b);
    }

    public void Remove(int pos)
    {
        if (bars.Count > pos)
            bars.RemoveAt(pos);
    }

    public void textSizeOfBars(int size)
    {
        _textSizeOfBars = size;
    }

    /// <summary>
    /// Replaces every bar with one single-segment bar per value, each 0.1 wide and spread evenly
    /// from 0. For example, 4 values are placed at x 0, 0.25, 0.5 and 0.75.
    /// </summary>
    public void makeDistribution(List<double> dati, double width, double space)
    {
        bars.Clear();

        float passo = 0;
        for (int i = 0; i < dati.Count; i++)
        {
            double d;
            d = dati[i];

            Bar bar = new Bar(passo, 0.1);
            bars.Add(bar);

            BarItem be = new BarItem(d, "FFFF00FF");
            bar.Add(be);
            passo += 1.0f / dati.Count;
        }
    }

    public override void Clear()
    {
        bars.Clear();
    }

    public override string toJSONString()
    {
        try
        {
            // Replaces the thread's current culture with a copy whose decimal separator is ".", so
            // numbers concatenated here and in Bar.toJSONString use a dot. The change stays on the
            // thread after this method returns.
            System.Globalization.CultureInfo currentCulture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone(); currentCulture.NumberFormat.NumberDecimalSeparator = "."; System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture; //solution for iPad

            string ret = "{" +
						 "\t\"name\":\"Random Column\"," +
						 "\t\"type\":\"column\"," +
						 "\t\"min\":\"" + _min + "\"," +
						 "\t\"max\":\"" + _max + "\"," +
						 "\t\"bg_rgba\":\"" + _backgroundColor + _backgroundAlpha + "\"," +
						 "\t\"bars\":[";

            if (bars.Count > 0)
            {
                Bar lastBar = bars.Last();
                foreach (Bar b in bars)
                {
                    ret += b.toJSONString();
                    if (lastBar != b)
                        ret += ",";
                }
            }

            ret += "\t]}";

            return ret;
        }
        catch
        {
            // Any exception yields an empty object.
            return "{}";
        }
        finally
        {
        }
    }

    public override string toJSONText()
    {
        try
        {

            System.Globalization.CultureInfo currentCulture = (System.Globalization.CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            currentCulture.NumberFormat.NumberDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = currentCulture; //solution for iPad

            string ret = string.Empty;
            int cont = 0;

            
            foreach (Bar b in bars)
            {
                double d = (b.Value() - _min) / (_max - _min) + 0.01;

                if (b.Value() > 0)
                    d += 0.07;

                if (b.Value() <= 0)
                    d -= 0.07;

                d = d * 0.94;
                // Labels for positive values sit just under the zero line, and those for other
                // values sit just under their own value. With min -50 and max 150, a value of 100
                // gives 50/200 - 0.018 = 0.232, and a value of -20 gives 30/200 - 0.03 = 0.12.
                d = (0 - _min) / (_max - _min) - 0.018;
                if (b.Value() <= 0)
                {
                    d = (b.Value() - _min) / (_max - _min) - 0.03;
                }

                string cv;
                if(textFormatOfValue.Length < 5)
                {
                    cv = string.Format(textFormatOfValue, b.Value());
                }
                else
                { 
                    cv = string.Format(textFormatOfValue, b.Value()); 
                }
                // Centers the label on the bar with a small offset. For example, x 0.25 and width
                // 0.1 give 0.306.
                double x = b._xpos + b._width / 2 + 0.006;

                // A value that formats as "0" gets no number, so the label shows only the unit.
                if (cv == "0")
                    cv = string.Empty;

                ret += "\t{ \"name\":\"" + cv + " " + unitMeasure + "" + "\",\"x\":\"" + x + "\",\"y\":\"" + d + "\",\"r\":\"45\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"" + _textSizeOfBars + "\",\"rgba\":\"" + b._textColor + "\" }";
                // Adds commas between labels, so one bar chart can add several entries to
                // ChartContainer's text array.
                if (b != bars.Last())
                    ret += ",";
                cont++;
            }
            
            return ret;
        }
        catch
        {
            // Any exception yields no labels.
            return string.Empty;
        }
        finally
        {
        }
    }
}

//EvvanixBarChart
internal class EvvanixBarChart : BarChart
{
    public EvvanixBarChart()
    {

    }

    /// <summary>
    /// Adds two separate single-segment bars at the same x, each 0.1 wide and with an empty color
    /// string.
    /// </summary>
    public void AddFasciaBar(double x, double F1, double F2)
    {
        Bar f1 = new Bar(x, 0.1);
        BarItem s1 = new BarItem(F1, "");
        f1.Add(s1);
        this.Add(f1);

        Bar f2 = new Bar(x, 0.1);
        BarItem s2 = new BarItem(F2, "");
        f2.Add(s2);
        this.Add(f2);
    }

    public void AddFasciaBar(double x, double F1, double F2, double F3)
    {

    }
}
}
