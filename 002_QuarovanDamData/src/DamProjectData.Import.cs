using System.Linq;
using Quarovan.Dam.Data.Sensors;

namespace Quarovan.Dam.Data
{
    public partial class DamProjectData
    {
        /// <summary>
        /// The sensor configuration of the project (projects with sensors); null without.
        /// </summary>
        public SensorData SensorData { get; set; }

        /// <summary>
        /// Collects the sensor data of the dike's locations into the project's: the sensor
        /// locations, their groups and the sensors of those groups.
        /// </summary>
        public void FillOverallSensorData()
        {
            var sensorLocations = Locations.Where(l => l.SensorData != null).Select(l => l.SensorData).ToList();
            SensorData = new SensorData
            {
                SensorLocations = sensorLocations,
                SensorGroups = sensorLocations.Where(s => s.Group != null).Select(s => s.Group).Distinct().ToList(),
            };
            SensorData.Sensors = SensorData.SensorGroups.SelectMany(g => g.Selection).Distinct().OrderBy(s => s.ID).ToList();
            SensorData.UpdatePickSensorsForGroups();
        }
    }
}
