/*
 * Serializes a list of line segments into a JSON-like chart string. Callers add segments with
 * AddLine, read toJSONString, and call Clear to reuse the chart. The output holds a points array
 * of segment endpoints and a colors array with one entry per segment, in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvoTix.libs.Charts
{
    public class MixedLineChart : ChartBase
    {
        public MixedLineChart()
        {
        }

        public List<Line> lines = new List<Line>();

        public string textFormatOfValue = "{0:0.00}";

        public string lineTitle = string.Empty;
       
        public void AddLine(double x0, double y0, double x1, double y1, string color, bool isAxis = false)
        {

            lines.Add(new Line(x0, y0, x1, y1, color, isAxis));
        }

        public override void Clear()
        {
            lines.Clear();
        }

        public override string toJSONString()
        {
            // first part of the chart texture
            string main =
                "{" +
                "\t\"name\":\"Mixed Line\"," +
                "\t\"type\":\"mixedline\"," +
                "\t\"min\":\"" + 0 + "\"," +
                "\t\"max\":\"" + 1 + "\"," +
                "\t\"bg_rgba\":\"0000FF11\"," +
                "\t\"rgba\":\"" + _color + _alpha + "\"," +

                "\t\"points\":[";

            // Exceptions here are swallowed and the closing brackets below are still appended, so
            // a partial string is returned instead of an error.
            try
            {
                // the main chart values with TEXT
                foreach (Line line in lines)
                {
                    main += "{";

                    // Rounded to four decimals with halves away from zero, so a start at
                    // (0.123456, 0) is written as x0 "0.1235" and y0 "0".
                    double x0 = Math.Round(line.pStart.x, 4, MidpointRounding.AwayFromZero);
                    double y0 = Math.Round(line.pStart.y, 4, MidpointRounding.AwayFromZero);

                    double x1 = Math.Round(line.pEnd.x, 4, MidpointRounding.AwayFromZero);
                    double y1 = Math.Round(line.pEnd.y, 4, MidpointRounding.AwayFromZero);

                    main += "\"x0\":\"" + x0 + "\", \"y0\":\"" + y0 + "\", " +
                            "\"x1\":\"" + x1 + "\", \"y1\":\"" + y1 + "\" ";

                    main += "}";

                    if (line != lines.Last())
                    {
                        main += ",";
                    }
                }

                // Closes the points array; the colors array opened next is closed by the "]}"
                // appended after the catch.
                main += "\t],";

                main += "\t\"colors\":[";

                foreach (var l in lines)
                {
                    // text of the color
                    main += "\"" + l._color + l._alpha + "\"";

                    // if not the last line, add another one
                    if (l != lines.Last())
                    {
                        main += ",";
                    }
                }
            }
            catch
            {

            }

            // With no lines both arrays come out empty, the points array holding only a tab
            // character.
            main += "]}";

            // no strun to return back
            return main;
        }

        /// <summary>
        /// Produces no text entries, but still replaces the thread's current culture with a clone
        /// using '.' as decimal separator; toJSONString does not set the culture itself, so its
        /// numbers follow whatever culture the thread has when it runs.
        /// </summary>
        public override string toJSONText()
        {
            // to double values corectly
            System.Globalization.CultureInfo customCulture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            customCulture.NumberFormat.NumberDecimalSeparator = ".";
            System.Threading.Thread.CurrentThread.CurrentCulture = customCulture;

            // no text part at this chart type
            string main = string.Empty;

            return main;
            
        }
        
    }
}
