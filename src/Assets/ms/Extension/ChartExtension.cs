/*
 * Builds chart objects for the charting library. CreateAxis makes an x axis whose labels and grid
 * lines depend on the period type, placing them on a 0..1 horizontal scale derived from the zoom
 * window, then sets the y range and title. CreateLineChart and CreateBarChart copy model points
 * and bar containers into library charts with the given value range. GetMultiplyingFactor gives
 * the minute-based scale the Daily axis uses. GetID hands out increasing integers from a shared
 * static counter.
 */
using GarvoTix.libs.Charts;
using ChartModel = Assets.ms.Models.Chart.ChartModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Assets.ms.Extension
{
    public static class ChartExtension
    {
        /// <summary>
        /// Starts at -1 so the first GetID call returns 0; shared by every caller for the life of
        /// the process.
        /// </summary>
        private static int id = -1;

        public static int GetID()
        {
            id++;

            return id;
        }

        /// <summary>
        /// Precondition: zoomMax must be greater than zoomMin, since every branch divides by their
        /// difference. For Daily the zoom bounds are minutes (0..1440); for the other types they
        /// are fractions of the period that get multiplied by the number of slots (7 days, 31 days
        /// or 12 months).
        /// </summary>
        public static AxisChart CreateAxis(double minValue, double maxValue, string yText, string colorAxis, 
            string colorGrid, string colorText, EAxisXType eGType, double zoomMin, double zoomMax, double textFont, DateTime date)
        {
            DateTimeFormatInfo dateTimeFormat;
            try
            {
                // An unknown or invalid locale name makes GetCultureInfo throw, so day and month
                // names fall back to US English.
                dateTimeFormat = CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale).DateTimeFormat;
            }
            catch (System.Exception)
            {
                dateTimeFormat = CultureInfo.GetCultureInfo("en-US").DateTimeFormat;
            }

            AxisChart axis = new AxisChart();
            axis.Clear();
            axis.setAxisRGBAColor(colorAxis);
            axis.setGridRGBAColor(colorGrid);
            axis.setTextRGBAColor(colorText);
            axis._textSize = 6;
            axis._titleTextSize = 12;

            if (eGType == EAxisXType.Daily)
            {
                // Converts minutes to the 0..1 axis scale: with zoomMin 0 and zoomMax 1440, the
                // 12:00 mark (time 720) lands at 720 / 1440 = 0.5.
                double base_x = 1d / (zoomMax - zoomMin); // Cal value flot
                // Visits each hour mark in minutes (0, 60, ..., 1380); only marks inside the zoom
                // window get a label (the hour number) and a grid line.
                for (int time = 0; time < 1440; time += 60)
                {
                    if (time >= zoomMin && time <= zoomMax)
                    {
                        axis.AddText((time - zoomMin) * base_x, 0f, (time / 60).ToString(), 0f, textAnchor.MiddleLeft, textStyle.Normal, textFont, colorText);
                        string strColor = colorGrid.Substring(0, colorGrid.Length - 2);
                        // Divides the last two hex digits of the grid color by three to make the
                        // hourly lines fainter, e.g. a color ending in 99 gives 153 / 3 = 51,
                        // written back as 33; the x2 format keeps two digits, so values under 16
                        // stay zero-padded.
                        int colorHex = Convert.ToInt32(colorGrid.Substring(colorGrid.Length - 2), 16) / 3;
                        string strColorHex = colorHex.ToString("x2");
                        strColor += strColorHex;
                        axis.AddLine((time - zoomMin) * base_x, 0, (time - zoomMin) * base_x, 1, strColor);
                    }
                }
            }
            else if (eGType == EAxisXType.Weekly)
            {
                // .NET lists abbreviated day names starting with Sunday; this copies
                // Monday..Saturday into slots 0..5 and Sunday into slot 6 so the week reads Monday
                // first.
                string[] dayNames = new string[7];
                for (int day = 1; day < dateTimeFormat.AbbreviatedDayNames.Length; day++)
                {
                    dayNames[day - 1] = dateTimeFormat.AbbreviatedDayNames[day];
                }

                dayNames[dayNames.Length - 1] = dateTimeFormat.AbbreviatedDayNames[0];

                double base_x = 1d / (zoomMax - zoomMin); // Cal value flot
                for (int day = 0; day <= 6; day++)
                {
                    // Zoom bounds are fractions of the week: with zoomMin 0 and zoomMax 1, day 3
                    // sits at (3 - 0) * 1 / 7 ≈ 0.43.
                    if (day >= zoomMin * 7 && day <= zoomMax * 7)
                    {
                        axis.AddText(((day - zoomMin * 7) * base_x) / 7d, 0f, dayNames[day].ToUpper(), 0f, textAnchor.MiddleLeft, textStyle.Normal, msUtility.CalculateHeightRow() * 0.03f, colorText);
                        string strColor = colorGrid.Substring(0, colorGrid.Length - 2);
                        int colorHex = Convert.ToInt32(colorGrid.Substring(colorGrid.Length - 2), 16) / 3;
                        string strColorHex = colorHex.ToString("x");
                        strColor += strColorHex;
                    }
                }
            }
            else if (eGType == EAxisXType.Monthly)
            {
                double base_x = 1d / (zoomMax - zoomMin); // Cal value flot
                // Slots are laid out on a 31-day grid whatever the month; days past the real month
                // length (slots 28..30 in a 28-day February) are skipped and their space stays
                // empty.
                int daysOfCurrentMonth = DateTime.DaysInMonth(date.Year, date.Month);
                for (int day = 0; day <= 30; day++)
                {
                    if (day < daysOfCurrentMonth && day >= zoomMin * 31 && day <= zoomMax * 31)
                    {
                        axis.AddText(((day - zoomMin * 31) * base_x) / 31d, 0f, (day + 1).ToString(), 0f, textAnchor.MiddleLeft, textStyle.Normal, msUtility.CalculateHeightRow() * 0.03f, colorText);
                        string strColor = colorGrid.Substring(0, colorGrid.Length - 2);
                        int colorHex = Convert.ToInt32(colorGrid.Substring(colorGrid.Length - 2), 16) / 3;
                        string strColorHex = colorHex.ToString("x");
                        strColor += strColorHex;
                    }
                }
            }
            else if (eGType == EAxisXType.Annual)
            {
                double base_x = 1d / (zoomMax - zoomMin); // Cal value flot
                // Month slots 0..11 index AbbreviatedMonthNames directly, so the culture array's
                // thirteenth, empty entry is not reached.
                for (int month = 0; month <= 11; month++)
                {
                    if (month >= zoomMin * 12 && month <= zoomMax * 12)
                    {
                        axis.AddText(((month - zoomMin * 12) * base_x) / 12d, 0f, dateTimeFormat.AbbreviatedMonthNames[month].ToUpper(), 0f, textAnchor.MiddleLeft, textStyle.Normal, msUtility.CalculateHeightRow() * 0.03f, colorText);
                        string strColor = colorGrid.Substring(0, colorGrid.Length - 2);
                        int colorHex = Convert.ToInt32(colorGrid.Substring(colorGrid.Length - 2), 16) / 3;
                        string strColorHex = colorHex.ToString("x");
                        strColor += strColorHex;
                    }
                }
            }

            axis.setMinMax(minValue, maxValue);

            axis.yText = yText;
            axis.Refresh();

            return axis;
        }

        /// <summary>
        /// Returns null when there are fewer than two points, so callers must handle a missing
        /// chart; otherwise it adds the points in list order and applies the value range.
        /// </summary>
        public static LineChart CreateLineChart(List<ChartModel.PointModel> points, double min, double max)
        {
            if (points.Count > 1)
            {
                LineChart lineChart = new LineChart();
                lineChart.Clear();
                lineChart.chartType = ChartBase.eChartType.Line;
                if (points.Count > 1)
                {
                    foreach (var point in points)
                    {
                        lineChart.AddPoint(point.x, point.y);
                    }
                }

                lineChart.setMin(min);
                lineChart.setMax(max);

                return lineChart;
            }

            return null;
        }

        /// <summary>
        /// Each container becomes one library Bar at its x position and width, holding its items in
        /// list order; an empty list yields a chart with only the range set.
        /// </summary>
        public static BarChart CreateBarChart(double minValue, double maxValue, List<ChartModel.BarContainerModel> barItems)
        {
            var barChart = new BarChart();

            barChart.setMin(minValue);
            barChart.setMax(maxValue);

            foreach (var barItems_ in barItems)
            {
                var bar = new GarvoTix.libs.Charts.Bar(barItems_.x, barItems_.width, barItems_.textColor);
                foreach (var barItem_ in barItems_.BarItems)
                {
                    var barItem = new GarvoTix.libs.Charts.BarItem(barItem_.value, barItem_.color);

                    bar.Add(barItem);
                }
                barChart.Add(bar);
            }

            return barChart;
        }

        /// <summary>
        /// Daily returns 1440 (minutes per day), matching the minute-based zoom bounds CreateAxis
        /// uses for Daily; Monthly and every other type return 1.
        /// </summary>
        public static int GetMultiplyingFactor(this EAxisXType eGType)
        {
            //Modifica por que en la grafica daily se debia usar un base de 1440 pues sino esta
            //por debajo de rect
            int multiplo = 1;
            switch (eGType)
            {
                case EAxisXType.Daily:
                    multiplo = 1440;
                    break;
                case EAxisXType.Monthly:
                    multiplo = 1;
                    break;

            }
            return multiplo;
        }
    }
}
