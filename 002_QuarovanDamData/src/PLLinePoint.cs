using Quarovan.Geometry;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A point of a PL-line, in local XZ coordinates (Y is 0).
    /// </summary>
    public class PLLinePoint : GeometryPoint
    {
        public PLLinePoint() : this(0, 0)
        {
        }

        public PLLinePoint(double x, double z) : base(x, 0, z)
        {
        }

        public PLLinePoint Clone()
        {
            return new PLLinePoint(X, Z);
        }
    }
}
