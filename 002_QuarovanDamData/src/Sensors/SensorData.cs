using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// The sensor configuration of a project: all sensors, groups and sensor locations.
    /// </summary>
    public class SensorData
    {
        public List<Sensor> Sensors { get; set; } = new List<Sensor>();
        public List<Group> SensorGroups { get; set; } = new List<Group>();
        public List<SensorLocation> SensorLocations { get; set; } = new List<SensorLocation>();

        public IEnumerable<Group> GetGroups()
        {
            return SensorGroups;
        }

        /// <summary>
        /// Lets every group choose from all sensors of the project.
        /// </summary>
        public void UpdatePickSensorsForGroups()
        {
            foreach (var group in SensorGroups)
            {
                group.PickSensors = Sensors.ToList();
            }
        }
    }
}
