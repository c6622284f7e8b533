using UnityEngine;
using System;
using Assets.ms.Extension;

public interface syvelinIGui3dEveAxisProController : syvelinIGui3dBaseController
{
    /// <summary>
    /// The range is taken as double, but the Min and Max getters below return float.
    /// </summary>
    void SetMinMax(double min, double max);

    /// <summary>
    /// The zoom bounds are float, while the axis range from SetMinMax is double.
    /// </summary>
    void DrawLines(float zoomMin, float zoomMax, System.DateTime date);

    Vector2 scaleAxis { get; }

    /// <summary>
    /// Imposta il nome per l'asse corrente il tipo del grafico che verrà utilizzato per la scala cromatica e soprattutto il min e il max da visualizzare in coordinate grafico; ci pensa il chart a fare la conversina per la scala cromatica (dipende dal tipo)
    /// </summary>
    /// <param name="name">Nome dell'asse da visualizzare a fianco</param>
    /// <param name="charttype">Tipo di grafico</param>
    /// <param name="min">in coordinate grafico</param>
    /// <param name="max">in coordinate grafico</param>
    /// <param name="text_rgba">R,G,B,A da applicare sul testo dell'axis, come una stringa che contiene valori comprmessi tra 0 e 1, esempio "0.5,0.5,0.2,1"</param>
    /// <param name="grid_rgba">R,G,B,A da applicare sulle linee di griglia, come una stringa che contiene valori comprmessi tra 0 e 1, esempio "0.5,0.5,0.2,1"</param>
    /// <param name="axis_rgba">R,G,B,A da applicare sulle linee dell'axis, come una stringa che contiene valori comprmessi tra 0 e 1, esempio "0.5,0.5,0.2,1"</param>
    /// <param name="zHeightAxis">Questo valore determina l'altezza da terra dell'asse verde che segna l'asse, lo zero del grafico</param>
    void SetData(string name, string charttype, double min, double max, string text_rgba, string grid_rgba, string axis_rgba, float zHeightAxis);

    /// <summary>
    /// These are float getters although both setters take double; converting a double to float
    /// keeps only about seven significant digits.
    /// </summary>
    float Min { get; }
    float Max { get; }

    bool IsMapStyle { get; set; }

    EAxisXType AxisType { get; set; }

    /// <summary>
    /// System.DateTime is a value type, so this property can never be null.
    /// </summary>
    DateTime Date { get; set; }
}
