/*
 * Contract for a chart fed by a JSON string, with a view selector drop-down and a styled date
 * picker button. A date-change callback carries the DateTime, alongside zoom and map-style flags
 * and a colour setter.
 */
using System;
using syvelin.Eden;
using UnityEngine;

public delegate void syvelinIGui3dEveChartCalendarProEvent(syvelinIGui3dEveChartProController sender, DateTime date);

/// <summary>
/// Info panel contract: rows are added with a name, a value and their colours, and all rows are
/// cleared in one call.
/// </summary>
public interface syvelinIGui3dEveChartInfoProController : syvelinIGui3dBaseController
{
    void addRow(string chartName,Color chartColor, string chartValue, Color chartValueColor);
    void RemoveAllRow();
}

public interface syvelinIGui3dEveChartProController : syvelinIGui3dBaseController
{
    void SetData(string jsonData);

    syvelinIGui3dDropDownProController viewSelector { get; }
    void SetDatePickerButton(Texture2D texture, Color32 textureColor, Vector3 textureSize, Vector3 textureOffset, Vector2 contentSize);
    syvelinIGui3dEveChartCalendarProEvent onDateChange { get; set; }

    DateTime currentDate { get; set; }
    bool isZoomable { get; set; }
    bool IsMapStyle { get; set; }

    void SetColor(Color32 color);
}
