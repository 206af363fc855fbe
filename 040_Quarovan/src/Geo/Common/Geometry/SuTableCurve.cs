using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Undrained shear strength (su) as a function of the effective stress.
    /// </summary>
    public class SuTableCurve
    {
        public List<SuTablePoint> SuTablePoints { get; } = new List<SuTablePoint>();

        /// <summary>
        /// Makes this curve a copy of <paramref name="suTableCurve"/>.
        /// </summary>
        public void Assign(SuTableCurve suTableCurve)
        {
            SuTablePoints.Clear();
            SuTablePoints.AddRange(suTableCurve.SuTablePoints.Select(p => new SuTablePoint { EffectiveStress = p.EffectiveStress, Su = p.Su }));
        }

        public bool ContainsNegatives()
        {
            return SuTablePoints.Any(p => p.EffectiveStress < 0 || p.Su < 0);
        }

        public bool ContainsEffectiveStressThatAreOnlyZeros()
        {
            return SuTablePoints.All(p => p.EffectiveStress.Equals(0d));
        }

        public bool EffectiveStressValuesAreNotStrictlyAscending()
        {
            for (int i = 1; i < SuTablePoints.Count; i++)
            {
                if (SuTablePoints[i].EffectiveStress <= SuTablePoints[i - 1].EffectiveStress)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Su at the given effective stress, interpolated linearly between the points; beyond the last point the
        /// line through the last two points is extended, below the first point the first su holds.
        /// </summary>
        public double DetermineSuValueForGivenEffectiveStress(double effectiveStress)
        {
            List<SuTablePoint> points = SuTablePoints;
            if (points.Count == 1 || effectiveStress <= points[0].EffectiveStress)
            {
                return points[0].Su;
            }
            int i = 1;
            while (i < points.Count - 1 && effectiveStress > points[i].EffectiveStress)
            {
                i++;
            }
            SuTablePoint a = points[i - 1], b = points[i];
            return a.Su + (effectiveStress - a.EffectiveStress) / (b.EffectiveStress - a.EffectiveStress) * (b.Su - a.Su);
        }
    }

    /// <summary>
    /// A point of a <see cref="SuTableCurve"/>.
    /// </summary>
    public class SuTablePoint
    {
        public double EffectiveStress { get; set; }

        public double Su { get; set; }
    }
}
