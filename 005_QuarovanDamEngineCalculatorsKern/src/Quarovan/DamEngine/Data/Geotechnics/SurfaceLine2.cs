using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Data.Geometry;

namespace Quarovan.DamEngine.Data.Geotechnics
{
    /// <summary>
    /// A point of a surface line with its kind (None for a plain geometry point).
    /// </summary>
    public class CharacteristicPoint
    {
        public Point2D Point { get; set; }

        public CharacteristicPointType CharacteristicPointType { get; set; }
    }

    /// <summary>
    /// The points of a surface line in order of X, each with its kind.
    /// </summary>
    public class CharacteristicPointSet : List<CharacteristicPoint>
    {
        /// <summary>
        /// The point of the given kind, or null when the surface line has none.
        /// </summary>
        public Point2D GetPoint2D(CharacteristicPointType type)
        {
            return this.FirstOrDefault(p => p.CharacteristicPointType == type)?.Point;
        }
    }

    /// <summary>
    /// The surface of a dike cross section: a polyline with characteristic points.
    /// </summary>
    public class SurfaceLine2
    {
        public string Name { get; set; }

        public CharacteristicPointSet CharacteristicPoints { get; } = new CharacteristicPointSet();

        /// <summary>
        /// The geometry points (one per X, in order of X), shared with the characteristic points.
        /// </summary>
        public List<Point2D> Points
        {
            get
            {
                return CharacteristicPoints.Select(p => p.Point).Distinct().OrderBy(p => p.X).ToList();
            }
        }

        /// <summary>
        /// Level of the surface at x, linearly interpolated; beyond the ends the end level.
        /// </summary>
        public double GetZatX(double x)
        {
            var points = Points;
            if (x <= points[0].X)
            {
                return points[0].Z;
            }
            for (var i = 1; i < points.Count; i++)
            {
                if (x <= points[i].X)
                {
                    var p1 = points[i - 1];
                    var p2 = points[i];
                    return Math.Abs(p2.X - p1.X) < 1e-9 ? p2.Z : p1.Z + (x - p1.X) * (p2.Z - p1.Z) / (p2.X - p1.X);
                }
            }
            return points[points.Count - 1].Z;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
