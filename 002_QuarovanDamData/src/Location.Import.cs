using System.ComponentModel;
using Quarovan.Dam.Data.Sensors;

namespace Quarovan.Dam.Data
{
    public partial class Location
    {
        private SensorLocation sensorData;

        /// <summary>
        /// The sensor data of the location (projects with sensors); null without.
        /// </summary>
        [Browsable(false)]
        public SensorLocation SensorData
        {
            get => sensorData;
            set
            {
                sensorData = value;
                if (value != null)
                {
                    value.Location = this;
                }
            }
        }

        /// <summary>
        /// Gives the location new sensor data: an empty group, all inputs from the location.
        /// </summary>
        public void AddNewSensorData()
        {
            SensorData = new SensorFactory().CreateSensorLocation(this);
        }
    }
}
