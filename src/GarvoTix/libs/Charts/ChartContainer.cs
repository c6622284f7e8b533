/*
 * Collects charts in the order they are added and serializes them as one object: a "text" array
 * from each chart's toJSONText, then a "data" array from each chart's toJSONString, both in the
 * same order.
 */
namespace GarvoTix.libs.Charts
{
using System.Collections.Generic;

public class ChartContainer
{
    private List<ChartBase> listOfCharts = new List<ChartBase>();

    public ChartContainer()
    {

    }

    public void Add(ChartBase chart)
    {
        listOfCharts.Add(chart);
        // Sets the back-reference, so callers need not assign container themselves.
        chart.container = this;
    }

    public void removeChart(ChartBase chart)
    {
        listOfCharts.Remove(chart);
    }

    public void removeAt(int index)
    {
        listOfCharts.RemoveAt(index);
    }

    public string toJSONString()
    {
        string ret = "{\"text\":[";

        // Commas go only between entries; with no charts the result is {"text":[],"data":[]}.
        for (int i = 0; i < listOfCharts.Count; i++)
        {
            ret += listOfCharts[i].toJSONText();
            if (i != listOfCharts.Count - 1)
            {
                ret += ",";
            }
        }

        ret += "],";
        ret += "\"data\":[";

        for (int i = 0; i < listOfCharts.Count; i++)
        {
            ret += listOfCharts[i].toJSONString();
            if (i != listOfCharts.Count - 1)
            {
                ret += ",";
            }
        }

        ret += "]}";

        return ret;
    }
}
}
