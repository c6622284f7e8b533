namespace GarvoTix.libs.Charts
{
/// <summary>
/// One line segment from (x0, y0) to (x1, y1), with its color and axis flag; AxisProperty.GetLines
/// reads these.
/// </summary>
public class Line
{
    public Point pStart;
    public Point pEnd;
    public bool _isAxis;

    public string _color = "FFFFFF";
    public string _alpha = "FF";
    
    public Line(double x0, double y0, double x1, double y1, string color = "FFFFFFFF", bool isAxis = false)
    {
        pStart = new Point(x0, y0);
        pEnd = new Point(x1, y1);
        // The color must have at least 8 characters: six color digits followed by two alpha
        // digits.
        _color = color.Substring(0, 6);
        _alpha = color.Substring(6, 2);
        _isAxis = isAxis;
    }
}
}
