using System;
using System.Collections.Generic;

namespace GarvoTix.libs.Charts
{
    public class LineChart : ChartBase
    {
        public LineChart()
        {
            // what type of chart is this
            chartType = eChartType.Line;
        }

        // a variable that keeps the format of the values, for example: {0:00}
        public string textFormatOfValue = "{0:0.00}";

        public string lineTitle = string.Empty;
        
        // add a new point to the list
        public void AddPoint(double x, double y)
        {
            // add the new point to the list
            points.Add(new Point(x, y));
        }
        
        // to string method to make it look like a json string
        public override string toJSONText()
        {
            // to double values corectly
            System.Globalization.CultureInfo customCulture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            customCulture.NumberFormat.NumberDecimalSeparator = ".";
            System.Threading.Thread.CurrentThread.CurrentCulture = customCulture;

            double value = 1;

            string s = "\t{ \"name\":\"" + lineTitle + "\"," +
                        "\"x\":\"" + 1 + "\"," +
                        "\"y\":\"" + (value + 0.01).ToString() + "\"," +
                        "\"r\":\"" + 0 + "\"," +
                        "\"s\":\"n\"," +
                        "\"a\":\"mr\"," +
                        "\"pt\":\"10\"," +
                        "\"rgba\":\"" + _color + _alpha + "\" }";

            // return to the text
            return s;
        }

        // spread the values evenly along the x axis
        public void makeDistribution(List<double> dati)
        {
            // clear the points
            points.Clear();

            float x = 0;
            for (int i = 0; i < dati.Count; i++)
            {
                // i value of the dati
                double value = dati[i];

                // set the point with the value
                AddPoint(x, value);

                // increment x
                x += ((float)1 / dati.Count);
            }
        }

        public override void Clear()
        {
            // clear the points
            points.Clear();
        }


        public void shiftValues(double v)
        {
            double lastX = points[points.Count - 1].x;

            for (int i = points.Count - 2; i >= 0; i--)
            {
                points[i + 1].x = points[i].x;
            }

            points.RemoveAt(0);
            points.Add(new Point(lastX, v));
        }

        public override string toJSONString()
        {

            try
            {
                // to double values corectly
                System.Globalization.CultureInfo customCulture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
                customCulture.NumberFormat.NumberDecimalSeparator = ".";
                System.Threading.Thread.CurrentThread.CurrentCulture = customCulture;

                // first part of the chart texture
                string part0 =
                    "{" +
                    "\t\"name\":\"Random Column\"," +
                    "\t\"type\":\"line\"," +
                    "\t\"min\":\"" + _min + "\"," +
                    "\t\"max\":\"" + _max + "\"," +
                    "\t\"bg_rgba\":\"FF00FF00\"," +
                    "\t\"rgba\":\"" + _color + _alpha + "\",";

                string part1 = part0 +
                    "\t\"points\":[";


                try
                {

                    if (points != null && points.Count > 0)
                    {

                        // the points and the last one of them
                        Point[] allPoints = points.ToArray();
                        Point lastPoint = allPoints[allPoints.Length - 1];


                        Console.WriteLine("Number of points: " + allPoints.Length);

                        // the main chart values with TEXT
                        foreach (Point p in allPoints)
                        {
                            part1 += "{";

                            double px = Math.Round(p.x, 4, MidpointRounding.AwayFromZero);
                            double py = Math.Round(p.y, 4, MidpointRounding.AwayFromZero);

                            part1 += "\"x\":\"" + px + "\"" +
                                    ", \"y\":\"" + py + "\" ";

                            part1 += "}";

                            if (p != lastPoint)
                            {
                                part1 += ",";
                            }
                        }
                    }
                }
                catch
                {
                }

                // make the end of the chart part
                part1 += "]}";


                return part1;

            }
            catch (Exception e)
            {

                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            }

            // no strun to return back
            return string.Empty;
        }
    }


    // LINE CHART WITH FIXED TEXT LEFT -- RIGHT   axes, VALUE is shifting in the text middle
    class LineChartValueUpdateOnTheRight : LineChart
    {


        public LineChartValueUpdateOnTheRight()
            : base()
            { 
        }

        // text part to return
        public override string toJSONText()
        { 

            string result =
                // axis and values of the left - right text
                "\t{ \"name\":\"Origin 0\t\",\"x\":\"0\",\"y\":\"0\",\"r\":\"45\",\"s\":\"b\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFFFF\" }," +
                "\t{ \"name\":\"Threshold (10)\t\",\"x\":\"0\",\"y\":\"0.1\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFF44\" },\t" +

                // text of the average                
                "\t{ \"name\":\"Average   (50)\t\",\"x\":\"0\",\"y\":\"0.5\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFFAA\" },\t" +

                // text of the Maximum value
                "\t{ \"name\":\"Max      (100)\t\",\"x\":\"0\",\"y\":\"1\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FF000099\" }";

            return result;
        }
    }

}
