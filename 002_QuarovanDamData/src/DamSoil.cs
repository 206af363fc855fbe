using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A soil of a dike as DAM uses it: the soil and how far it is consolidated under traffic
    /// load.
    /// </summary>
    public class DamSoil : Soil
    {
        private double? trafficLoadDegreeOfConsolidation;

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
        public double? TrafficLoadDegreeOfConsolidation { get => trafficLoadDegreeOfConsolidation; set { DataEventPublisher.BeforeChange(this, nameof(TrafficLoadDegreeOfConsolidation)); trafficLoadDegreeOfConsolidation = value; DataEventPublisher.AfterChange(this, nameof(TrafficLoadDegreeOfConsolidation)); } }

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
