namespace Quarovan.Standard
{
    /// <summary>
    /// A pair of coordinates or of an argument and its value.
    /// </summary>
    public class XY : IPoint2D
    {
        public XY()
        {
        }

        public XY(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ")";
        }
    }
}
