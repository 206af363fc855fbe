namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The result of a zone of a stability calculation: its safety factor and the x where the
    /// slip circle enters and leaves the surface.
    /// </summary>
    public struct MStabResultsSingleZone
    {
        public double safetyFactor;
        public double circleSurfacePointLeftXCoordinate;
        public double circleSurfacePointRightXCoordinate;
    }

    /// <summary>
    /// The results of a stability calculation: the first zone, and the second zone when the
    /// calculation had zones (zone plot on) and found one.
    /// </summary>
    public struct MStabResults
    {
        public MStabResultsSingleZone zone1;
        public MStabResultsSingleZone? zone2;
        public string CalculationName { get; set; }
    }
}
