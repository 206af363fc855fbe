namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Values of a location that a stability project is made with, beside the MStab parameters.
    /// </summary>
    public class StabilityProjectParameterValues
    {
        /// <summary>The traffic load on the crest (kN/m2), between the traffic load points of the surface line.</summary>
        public double TrafficLoad { get; set; }
    }
}
