namespace Quarovan.DamEngine.Data.Geometry
{
    /// <summary>
    /// A point in the vertical cross section: X along the profile, Z upwards.
    /// </summary>
    public class Point2D
    {
        public Point2D()
        {
        }

        public Point2D(double x, double z)
        {
            X = x;
            Z = z;
        }

        public double X { get; set; }

        public double Z { get; set; }
    }
}
