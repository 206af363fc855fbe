using Quarovan.Geo.Common.Geometry;

namespace Quarovan.SoilStress.Data
{
    /// <summary>
    /// Geotextile line 
    /// </summary>
    public class Geotextile : Line
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Geotextile()
        {
            // Both end points start at the origin, so a new geotextile has zero length until it is
            // placed.
            BeginPoint = new Point2D();
            EndPoint = new Point2D();
        }
        /// <summary>
        /// the effective tensile strength of the geotextile
        /// </summary>
        /// <unit ref="kN/m" />
        public double EffectiveTensileStrength { get; set; }
        /// <summary>
        /// Length of slope reduction
        /// </summary>
        public double LengthOfReductionZone { get; set; }
    }
}
