/*
 * Records one degree of consolidation, Value in percent, for a pair made of a Consolidator and a
 * Consolidated object. The parameterless constructor gives an empty pair at 100, the matrix's
 * default.
 */
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    [XmlOldName("Quarovan.Geotechnics.ConsolidationValue")]
    public class ConsolidationValue
    {
        public ConsolidationValue() : this(null, null, 100.0) { }

        public ConsolidationValue(object aConsolidator, object aConsolidated, double value)
        {
            Consolidator = aConsolidator;
            Consolidated = aConsolidated;
            Value = value;
        }

        public object Consolidator { get; set; }

        public object Consolidated { get; set; }

        [Unit(UnitType.Percent)]
        public double Value { get; set; }
    }
}
