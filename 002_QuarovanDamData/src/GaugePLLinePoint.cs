namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A point of a gauge PL-line: a location in local XZ coordinates and the names of the gauges
    /// whose readings give its X (GaugeIDX) and its Z (GaugeIDZ).
    /// </summary>
    public class GaugePLLinePoint : PLLinePoint
    {
        public GaugePLLinePoint(double x, double z, string gaugeIDX, string gaugeIDZ) : base(x, z)
        {
            GaugeIDX = gaugeIDX;
            GaugeIDZ = gaugeIDZ;
        }

        public string GaugeIDX { get; set; }

        public string GaugeIDZ { get; set; }
    }
}
