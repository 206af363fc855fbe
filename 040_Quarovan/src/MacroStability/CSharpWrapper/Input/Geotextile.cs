namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Geotextile: Adds an extra factor of safety. The Geotextile is used to strengthen dikes. 
    /// Geofabric between clay transitions is placed at each intersection between the clay pockets.
    /// </summary>
    /// <remarks>Normally the surface line is transformed to the left. If this is not possible (because that the left end of the surface line is not horizontal), 
    /// the left end of the surface line influences the location of the slip circle. If left end of the surface line lies above the stability line, there is no influence, 
    /// otherwise the influence will be more and more.</remarks>
    public class Geotextile
    {
        /// <summary>
        /// The left start of the <see cref="Geotextile"/>. Note: It cannot intersect the surfaceline
        /// </summary>
        public Point2D BeginPoint { get; set; }

        /// <summary>
        /// The right end of the <see cref="Geotextile"/>.
        /// </summary>
        public Point2D EndPoint { get; set; }

        /// <summary>
        /// The tensile strength of the Geotextile of the <see cref="Geotextile"/>.
        /// </summary>
        public double EffectiveTensileStrength { get; set; }

        /// <summary>
        /// Part of geotextile material that is not effective anymore because it has a small horizontal component between 
        /// the normal of the slip circle and the normal of the tensile stress.
        /// </summary>
        public double LengthOfReductionZone { get; set; }
    }
}
