namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// Where an input of the PL-lines at a sensor location comes from: not used, the location's
    /// own value, or the reading of a sensor.
    /// </summary>
    public enum DataSourceTypeSensors
    {
        Ignore,
        Location,
        Sensor
    }
}
