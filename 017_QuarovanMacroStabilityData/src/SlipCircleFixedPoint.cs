/*
 * Holds a fixed point for a slip circle as X and Z values stored in one geometry point.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    public class SlipCircleFixedPoint : GeometryObject
    {
        /// <summary>
        /// Both coordinate properties read and write through FixedGeometryPoint, which is created
        /// once and never replaced, so setting them changes that shared point.
        /// </summary>
        [Unit(UnitType.Z)]
        public double XFixed
        {
            get { return FixedGeometryPoint.X; }
            set { FixedGeometryPoint.X = value; }
        }

        [Unit(UnitType.Z)]
        public double ZFixed
        {
            get { return FixedGeometryPoint.Z; }
            set { FixedGeometryPoint.Z = value; }
        }

        public GeometryPoint FixedGeometryPoint { get; } = new GeometryPoint();
    }
}
