// Stand-in for DotSpatial.Topology: the geometry types the program uses. Each geometry keeps its own
// coordinates (the program moves them in place) and hands every spatial operation to NetTopologySuite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NetTopologySuite.Index.KdTree;
using Nts = NetTopologySuite.Geometries;

namespace DotSpatial.Topology
{
    public enum FeatureType { Unspecified, Point, Line, Polygon, MultiPoint }

    public class Coordinate
    {
        public Coordinate() { Z = double.NaN; }
        public Coordinate(double x, double y) { X = x; Y = y; Z = double.NaN; }
        public Coordinate(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Coordinate(Coordinate c) : this(c.X, c.Y, c.Z) { }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Distance(Coordinate other) => Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));
        public bool Equals2D(Coordinate other) => other != null && X == other.X && Y == other.Y;
        public override bool Equals(object obj) => Equals2D(obj as Coordinate);
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1})", X, Y);
        internal Nts.Coordinate ToNts() => new Nts.Coordinate(X, Y);
        internal static Coordinate FromNts(Nts.Coordinate c) => new Coordinate(c.X, c.Y);
    }

    public interface IEnvelope
    {
        double MinX { get; }
        double MinY { get; }
        double MaxX { get; }
        double MaxY { get; }
        /// <summary>Left side, as in DotSpatial.</summary>
        double X { get; }
        /// <summary>Top side (the maximum Y), as in DotSpatial.</summary>
        double Y { get; }
        double Width { get; }
        double Height { get; }
        bool IsNull { get; }
        Coordinate Minimum { get; }
        Coordinate Maximum { get; }
    }

    public class Envelope : IEnvelope
    {
        public Envelope() { IsNull = true; }
        public Envelope(double minX, double maxX, double minY, double maxY)
        {
            MinX = Math.Min(minX, maxX); MaxX = Math.Max(minX, maxX);
            MinY = Math.Min(minY, maxY); MaxY = Math.Max(minY, maxY);
        }
        public double MinX { get; }
        public double MinY { get; }
        public double MaxX { get; }
        public double MaxY { get; }
        public double X => MinX;
        public double Y => MaxY;
        public double Width => IsNull ? 0 : MaxX - MinX;
        public double Height => IsNull ? 0 : MaxY - MinY;
        public bool IsNull { get; }
        public Coordinate Minimum => new Coordinate(MinX, MinY);
        public Coordinate Maximum => new Coordinate(MaxX, MaxY);
        internal static IEnvelope FromNts(Nts.Envelope e) => e.IsNull ? new Envelope() : new Envelope(e.MinX, e.MaxX, e.MinY, e.MaxY);
    }

    public interface IBasicGeometry
    {
        IList<Coordinate> Coordinates { get; }
        string GeometryType { get; }
        FeatureType FeatureType { get; }
        IEnvelope Envelope { get; }
        int NumGeometries { get; }
        IBasicGeometry GetBasicGeometryN(int index);
    }

    public interface IGeometry : IBasicGeometry
    {
        IGeometry[] Geometries { get; }
        double Length { get; }
        double Area { get; }
        bool IsEmpty { get; }
        bool Intersects(IGeometry other);
        bool Contains(IGeometry other);
        IGeometry Intersection(IGeometry other);
        double Distance(IGeometry other);
    }

    public interface IPoint : IGeometry { double X { get; set; } double Y { get; set; } }
    public interface ILineString : IGeometry { }
    public interface ILinearRing : ILineString { }
    public interface IPolygon : IGeometry { ILinearRing Shell { get; } ILinearRing[] Holes { get; } }
    public interface IGeometryCollection : IGeometry { }
    public interface IMultiPoint : IGeometryCollection { }
    public interface IMultiLineString : IGeometryCollection { }
    public interface IMultiPolygon : IGeometryCollection { }

    public abstract class Geometry : IGeometry
    {
        private static readonly Nts.GeometryFactory factory = new Nts.GeometryFactory();

        public abstract IList<Coordinate> Coordinates { get; }
        public abstract string GeometryType { get; }
        public abstract FeatureType FeatureType { get; }
        public virtual IGeometry[] Geometries => new IGeometry[] { this };
        public int NumGeometries => Geometries.Length;
        public IBasicGeometry GetBasicGeometryN(int index) => Geometries[index];
        public IEnvelope Envelope => DotSpatial.Topology.Envelope.FromNts(ToNts().EnvelopeInternal);
        public double Length => ToNts().Length;
        public double Area => ToNts().Area;
        public bool IsEmpty => Coordinates.Count == 0;
        public bool Intersects(IGeometry other) => ToNts().Intersects(ToNts(other));
        public bool Contains(IGeometry other) => ToNts().Contains(ToNts(other));
        public IGeometry Intersection(IGeometry other) => FromNts(ToNts().Intersection(ToNts(other)));
        public double Distance(IGeometry other) => ToNts().Distance(ToNts(other));

        /// <summary>Nearest point of this geometry to the given coordinate.</summary>
        public Coordinate ClosestPoint(Coordinate c)
        {
            var points = NetTopologySuite.Operation.Distance.DistanceOp.NearestPoints(ToNts(), factory.CreatePoint(c.ToNts()));
            return Coordinate.FromNts(points[0]);
        }

        /// <summary>Well-known text, with the invariant culture; whole ordinates keep a decimal part ("4.0"),
        /// which callers' clean-up of trailing zeros expects.</summary>
        public override string ToString() =>
            System.Text.RegularExpressions.Regex.Replace(new NetTopologySuite.IO.WKTWriter().Write(ToNts()), @"(?<=[( ,])(-?\d+)(?=[ ,)])", "$1.0");

        protected internal abstract Nts.Geometry ToNts();

        internal static Nts.Geometry ToNts(IBasicGeometry g) => ((Geometry)g).ToNts();
        internal static Nts.GeometryFactory Factory => factory;
        internal static Nts.Coordinate[] ToNts(IEnumerable<Coordinate> cs) => cs.Select(c => c.ToNts()).ToArray();
        internal static List<Coordinate> FromNts(IEnumerable<Nts.Coordinate> cs) => cs.Select(Coordinate.FromNts).ToList();

        internal static IGeometry FromNts(Nts.Geometry g)
        {
            switch (g)
            {
                case Nts.Point p: return p.IsEmpty ? new GeometryCollection(new IGeometry[0]) : new Point(Coordinate.FromNts(p.Coordinate));
                case Nts.LinearRing r: return new LinearRing(FromNts(r.Coordinates));
                case Nts.LineString l: return new LineString(FromNts(l.Coordinates));
                case Nts.Polygon p: return new Polygon((LinearRing)FromNts(p.Shell), p.Holes.Select(h => (ILinearRing)FromNts(h)).ToArray());
                case Nts.MultiPoint mp: return new MultiPoint(mp.Geometries.Select(x => new Point(Coordinate.FromNts(x.Coordinate))));
                case Nts.MultiLineString ml: return new MultiLineString(ml.Geometries.Select(x => (ILineString)FromNts(x)).ToArray());
                case Nts.MultiPolygon mpo: return new MultiPolygon(mpo.Geometries.Select(x => (IPolygon)FromNts(x)).ToArray());
                case Nts.GeometryCollection gc: return new GeometryCollection(gc.Geometries.Select(FromNts).ToArray());
            }
            throw new NotSupportedException(g.GeometryType);
        }
    }

    public class Point : Geometry, IPoint
    {
        private readonly Coordinate coordinate;
        public Point(Coordinate coordinate) { this.coordinate = coordinate; }
        public Point(double x, double y) : this(new Coordinate(x, y)) { }
        public double X { get => coordinate.X; set => coordinate.X = value; }
        public double Y { get => coordinate.Y; set => coordinate.Y = value; }
        public override IList<Coordinate> Coordinates => new List<Coordinate> { coordinate };
        public override string GeometryType => "Point";
        public override FeatureType FeatureType => FeatureType.Point;
        protected internal override Nts.Geometry ToNts() => Factory.CreatePoint(coordinate.ToNts());
    }

    public class LineString : Geometry, ILineString
    {
        private readonly List<Coordinate> coordinates;
        public LineString(IEnumerable<Coordinate> coordinates) { this.coordinates = coordinates.ToList(); }
        public override IList<Coordinate> Coordinates => coordinates;
        public override string GeometryType => "LineString";
        public override FeatureType FeatureType => FeatureType.Line;
        protected internal override Nts.Geometry ToNts() => Factory.CreateLineString(ToNts(coordinates));
    }

    public class LinearRing : LineString, ILinearRing
    {
        public LinearRing(IEnumerable<Coordinate> coordinates) : base(Close(coordinates.ToList())) { }
        public override string GeometryType => "LinearRing";
        protected internal override Nts.Geometry ToNts() => Factory.CreateLinearRing(ToNts(Coordinates));

        private static List<Coordinate> Close(List<Coordinate> cs)
        {
            if (cs.Count > 0 && !cs[0].Equals2D(cs[cs.Count - 1]))
            {
                cs.Add(new Coordinate(cs[0]));
            }
            return cs;
        }
    }

    public class Polygon : Geometry, IPolygon
    {
        public Polygon(ILinearRing shell) : this(shell, new ILinearRing[0]) { }
        public Polygon(ILinearRing shell, ILinearRing[] holes) { Shell = shell; Holes = holes ?? new ILinearRing[0]; }
        public Polygon(IEnumerable<Coordinate> shell) : this(new LinearRing(shell)) { }
        public ILinearRing Shell { get; }
        public ILinearRing[] Holes { get; }
        public override IList<Coordinate> Coordinates => Shell.Coordinates.Concat(Holes.SelectMany(h => h.Coordinates)).ToList();
        public override string GeometryType => "Polygon";
        public override FeatureType FeatureType => FeatureType.Polygon;
        protected internal override Nts.Geometry ToNts() => Factory.CreatePolygon(
            (Nts.LinearRing)ToNts(Shell), Holes.Select(h => (Nts.LinearRing)ToNts(h)).ToArray());
    }

    public class GeometryCollection : Geometry, IGeometryCollection
    {
        private readonly IGeometry[] geometries;
        public GeometryCollection(IGeometry[] geometries) { this.geometries = geometries; }
        public override IGeometry[] Geometries => geometries;
        public override IList<Coordinate> Coordinates => geometries.SelectMany(g => g.Coordinates).ToList();
        public override string GeometryType => "GeometryCollection";
        public override FeatureType FeatureType => FeatureType.Unspecified;
        protected internal override Nts.Geometry ToNts() => Factory.CreateGeometryCollection(geometries.Select(ToNts).ToArray());
    }

    public class MultiPoint : GeometryCollection, IMultiPoint
    {
        public MultiPoint(IEnumerable<Coordinate> coordinates) : base(coordinates.Select(c => (IGeometry)new Point(c)).ToArray()) { }
        public MultiPoint(IEnumerable<IPoint> points) : base(points.Cast<IGeometry>().ToArray()) { }
        public override string GeometryType => "MultiPoint";
        public override FeatureType FeatureType => FeatureType.MultiPoint;
        protected internal override Nts.Geometry ToNts() => Factory.CreateMultiPoint(Geometries.Select(g => (Nts.Point)ToNts(g)).ToArray());
    }

    public class MultiLineString : GeometryCollection, IMultiLineString
    {
        public MultiLineString(ILineString[] lines) : base(lines) { }
        public override string GeometryType => "MultiLineString";
        public override FeatureType FeatureType => FeatureType.Line;
        protected internal override Nts.Geometry ToNts() => Factory.CreateMultiLineString(Geometries.Select(g => (Nts.LineString)ToNts(g)).ToArray());
    }

    public class MultiPolygon : GeometryCollection, IMultiPolygon
    {
        public MultiPolygon(IPolygon[] polygons) : base(polygons) { }
        public override string GeometryType => "MultiPolygon";
        public override FeatureType FeatureType => FeatureType.Polygon;
        protected internal override Nts.Geometry ToNts() => Factory.CreateMultiPolygon(Geometries.Select(g => (Nts.Polygon)ToNts(g)).ToArray());
    }
}

namespace DotSpatial.Topology.KDTree
{
    /// <summary>Nearest-neighbour search over 2D keys, on NetTopologySuite's KdTree.</summary>
    public class KdTree
    {
        private readonly NetTopologySuite.Index.KdTree.KdTree<object> tree = new NetTopologySuite.Index.KdTree.KdTree<object>();

        public KdTree(int dimensions)
        {
            // Keys must have exactly two dimensions in this stub, which throws for any other
            // count, unlike DotSpatial's KdTree, which takes keys of any fixed dimension count.
            if (dimensions != 2)
            {
                throw new NotSupportedException("Only 2-dimensional keys are supported.");
            }
        }

        /// <summary>
        /// Inserting a key that is already in the tree does not throw here: NetTopologySuite's
        /// KdTree merges it into the existing node, which keeps its first value. DotSpatial's
        /// KdTree throws a KeyDuplicateException instead.
        /// </summary>
        public void Insert(double[] key, object value) => tree.Insert(new Nts.Coordinate(key[0], key[1]), value);

        public object Nearest(double[] key) => tree.NearestNeighbor(new Nts.Coordinate(key[0], key[1]))?.Data;
    }
}
