/*
 * Holds the result of a single-circle sliding calculation: the circle's center and radius, plus
 * the driving and resisting moments split into load, earthquake, soil, water, nail and geotextile
 * parts. The values are stored as given, and no member sums or checks the others.
 */
using System.Collections.Generic;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    public class SlidingCircleMinimumSafetyCurve : MinimumSafetyCurveBase
    {
        public Point2D Center { get; set; }
        public double Radius { get; set; }
        
        public double DrivingMoment { get; set; }
        public double LoadMoment { get; set; }
        public double EarthquakeMoment { get; set; }
        public double HorizontalEarthquakeMoment { get; set; }
        public double VerticalEarthquakeMoment { get; set; }
        public double FreeWaterEarthquakeMoment { get; set; }
        public double ResistingMoment { get; set; }
        public double NonIteratedResistingMoment { get; set; }
        public double SoilMoment { get; set; }
        public double WaterMoment { get; set; }
        public double NailMoment { get; set; }
        public IList<NailOutput> Nails { get; set; }
        public double GeoTextileMoment { get; set; }
    }
}
