using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The results of a scenario's non-water-retaining object calculation (AdaptNWO), one per
    /// position of the object and soil profile.
    /// </summary>
    public partial class Scenario
    {
        [Browsable(false)]
        [XmlIgnore]
        public List<NonWaterRetainingObjectResults> NwoResults { get; } = new List<NonWaterRetainingObjectResults>();
    }

    /// <summary>
    /// The stability result of a non-water-retaining object placed at LocationXrdStart, for a soil
    /// profile.
    /// </summary>
    public class NonWaterRetainingObjectResults
    {
        public string NwoId { get; set; }
        public double LocationXrdStart { get; set; }
        public SoilGeometryProbability SoilProfileProbability { get; set; }
        public MStabResults MStabResults { get; set; }
    }
}
