using System.Xml.Serialization;

namespace Quarovan.Dam.Data
{
    public partial class LocationJob
    {
        /// <summary>
        /// The water levels at the location in time (operational projects); null when none is
        /// assigned.
        /// </summary>
        [XmlIgnore]
        public TimeSerie WaterLevelTimeSerie { get; set; }
    }
}
