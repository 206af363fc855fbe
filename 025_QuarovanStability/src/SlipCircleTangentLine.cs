using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard.Units;

namespace Quarovan.Stability
{
    /// <summary>
    /// One tangent line height. Sorting puts the highest line first.
    /// </summary>
    public class TangentLine : IComparable<TangentLine>
    {
        public TangentLine()
        {
        }

        public TangentLine(double height)
        {
            Height = height;
        }

        [Unit(UnitType.Length)]
        public double Height { get; set; }

        public int CompareTo(TangentLine other)
        {
            return -Height.CompareTo(other.Height);
        }

        public override string ToString()
        {
            return Height.ToString("F3");
        }
    }

    /// <summary>
    /// The horizontal tangent lines of the slip circles: TangentLineNumber lines from
    /// TangentLineZTop down to TangentLineZBottom, over the X range the owner gives. With
    /// AutomaticAtBoundaries, UpdateBoundaries puts lines at the layer boundaries of the soil profile
    /// in the middle of that range, no further apart than MaxSpacingBetweenBoundaries.
    /// </summary>
    public class SlipCircleTangentLine : GeometryObject, IDisposable
    {
        [Unit(UnitType.Length)]
        public double TangentLineZTop { get; set; }

        [Unit(UnitType.Length)]
        public double TangentLineZBottom { get; set; }

        public int TangentLineNumber { get; set; } = 1;

        public bool AutomaticAtBoundaries { get; set; }

        [Unit(UnitType.Length)]
        public double MaxSpacingBetweenBoundaries { get; set; } = 1.0;

        [XmlIgnore]
        public List<TangentLine> BoundaryHeights { get; set; } = new List<TangentLine>();

        [XmlIgnore]
        public ITangentLinesBoundaries TangentLinesBoundaries { get; set; }

        [XmlIgnore]
        public StabilityModel StabilityModel { get; set; }

        /// <summary>
        /// Fills BoundaryHeights with the layer boundaries below the surface of the 1D profile at
        /// the middle of the X range, adding heights in between where two boundaries are more than
        /// MaxSpacingBetweenBoundaries apart; the top (the surface) is left out. Example: boundaries
        /// 0, -3 and -4 with spacing 1 give -1, -2, -3 and -4.
        /// </summary>
        public void UpdateBoundaries()
        {
            BoundaryHeights.Clear();
            if (!AutomaticAtBoundaries || StabilityModel?.SoilProfile == null || TangentLinesBoundaries == null)
            {
                return;
            }
            var profile = StabilityModel.SoilProfile.GetSoilProfile1D(
                (TangentLinesBoundaries.XLeft + TangentLinesBoundaries.XRight) / 2);
            if (profile == null || profile.Layers.Count == 0)
            {
                return;
            }
            var levels = profile.Layers.Select(l => l.TopLevel).Concat(new[] { profile.BottomLevel })
                                .Distinct().OrderByDescending(z => z).ToList();
            for (int i = 1; i < levels.Count; i++)
            {
                double upper = levels[i - 1];
                int steps = MaxSpacingBetweenBoundaries > 0
                    ? (int) Math.Ceiling((upper - levels[i]) / MaxSpacingBetweenBoundaries - 1e-9)
                    : 1;
                for (int j = 1; j <= steps; j++)
                {
                    BoundaryHeights.Add(new TangentLine(upper - j * (upper - levels[i]) / steps));
                }
            }
            BoundaryHeights.Sort();
        }

        public override GeometryBounds GetGeometryBounds()
        {
            double left = TangentLinesBoundaries?.XLeft ?? 0;
            double right = TangentLinesBoundaries?.XRight ?? 0;
            return new GeometryBounds(left, right, TangentLineZBottom, TangentLineZTop);
        }

        public void Dispose()
        {
            TangentLinesBoundaries = null;
            StabilityModel = null;
        }
    }
}
