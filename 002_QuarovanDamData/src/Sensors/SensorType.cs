namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// What a sensor measures: the head of a PL-line, the river water level or the polder level.
    /// </summary>
    public enum SensorType
    {
        PlLine,
        WaterLevel,
        PolderLevel
    }
}
