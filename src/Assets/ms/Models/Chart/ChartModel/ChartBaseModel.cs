/*
 * Read-only contract of a chart element: id, layer, model type and the value range from valueMin
 * to valueMax.
 */
namespace Assets.ms.Models.Chart.ChartModel
{
    public interface ChartBaseModel
    {
        int ID { get; }
        int layer { get; }
        EChartModelType ChartModelType { get; }
        double valueMin { get; }
        double valueMax { get; }
    }

    public enum EChartModelType
    {
        Axis,
        Line,
        Bar,
        Area,
        Unknown
    }
}
