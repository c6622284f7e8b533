/*
 * An axis that computes its own grid. Refresh derives the height of value zero and a rounded tick
 * step from _min and _max, adds axis and grid lines through AddLine, and rebuilds texts from tick
 * labels, labels queued by AddText and a title. toJSONText serializes only the texts group. Colors
 * are kept as six hex digits plus two alpha digits, split by the set...RGBAColor methods.
 */
namespace GarvoTix.libs.Charts
{
	using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;

public class AxisChart : MixedLineChart
{
    public double _base;
    public double _XOffset;

    public string yText = string.Empty;
    public string xText = string.Empty;

    public double _step = 0.2;
    public bool _longLines = true;
    public double _zero = 0.5;

    public double _stepValue = 1000;

    public string _colorText = "FFFFFF";
    public string _alphaText = "FF";
    public double _textSize = 15;
    public double _titleTextSize = 17;

    public string _colorGrid = "FFFFFF";
    public string _alphaGrid = "FF";

    public string _colorAxis = "FFFFFF";
    public string _alphaAxis = "FF";

    public string _valueFormat = "{N2}";

    public List<Text> Xlabels = new List<Text>();

    public TextGroup texts = new TextGroup();

    public AxisChart()
    {
    }

    /// <summary>
    /// Empties queued labels and lines but leaves texts, which only Refresh rebuilds.
    /// </summary>
    public override void Clear()
    {
        Xlabels.Clear();
        lines.Clear();
    }

    /// <summary>
    /// The string must have at least 8 characters; a shorter one makes Substring throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void setTextRGBAColor(string rgba = "FF0000FF")
    {
        _colorText = rgba.Substring(0, 6);
        _alphaText = rgba.Substring(6, 2);
    }
    public void setGridRGBAColor(string rgba = "FF0000FF")
    {
        _colorGrid = rgba.Substring(0, 6);
        _alphaGrid = rgba.Substring(6, 2);
    }
    public void setAxisRGBAColor(string rgba = "FF0000FF")
    {
        _colorAxis = rgba.Substring(0, 6);
        _alphaAxis = rgba.Substring(6, 2);
    }

    public void AddText(double x, double y, string text, double rotation, textAnchor textAnchor, textStyle textType, double size, string color = "FFFFFFFF", bool isYText = true)
    {
        Xlabels.Add(new Text(x, y, text, rotation, textAnchor, textType, size, color, isYText, false));
    }

    public void Refresh()
    {
        texts.Clear();

        // The fraction of the height where value 0 sits. For example, min -50 and max 150 give
        // (1/200)*50 = 0.25. Equal min and max divide by zero.
        _zero = (1 / (_max - _min)) * System.Math.Abs(_min);

        AddLine(_XOffset, _base, _XOffset, 1, _colorAxis + _alphaAxis, true);
        AddLine(_XOffset, 0, 1, 0, _colorAxis + _alphaAxis, true);

        int stepAsInt = 0;
        // default step scale

        _stepValue = _max - _min;

        int numDigit = 0;

        if (_max < 3)
            numDigit = 1;

        if (_max < 0.5)
            numDigit = 2;

        // Counts the digits of the rounded range, and the next line turns that count into a power
        // of ten. A range of 200 gives "200", so y is 3 and the step value is 100. Because max 150
        // is below 250, the step value is then divided by 5, giving 20.
        var y = String.Format("{0:0}", _stepValue).Length;

        _stepValue = System.Math.Pow(10, y - 1);

        double step = 1;

        if(_max < (_stepValue * 2.5)) 
        {
            _stepValue = _stepValue / 5;
        }

        // Converts the value step into a height fraction: 1/(200/20) = 0.1 in the example.
        step = 1 / ((_max - _min) / _stepValue);

        // scale grid
        string displayedValue = String.Empty;
        string oldDisplayedValue = String.Empty;

        // Positive parte
        for (double y1 = _zero; y1 < 1; y1 += step)
        {
            // Skips a grid line at height 0, where the horizontal axis line is already drawn.
            if (y1 != 0)
                AddLine(_XOffset, y1, 1, y1, _colorGrid + _alphaGrid);
            // In the example, labels run 0, 20, 40 … upward from 0.25 in steps of 0.1 up to about
            // 0.95. The loop below then labels 0, -20, -40 downward, so zero gets a label twice.
            displayedValue = (_stepValue * stepAsInt).ToString("N" + numDigit);
            texts.Add(new Text(-0.05, y1, displayedValue, 0, textAnchor.MiddleRight, textStyle.Normal, _textSize, _colorText + _alphaText));
            oldDisplayedValue = displayedValue;
            stepAsInt++;
        }

        // Negative parte
        int stepAsIntN = 0;
 
        for (double y1 = _zero; y1 > 0; y1 -= step)
        {
            if (y1 != 0)
                AddLine(_XOffset, y1, 1, y1, _colorGrid + _alphaGrid);
            displayedValue = (_stepValue * stepAsIntN).ToString("N" + numDigit);
            texts.Add(new Text(-0.05, y1, displayedValue, 0, textAnchor.MiddleRight, textStyle.Normal, _textSize, _colorText + _alphaText));
            stepAsIntN--;
        }
     
        // Add Text
        foreach (Text l in Xlabels)
        { 
            texts.Add(l); 
        }

        // Title
        texts.Add(new Text(0, 1.05, yText, 0, textAnchor.MiddleLeft, textStyle.Normal, _titleTextSize, _colorText + _alphaText, false, true));
    }

    /// <summary>
    /// Emits only the text group; lines are not included in this output.
    /// </summary>
    public override string toJSONText()
    {

        System.Globalization.CultureInfo currentCulture = (System.Globalization.CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
        currentCulture.NumberFormat.NumberDecimalSeparator = ".";
       
        string ret;

        ret = texts.toJSONText();

        return ret;
    }
}
}
