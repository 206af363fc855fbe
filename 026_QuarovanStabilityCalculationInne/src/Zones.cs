/*
 * Zone constants plus a static inclusive bounding-box test, which TZones uses to accept circle
 * intersections on rest-profile segments.
 */
using Quarovan.Mathematics;
using System;
using System.Linq;

namespace Quarovan.Stability.Calculation.Inner
{
    public class Zones
    {
        public const double CMinRoadWidth = 0.5;

        /// <summary>
        /// All borders are inclusive, so endpoints and points on box edges count as between.
        /// </summary>
        public static bool PointBetweenPoints(double AX1, double AY1, double AX2, double AY2, double AXS, double AYS)
        {
            bool result = ((AXS >= Math.Min(AX1, AX2)) && (AXS <= Math.Max(AX1, AX2)) && (AYS >= Math.Min(AY1, AY2)) && (AYS <= Math.Max(AY1, AY2)));
            return result;
        }


    }
}
