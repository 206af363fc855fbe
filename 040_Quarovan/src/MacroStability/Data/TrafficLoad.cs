namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// A traffic load: a pressure (kPa) on the surface from XStart to XEnd, spread into the soil
    /// under the distribution angle (degrees).
    /// </summary>
    public class TrafficLoad
    {
        public double Pressure { get; set; }

        public double XStart { get; set; }

        public double XEnd { get; set; }

        public double DistributionAngle { get; set; }
    }
}
