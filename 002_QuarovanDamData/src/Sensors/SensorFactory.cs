namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// Makes the sensor data of a location.
    /// </summary>
    public class SensorFactory
    {
        /// <summary>
        /// A sensor location of the location with an empty group, all inputs from the location.
        /// </summary>
        public SensorLocation CreateSensorLocation(Location location)
        {
            return new SensorLocation
            {
                Location = location,
                Group = new Group(),
                PL1WaterLevelAtRiver = DataSourceTypeSensors.Location,
                PL1WaterLevelAtPolder = DataSourceTypeSensors.Location,
                PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Location,
                PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Location,
                PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Location,
                PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Location,
                PL3 = DataSourceTypeSensors.Location,
                PL4 = DataSourceTypeSensors.Location
            };
        }
    }
}
