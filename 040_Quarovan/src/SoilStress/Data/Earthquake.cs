/*
 * Holds earthquake loading as three dimensionless factors (horizontal, vertical and free water) on
 * a geometry object that is named and printed as "Earthquake".
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    public class Earthquake : GeometryObject
    {
        [Unit(UnitType.None)]
        public double HorizontalQuakeFactor { get; set; }

        [Unit(UnitType.None)]
        public double VerticalQuakeFactor { get; set; }

        [Unit(UnitType.None)]
        public double FreeWaterFactor { get; set; }

        public Earthquake()
        {
            Name = "Earthquake";
        }

        public override string ToString()
        {
            return "Earthquake";
        }
    }
}
