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

        /// <summary>
        /// The points as a polyline.
        /// </summary>
        public GeometryPointString Geometry
        {
            get { return new GeometryPointString(this.Select(p => p.Point).Distinct()); }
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
        /// The surface as a polyline.
        /// </summary>
        public GeometryPointString Geometry
        {
            get { return CharacteristicPoints.Geometry; }
        }

        /// <summary>
        /// Level of the surface at x, linearly interpolated; beyond the ends the end level.
        /// </summary>
        public double GetZatX(double x)
        {
            return Geometry.GetZatX(x);
        }

        /// <summary>
        /// The limit point for a shoulder design: the top of the inner shoulder, else the inner dike
        /// toe; null when the line has neither.
        /// </summary>
        public GeometryPoint GetLimitPointForShoulderDesign()
        {
            var point = CharacteristicPoints.GetPoint2D(CharacteristicPointType.ShoulderTopInside) ??
                        CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeToeAtPolder);
            return point == null ? null : new GeometryPoint(point.X, point.Z);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
