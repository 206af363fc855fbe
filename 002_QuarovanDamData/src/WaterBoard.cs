using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A water board: its dikes and segments.
    /// </summary>
    public class WaterBoard : IDisposable
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";

        public List<Dike> Dikes { get; } = new List<Dike>();
        public List<Segment> Segments { get; } = new List<Segment>();

        /// <summary>
        /// The file with the water level time series (operational projects).
        /// </summary>
        public string WaterLevelTimeSeriesFileName { get; set; }

        /// <summary>
        /// The locations of all dikes.
        /// </summary>
        [XmlIgnore]
        public List<Location> Locations => Dikes.SelectMany(d => d.Locations).ToList();

        [XmlIgnore]
        public int NumberOfDikes => Dikes.Count;

        public override string ToString()
        {
            return Name;
        }

        public void Dispose()
        {
            foreach (var dike in Dikes)
            {
                dike.Dispose();
            }
        }
    }
}
