using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard.Units;

namespace Quarovan.Stability
{
    /// <summary>
    /// A point every slip circle passes through, when UseFixedPoint is set.
    /// </summary>
    public class SlipCircleFixedPoint : GeometryObject
    {
        public bool UseFixedPoint { get; set; }

        [Unit(UnitType.Length)]
        public double XFixed { get; set; }

        [Unit(UnitType.Length)]
        public double ZFixed { get; set; }

        [XmlIgnore]
        public SlipCircle Owner { get; set; }
    }
}
