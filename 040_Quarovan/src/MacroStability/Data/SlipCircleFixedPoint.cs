/*
 * Stores one fixed point for slip circles as a GeometryPoint; XFixed and ZFixed read and write
 * that point's X and Z instead of separate fields.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    public class SlipCircleFixedPoint : GeometryObject
    {
        /// <summary>
        /// Get-only, so this point instance never changes; only its coordinates do.
        /// </summary>
        public GeometryPoint FixedGeometryPoint { get; } = new GeometryPoint();

        [Unit(UnitType.Length)]
        public double XFixed
        {
            get
            {
                return FixedGeometryPoint.X;
            }
            set
            {
                FixedGeometryPoint.X = value;
            }
        }

        [Unit(UnitType.Length)]
        public double ZFixed
        {
            get
            {
                return FixedGeometryPoint.Z;
            }
            set
            {
                FixedGeometryPoint.Z = value;
            }
        }
    }
}
