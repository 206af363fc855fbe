using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A soil of a dike as DAM uses it: the soil and how far it is consolidated under traffic
    /// load.
    /// </summary>
    public class DamSoil : Soil
    {
        public DamSoil()
        {
        }

        public DamSoil(string name) : this()
        {
            Name = name;
        }

        /// <summary>
        /// The degree of consolidation (percent) of the soil under the traffic load; not given
        /// means fully consolidated.
        /// </summary>
        [Format("F2")]
        public double? TrafficLoadDegreeOfConsolidation { get; set; }

        public override void Assign(Soil soil)
        {
            base.Assign(soil);
            if (soil is DamSoil damSoil)
            {
                TrafficLoadDegreeOfConsolidation = damSoil.TrafficLoadDegreeOfConsolidation;
            }
        }
    }
}
