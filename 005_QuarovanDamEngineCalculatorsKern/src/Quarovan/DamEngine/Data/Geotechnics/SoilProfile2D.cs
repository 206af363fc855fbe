using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Data.Geometry;

namespace Quarovan.DamEngine.Data.Geotechnics
{
    /// <summary>
    /// An area of one soil in a 2D profile: a closed polygon (its outer loop, without repeating
    /// the first point).
    /// </summary>
    public class SoilLayer2D
    {
        public Soil Soil { get; set; }

        public bool IsAquifer { get; set; }

        public List<Point2D> OuterLoop { get; } = new List<Point2D>();
    }

    /// <summary>
    /// A soil profile in the cross section: areas of soil; the geometry holds their points.
    /// </summary>
    public class SoilProfile2D
    {
        public string Name { get; set; }

        public GeometryData Geometry { get; } = new GeometryData();

        public List<SoilLayer2D> Surfaces { get; } = new List<SoilLayer2D>();

        /// <summary>
        /// The soil column at x: a layer for each stretch where the vertical at x runs through an
        /// area (an edge counts where one end lies at or left of x and the other right of it), from
        /// the top down; the bottom is that of the lowest area.
        /// </summary>
        public SoilProfile1D GetSoilProfile1D(double x)
        {
            var soilProfile = new SoilProfile1D { Name = Name };
            var bottom = double.MaxValue;
            foreach (var surface in Surfaces)
            {
                var levels = GetCrossings(surface.OuterLoop, x);
                for (var i = 0; i + 1 < levels.Count; i += 2)
                {
                    soilProfile.Layers.Add(new SoilLayer1D { Name = surface.Soil?.Name, Soil = surface.Soil, IsAquifer = surface.IsAquifer, TopLevel = levels[i + 1] });
                    bottom = System.Math.Min(bottom, levels[i]);
                }
            }
            soilProfile.BottomLevel = soilProfile.Layers.Count > 0 ? bottom : Geometry.Bottom;
            soilProfile.SortLayers();
            return soilProfile;
        }

        /// <summary>
        /// The levels (ascending) where the vertical at x crosses the edges of a polygon.
        /// </summary>
        internal static List<double> GetCrossings(List<Point2D> loop, double x)
        {
            var levels = new List<double>();
            for (var i = 0; i < loop.Count; i++)
            {
                var p1 = loop[i];
                var p2 = loop[(i + 1) % loop.Count];
                if (p1.X <= x != p2.X <= x)
                {
                    levels.Add(p1.Z + (x - p1.X) * (p2.Z - p1.Z) / (p2.X - p1.X));
                }
            }
            return levels.OrderBy(z => z).ToList();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
