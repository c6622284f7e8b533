namespace GarvoTix.libs.Charts
{
    // a point of a chart
    public class Point
    {
        /// <summary>
        /// These are plain public fields, so any double is kept, including NaN.
        /// </summary>
        public double x;
        public double y;

        public Point(double xx, double yy)
        {
            x = xx;
            y = yy;
        }
    }
}
