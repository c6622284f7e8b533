/*
 * Unity component that owns a chart controller and fills it with data; the controller gets the
 * GameObject in Awake and is released in OnDestroy. Each demo routine sets min, max, background
 * color and chart type on the controller, hands bar or point data to its meshChart, then calls
 * meshChart.Update and the controller's Update, in that order, to rebuild. co_show grows the
 * chart's scale from 0 to 1 over syvelinGui3dSystem.fadeTime. One demo parses a JSON chart
 * description with fastJSON, and the others build column, area-line and line data in code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

//-----------------------------------------------------------------------
//
//  MonoBehaviour for a Chart component
//
//-----------------------------------------------------------------------
public class syvelinGui3dChart : MonoBehaviour
{ 
    //-------------------------------------------------------------------
    // private members
    //-------------------------------------------------------------------
    private syvelinGui3dChartController _controller = new syvelinGui3dChartController();

    //-------------------------------------------------------------------
    // public properties
    //-------------------------------------------------------------------
    public syvelinIGui3dChartController syvelinController
    {
        get { return _controller; }
    }

    //-------------------------------------------------------------------
    // MonoBehaviour methods. Prefer Controller use to implement logic
    //-------------------------------------------------------------------
    void Awake()
    {
        //
        // Avoids new Unity3D critical bug
        // 
        useGUILayout = false;
        _controller.onAwake(gameObject);
    }

    //
    // called on destroy of object
    //
    void OnDestroy()
    {
        _controller.onDestroy();
    }

    //
    // called once after awake
    //
    void Start()
    {
    }

    //
    // called every time the frame is updated
    //
    void Update()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Runs once per frame. delta is elapsed time divided by fadeTime, and Mathf.Lerp(0, 1, t)
    /// clamps t to 0..1, so an eased value that passes 1 on the last frame still gives a scale of
    /// at most 1.
    /// </summary>
    IEnumerator co_show()
    {
        float time = 0f;

        while (time < syvelinGui3dSystem.fadeTime)
        {
            time += Time.deltaTime;
            float delta = time / syvelinGui3dSystem.fadeTime;

            _controller.scale = Mathf.Lerp(0, 1f, syvelinAnimatorEase.OutExpo(0f, 1f, delta));
            _controller.Update();

            yield return null;
        }

        // Setting scale to exactly 1 after the loop covers the rounding of the last frame. It also
        // covers a fadeTime of zero, where the loop and its division by fadeTime never run.
        _controller.scale = 1f;
        _controller.Update();
        yield return null;
    }

    void demo_load_column_json()
    {
        // Chart description: name, type, min, max and a background rgba, then 15 bars. Each bar
        // has a width w, a spacing s, three step values and three matching rgba colors.
        string json = "{" +
                      "\t\"name\":\"Random from file\"," +
                      "\t\"type\":\"column\"," +
                      "\t\"min\":\"0\"," +
                      "\t\"max\":\"2\"," +
                      "\t\"rgba\":\"FF00FF22\"," +
                      "\t\"bars\":[" +
                      "" +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.01\" , \"steps\":[ \"0.1\",\"0.01\",\"0.1\" ], \"rgba\":[ \"FF0000FF\",\"00FF00FF\",\"0000FFFF\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.02\" , \"steps\":[ \"0.1\",\"0.02\",\"0.2\" ], \"rgba\":[ \"FF0000EE\",\"00FF00EE\",\"0000FFEE\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.03\" , \"steps\":[ \"0.1\",\"0.03\",\"0.3\" ], \"rgba\":[ \"FF0000DD\",\"00FF00DD\",\"0000FFDD\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.04\" , \"steps\":[ \"0.1\",\"0.04\",\"0.4\" ], \"rgba\":[ \"FF0000CC\",\"00FF00CC\",\"0000FFCC\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.05\" , \"steps\":[ \"0.1\",\"0.05\",\"0.5\" ], \"rgba\":[ \"FF0000BB\",\"00FF00BB\",\"0000FFBB\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.06\" , \"steps\":[ \"0.1\",\"0.06\",\"0.6\" ], \"rgba\":[ \"FF0000AA\",\"00FF00AA\",\"0000FFAA\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.07\" , \"steps\":[ \"0.1\",\"0.07\",\"0.7\" ], \"rgba\":[ \"FF000099\",\"00FF0099\",\"0000FF99\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.08\" , \"steps\":[ \"0.1\",\"0.08\",\"0.8\" ], \"rgba\":[ \"FF000088\",\"00FF0088\",\"0000FF88\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.09\" , \"steps\":[ \"0.1\",\"0.09\",\"0.9\" ], \"rgba\":[ \"FF000077\",\"00FF0077\",\"0000FF77\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.10\" , \"steps\":[ \"0.1\",\"0.10\",\"1.0\" ], \"rgba\":[ \"FF000066\",\"00FF0066\",\"0000FF66\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.11\" , \"steps\":[ \"0.1\",\"0.11\",\"1.1\" ], \"rgba\":[ \"FF000055\",\"00FF0055\",\"0000FF55\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.12\" , \"steps\":[ \"0.1\",\"0.12\",\"1.2\" ], \"rgba\":[ \"FF000044\",\"00FF0044\",\"0000FF44\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.13\" , \"steps\":[ \"0.1\",\"0.13\",\"1.3\" ], \"rgba\":[ \"FF000033\",\"00FF0033\",\"0000FF33\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.14\" , \"steps\":[ \"0.1\",\"0.14\",\"1.4\" ], \"rgba\":[ \"FF000022\",\"00FF0022\",\"0000FF22\" ] }," +
                      "\t  { \"w\":\"0.1\", \"s\":\"0.15\" , \"steps\":[ \"0.1\",\"0.15\",\"1.5\" ], \"rgba\":[ \"FF000011\",\"00FF0011\",\"0000FF11\" ] }" +
                      "" +
                      "\t]}";

        // A missing key, a non-numeric value or a missing list throws inside this block, and the
        // exception is written to the console. Properties assigned before the failure stay on the
        // controller.
        try
        {
            Dictionary<string, object> desData = fastJSON.JSON.Parse(json) as Dictionary<string, object>;

            if (desData != null)
            {
                // Any type string other than column or arealine leaves the chart as Column.
                EChartType type = EChartType.Column;
                string stype = desData["type"].ToString();
                if (stype.Equals("column")) type = EChartType.Column;
                else if (stype.Equals("arealine")) type = EChartType.AreaLine;

                _controller.min = float.Parse(desData["min"].ToString());
                _controller.max = float.Parse(desData["max"].ToString());
                _controller.backgroundColor = syvelinMathUtility.ColorFromHex(desData["rgba"].ToString());
                _controller.meshChart.eType = type;

                // meshChart gets the bar count first, and then each bar is set up by its index
                // bpos.
                List<object> arrayBars = desData["bars"] as List<object>;
                int bar_count = arrayBars.Count;
                _controller.meshChart.SetBars(bar_count);

                for (int bpos = 0; bpos < bar_count; bpos++)
                {
                    Dictionary<string, object> objBar = arrayBars[bpos] as Dictionary<string, object>;
                    List<object> arrayBarSteps = objBar["steps"] as List<object>;
                    List<object> arrayBarSteprgba = objBar["rgba"] as List<object>;
                    // Step colors are read with the same index as step values. Each bar's rgba
                    // list therefore needs at least as many entries as its steps; fewer raises an
                    // exception, which the catch below logs.
                    int step_count = arrayBarSteps.Count;

                    _controller.meshChart.SetBarProperties(bpos, float.Parse(objBar["w"].ToString()), float.Parse(objBar["s"].ToString()), step_count);

                    for (int spos = 0; spos < step_count; spos++)
                    {
                        _controller.meshChart.SetBarStepProperties(bpos, spos, float.Parse(arrayBarSteps[spos].ToString()), syvelinMathUtility.ColorFromHex(arrayBarSteprgba[spos].ToString()));
                    }
                }

                _controller.meshChart.Update();
                _controller.Update();
            }
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }

    /// <summary>
    /// count must be at least 1, because points[0] is written before the loop. The first point sits
    /// at x 0 with y 1. Each later point takes the running x and a random y in 0..1; x starts at a
    /// random 0..1 and grows by a random 0..1 per point, so it never decreases.
    /// </summary>
    void demo_arealine(int count = 1440)
    {
        Vector3[] points = new Vector3[count];

        points[0] = Vector3.zero;
        points[0].y = 1f;
        float x = UnityEngine.Random.Range(0f, 1f);

        for (int i = 1; i < count; i++)
        {
            points[i].x = x;
            points[i].y = UnityEngine.Random.Range(0.0f, 1f);
            points[i].z = 0f;
            x += UnityEngine.Random.Range(0f, 1f);
        }

        _controller.backgroundColor = Color.blue * 0.5f;
        _controller.meshChart.eType = EChartType.AreaLine;
        _controller.min = 0f;
        _controller.max = 1f;
        _controller.meshChart.SetAreaLine(points, Color.white);
        _controller.meshChart.Update();
        _controller.Update();
    }

    void demo_arealine_wave(int count = 100)
    {
        // The loop reads wave indices 1 through count, which is why count + 1 values are
        // requested.
        float[] wave = syvelinMathUtility.CreateWave(count + 1, 2);
        Vector3[] points = new Vector3[count];

        for (int i = 0; i < count; i++)
        {
            points[i].x = (float)i;
            points[i].y = wave[i + 1];
            points[i].z = 0f;
        }

        _controller.backgroundColor = Color.blue * 0.5f;
        _controller.meshChart.eType = EChartType.AreaLine;
        _controller.min = 0f;
        _controller.max = 1f;
        _controller.meshChart.SetAreaLine(points, Color.white);
        _controller.meshChart.Update();
        _controller.Update();
    }


    /// <summary>
    /// Even indices get y 1 and odd indices get y -1, at x equal to the index. With count 10 the
    /// points run (0,1), (1,-1) … (9,-1).
    /// </summary>
    void demo_arealine_saw(int count = 10)
    {
        Vector3[] points = new Vector3[count];

        for (int i = 0; i < count; i++)
        {
            if (i % 2 == 0) points[i] = new Vector3((float)i, 1f, 0f);
            else points[i] = new Vector3((float)i, -1f, 0f);
        }

        _controller.backgroundColor = Color.red * 0.5f;
        _controller.meshChart.eType = EChartType.AreaLine;
        _controller.min = 0f;
        _controller.max = 1f;
        _controller.meshChart.SetAreaLine(points, Color.white);
        _controller.meshChart.Update();
        _controller.Update();
    }

    /// <summary>
    /// Bar i holds i + 1 steps, stored back to back in steps and color, and accum is the index of
    /// that bar's first step. Bar 0 uses index 0, bar 1 uses indices 1–2 and bar 2 uses indices
    /// 3–5. With 180 bars that makes 180 × 181 / 2 = 16290 steps.
    /// </summary>
    void demo_ramdom(int bars = 180)
    {
        int[] barSteps = new int[bars];
        float[] barWidths = new float[bars];
        float[] barSpaces = new float[bars];
        float[] steps = new float[0];
        Color[] color = new Color[0];
        // Width and spacing both equal unit, so all bars together span bars × 2 × unit = 1. With
        // 180 bars, unit is 1/360.
        float unit = 1f / ((float)bars * 2f);
        int accum = 0;

        for (int i = 0; i < bars; i++)
        {
            barWidths[i] = barSpaces[i] = unit;

            barSteps[i] = i + 1;

            // Each bar grows the arrays by its own step count before its steps are written at
            // accum + j.
            Array.Resize(ref steps, steps.Length + barSteps[i]);
            Array.Resize(ref color, steps.Length + barSteps[i]);

            for (int j = 0; j < barSteps[i]; j++)
            {
                steps[accum + j] = syvelinMathUtility.CreateRandom(0.05f, 0.4f);
                color[accum + j] = syvelinMathUtility.CreateRandomColor();
                // Random colors are forced to be fully opaque.
                color[accum + j].a = 1f;
            }

            accum += barSteps[i];
        }

        _controller.min = 0f;
        _controller.max = 1f;
        _controller.meshChart.eType = EChartType.Column;
        _controller.meshChart.SetColumn(bars, barSteps, barWidths, barSpaces, steps, color);
        // Multiplying black by 0 sets every channel to zero, alpha included.
        _controller.backgroundColor = Color.black * 0f;
        _controller.meshChart.Update();
        _controller.Update();
    }

    /// <summary>
    /// Each bar gets two steps with the same wave height: the first black, the second the skin's
    /// selection color. Wave index i + 1 is read, so bars + 1 values are created.
    /// </summary>
    void demo_wave(int bars = 365)
    {
        _controller.min = 0f;
        _controller.max = 1f;
        _controller.meshChart.eType = EChartType.Column;
        _controller.meshChart.SetBars(bars);

        float[] wave = syvelinMathUtility.CreateWave(bars + 1, 2);

        for (int i = 0; i < bars; i++)
        {
            _controller.meshChart.SetBarProperties(i, 0.1f, 0.01f, 2);
            _controller.meshChart.SetBarStepProperties(i, 0, wave[i + 1], Color.black);
            _controller.meshChart.SetBarStepProperties(i, 1, wave[i + 1], syvelinGui3dSystem.skin.selectionColor);
        }

        _controller.backgroundColor = Color.white * 0.5f;
        _controller.meshChart.Update();
        _controller.Update();
    }

    /// <summary>
    /// One point per wave value, with x equal to its index, and one random opaque color per point
    /// for the line.
    /// </summary>
    void demo_line(int count = 100)
    {
        float[] wave = syvelinMathUtility.CreateWave(count + 1, 2);
        Vector3[] points = new Vector3[count];
        Color[] colors = new Color[count];

        for (int i = 0; i < count; i++)
        {
            points[i].x = (float)i;
            points[i].y = wave[i + 1];
            points[i].z = 0f;
            colors[i] = syvelinMathUtility.CreateRandomColor();
            colors[i].a = 1f;
        }

        _controller.backgroundColor = Color.black;
        _controller.meshChart.eType = EChartType.Line;
        _controller.min = 0f;
        _controller.max = 1f;
        _controller.meshChart.SetLine(points, colors);
        _controller.meshChart.Update();
        _controller.Update();
    }
}
