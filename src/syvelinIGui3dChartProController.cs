/*
 * Extends the chart contract with read-only zoom limits and chart count, optional manipulation
 * reported through a callback, and lookup of chart data at a given delta. The List import serves
 * the return type of GetChartValueAtDelta.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Handlers receive the sender and the new min and max as floats.
/// </summary>
public delegate void syvelinGui3dChartProManipulationEvent(syvelinIGui3dChartProController sender, float min, float max);

public interface syvelinIGui3dChartProController : syvelinIGui3dBaseController
{
    // Public Properties
    syvelinIGui3dMeshChart meshChart { get; }

    EChartOrientation eOrientation { get; set; }

    Color backgroundColor { get; set; }

    float scale { get; set; }

    float min { get; set; }

    float max { get; set; }

    float minZoom { get; }

    float maxZoom { get; }

    int chartsCount { get; }

    bool doNotBuildMixedLineAndText { get; set; }

    bool isManipulable { get; set; }

    syvelinGui3dChartProManipulationEvent onManipulationCallback { get; set; }


    // Public Methods
    void ResetManipulator();

    List<syvelinGui3dMeshChartData> GetChartValueAtDelta(float delta);

    void SetChartsCount(int count);

    void SetCurrentChart(int id);

    void ClearText();

    void AddText(string strText, Vector3 position, Color color, Vector3 rotation, TextAnchor eAnchor, FontStyle eStyle, int fontSize = -1);

    void BuildFromJsonData(string strJsonData);
}
