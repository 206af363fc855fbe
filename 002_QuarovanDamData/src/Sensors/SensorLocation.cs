using System;
using System.Collections.Generic;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// The sensor setup of a location: the group of sensors read there.
    /// </summary>
    public class SensorLocation
    {
        /// <summary>
        /// Gives the groups a sensor location may choose from (those of the current project).
        /// </summary>
        public static Func<IEnumerable<Group>> GetGroups { get; set; }

        public Location Location { get; set; }
        public Group Group { get; set; }

        public string LocationName => Location?.Name;
    }
}
