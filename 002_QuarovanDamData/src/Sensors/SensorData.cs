using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// The sensors of a project, their groups and the locations that read them.
    /// </summary>
    public class SensorData
    {
        public List<Sensor> Sensors { get; } = new List<Sensor>();
        public List<Group> SensorGroups { get; } = new List<Group>();
        public List<SensorLocation> SensorLocations { get; } = new List<SensorLocation>();

        public int SensorCount => Sensors.Count;

        public IEnumerable<Group> GetGroups()
        {
            return SensorGroups;
        }

        /// <summary>
        /// Every group may pick from the sensors it does not hold yet.
        /// </summary>
        public void UpdatePickSensorsForGroups()
        {
            foreach (var group in SensorGroups)
            {
                group.PickSensors = Sensors.Where(s => !group.Sensors.Contains(s)).ToList();
            }
        }
    }
}
