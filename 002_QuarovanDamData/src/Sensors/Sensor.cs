namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// A sensor (e.g. a water pressure gauge) of a sensor location, at a local x and depth.
    /// </summary>
    public class Sensor
    {
        public int ID { get; set; } = -1;
        public string Name { get; set; }
        public double RelativeLocation { get; set; }
        public double Depth { get; set; }
        public double XRd { get; set; }
        public double YRd { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
