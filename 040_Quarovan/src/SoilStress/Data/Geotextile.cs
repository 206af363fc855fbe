/*
 * A geotextile as a line with fresh begin and end points, plus effective tensile strength and
 * reduction-zone length.
 */
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.SoilStress.Data
{
    public class Geotextile : Line
    {
        public Geotextile()
        {
            BeginPoint = new Point2D();
            EndPoint = new Point2D();
        }

        public double EffectiveTensileStrength { get; set; }

        public double LengthOfReductionZone { get; set; }
    }
}
