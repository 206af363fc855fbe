// Stand-in for DotSpatial.Data: extents, features with attribute rows, feature sets that read and
// write shapefiles (through NetTopologySuite.IO.Esri.Shapefile) and ESRI ASCII grid rasters.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using DotSpatial.Projections;
using DotSpatial.Topology;
using NetTopologySuite.IO.Esri;
using Nts = NetTopologySuite.Geometries;

namespace DotSpatial.Data
{
    /// <summary>A rectangle in map units; an empty extent has NaN bounds.</summary>
    public class Extent : ICloneable
    {
        /// <summary>
        /// Models map extents, where NaN bounds mean empty, and feature sets that pair each feature
        /// with a row of one DataTable. The feature list gives an inserted feature a new row unless
        /// it already has one from this table, removes that row on removal, clears the cached
        /// extent and counts each change. Open reads a shapefile's geometries at once but holds the
        /// attribute values until FillAttributes adds the columns, typed from each field's first
        /// non-null value or as string, and fills the rows; SaveAs calls it first and writes only
        /// columns of plain types. Reproject moves each distinct coordinate object once, in place.
        /// </summary>
        public Extent() { MinX = MinY = MaxX = MaxY = double.NaN; }
        public Extent(double minX, double minY, double maxX, double maxY) { MinX = minX; MinY = minY; MaxX = maxX; MaxY = maxY; }
        /// <summary>From { minX, minY, maxX, maxY }.</summary>
        public Extent(double[] xyxy) : this(xyxy[0], xyxy[1], xyxy[2], xyxy[3]) { }
        public Extent(IEnvelope envelope) : this(envelope.MinX, envelope.MinY, envelope.MaxX, envelope.MaxY) { }

        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MaxX { get; set; }
        public double MaxY { get; set; }
        public double X => MinX;
        public double Y => MaxY;
        public double Width => MaxX - MinX;
        public double Height => MaxY - MinY;
        public Coordinate Center => new Coordinate((MinX + MaxX) / 2, (MinY + MaxY) / 2);
        public bool IsEmpty() => double.IsNaN(MinX) || double.IsNaN(MinY);

        public void ExpandToInclude(double x, double y)
        {
            if (IsEmpty()) { MinX = MaxX = x; MinY = MaxY = y; return; }
            MinX = Math.Min(MinX, x); MaxX = Math.Max(MaxX, x);
            MinY = Math.Min(MinY, y); MaxY = Math.Max(MaxY, y);
        }

        public void ExpandToInclude(Extent other)
        {
            if (other == null || other.IsEmpty()) return;
            ExpandToInclude(other.MinX, other.MinY);
            ExpandToInclude(other.MaxX, other.MaxY);
        }

        public void ExpandBy(double distance) => ExpandBy(distance, distance);

        public void ExpandBy(double dx, double dy) { MinX -= dx; MaxX += dx; MinY -= dy; MaxY += dy; }

        public bool Contains(IEnvelope e) => !e.IsNull && e.MinX >= MinX && e.MaxX <= MaxX && e.MinY >= MinY && e.MaxY <= MaxY;
        public bool Contains(Extent e) => e.MinX >= MinX && e.MaxX <= MaxX && e.MinY >= MinY && e.MaxY <= MaxY;
        public bool Intersects(Extent e) => !(e.MinX > MaxX || e.MaxX < MinX || e.MinY > MaxY || e.MaxY < MinY);
        public IEnvelope ToEnvelope() => IsEmpty() ? new Envelope() : new Envelope(MinX, MaxX, MinY, MaxY);
        public object Clone() => new Extent(MinX, MinY, MaxX, MaxY);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "[{0}, {1}] - [{2}, {3}]", MinX, MinY, MaxX, MaxY);

        internal Nts.Geometry ToNts() => Geometry.Factory.ToGeometry(new Nts.Envelope(MinX, MaxX, MinY, MaxY));
    }

    public interface IFeature : IBasicGeometry
    {
        IBasicGeometry BasicGeometry { get; set; }
        DataRow DataRow { get; set; }
        IFeatureSet ParentFeatureSet { get; set; }
        bool Intersects(IFeature other);
        IFeature Intersection(IFeature other);
        double Distance(IFeature other);
    }

    public class Feature : IFeature
    {
        public Feature(IBasicGeometry geometry) { BasicGeometry = geometry; }
        public Feature(Coordinate coordinate) : this(new Topology.Point(coordinate)) { }

        public Feature(FeatureType featureType, IEnumerable<Coordinate> coordinates)
        {
            switch (featureType)
            {
                case FeatureType.Point: BasicGeometry = new Topology.Point(coordinates.First()); break;
                case FeatureType.Line: BasicGeometry = new LineString(coordinates); break;
                case FeatureType.Polygon: BasicGeometry = new Polygon(coordinates); break;
                case FeatureType.MultiPoint: BasicGeometry = new MultiPoint(coordinates); break;
                default: throw new NotSupportedException(featureType.ToString());
            }
        }

        public IBasicGeometry BasicGeometry { get; set; }
        public DataRow DataRow { get; set; }
        public IFeatureSet ParentFeatureSet { get; set; }
        public IList<Coordinate> Coordinates => BasicGeometry.Coordinates;
        public string GeometryType => BasicGeometry.GeometryType;
        public FeatureType FeatureType => BasicGeometry.FeatureType;
        public IEnvelope Envelope => BasicGeometry.Envelope;
        public int NumGeometries => BasicGeometry.NumGeometries;
        public IBasicGeometry GetBasicGeometryN(int index) => BasicGeometry.GetBasicGeometryN(index);
        public bool Intersects(IFeature other) => Geometry.ToNts(BasicGeometry).Intersects(Geometry.ToNts(other.BasicGeometry));
        public IFeature Intersection(IFeature other) => new Feature(((IGeometry)BasicGeometry).Intersection((IGeometry)other.BasicGeometry));
        public double Distance(IFeature other) => ((IGeometry)BasicGeometry).Distance((IGeometry)other.BasicGeometry);
        public override string ToString() => BasicGeometry.ToString();
    }

    public interface IFeatureList : IList<IFeature> { }

    /// <summary>The features of a set; adding and removing keeps the attribute rows in step.</summary>
    public class FeatureList : Collection<IFeature>, IFeatureList
    {
        private readonly FeatureSet owner;
        internal FeatureList(FeatureSet owner) { this.owner = owner; }

        protected override void InsertItem(int index, IFeature item)
        {
            item.ParentFeatureSet = owner;
            if (item.DataRow == null || item.DataRow.Table != owner.DataTable)
            {
                DataRow row = owner.DataTable.NewRow();
                owner.DataTable.Rows.InsertAt(row, index);
                item.DataRow = row;
            }
            if (owner.FeatureType == FeatureType.Unspecified)
            {
                owner.FeatureType = item.FeatureType;
            }
            base.InsertItem(index, item);
            owner.InvalidateExtent();
            owner.Version++;
        }

        protected override void RemoveItem(int index)
        {
            DataRow row = this[index].DataRow;
            if (row != null && row.Table == owner.DataTable && row.RowState != DataRowState.Detached)
            {
                owner.DataTable.Rows.Remove(row);
            }
            base.RemoveItem(index);
            owner.InvalidateExtent();
            owner.Version++;
        }

        protected override void ClearItems()
        {
            owner.DataTable.Rows.Clear();
            base.ClearItems();
            owner.InvalidateExtent();
            owner.Version++;
        }
    }

    public interface IAttributeSource
    {
        DataColumn GetColumn(string name);
    }

    public interface IDataSet
    {
        string Name { get; set; }
        string Filename { get; set; }
        Extent Extent { get; }
        ProjectionInfo Projection { get; set; }
        bool CanReproject { get; }
        void Reproject(ProjectionInfo targetProjection);
    }

    public interface IFeatureSet : IDataSet, IAttributeSource
    {
        IFeatureList Features { get; }
        DataTable DataTable { get; }
        FeatureType FeatureType { get; set; }
        string ProjectionString { get; }
        string TypeName { get; set; }
        IFeature AddFeature(IBasicGeometry geometry);
        void AddFid();
        void FillAttributes();
        void InitializeVertices();
        List<IFeature> Select(Extent region);
        void SaveAs(string fileName, bool overwrite);
    }

    public class FeatureSet : IFeatureSet
    {
        private Extent extent;
        private List<object[]> pendingAttributes;
        private List<(string Name, Type Type)> pendingColumns;

        public FeatureSet()
        {
            Features = new FeatureList(this);
        }

        public FeatureSet(FeatureType featureType) : this()
        {
            FeatureType = featureType;
        }

        public IFeatureList Features { get; }
        public DataTable DataTable { get; } = new DataTable();
        public FeatureType FeatureType { get; set; }
        public string Name { get; set; }
        public string Filename { get; set; }
        public string TypeName { get; set; }
        public ProjectionInfo Projection { get; set; }
        public string ProjectionString => Projection?.ToEsriString();
        public bool CanReproject => Projection != null;

        /// <summary>Bounds of all features, kept until the features change.</summary>
        public Extent Extent
        {
            get
            {
                if (extent == null)
                {
                    extent = new Extent();
                    foreach (IFeature feature in Features)
                    {
                        foreach (Coordinate c in feature.Coordinates)
                        {
                            extent.ExpandToInclude(c.X, c.Y);
                        }
                    }
                }
                return extent;
            }
        }

        internal void InvalidateExtent() => extent = null;

        /// <summary>Counts the changes to the list of features.</summary>
        internal int Version { get; set; }

        public void InitializeVertices() => InvalidateExtent();

        public IFeature AddFeature(IBasicGeometry geometry)
        {
            IFeature feature = geometry as IFeature ?? new Feature(geometry);
            Features.Add(feature);
            return feature;
        }

        public void AddFid()
        {
            if (!DataTable.Columns.Contains("FID"))
            {
                DataTable.Columns.Add("FID", typeof(int));
            }
            for (int i = 0; i < Features.Count; i++)
            {
                Features[i].DataRow["FID"] = i;
            }
        }

        public DataColumn GetColumn(string name) => DataTable.Columns.Contains(name) ? DataTable.Columns[name] : null;

        public virtual List<IFeature> Select(Extent region)
        {
            Nts.Geometry box = region.ToNts();
            return Features.Where(f => box.Intersects(Geometry.ToNts(f.BasicGeometry))).ToList();
        }

        /// <summary>Reprojects every coordinate in place.</summary>
        public virtual void Reproject(ProjectionInfo targetProjection)
        {
            if (Projection != null && targetProjection != null && !Projection.Equals(targetProjection))
            {
                foreach (IFeature feature in Features)
                {
                    foreach (Coordinate c in feature.Coordinates.Distinct(ReferenceComparer.Instance))
                    {
                        double[] xy = { c.X, c.Y };
                        DotSpatial.Projections.Reproject.ReprojectPoints(xy, null, Projection, targetProjection, 0, 1);
                        c.X = xy[0];
                        c.Y = xy[1];
                    }
                }
            }
            Projection = targetProjection;
            InvalidateExtent();
        }

        /// <summary>Opens a shapefile: geometries at once, attribute rows by <see cref="FillAttributes"/>.</summary>
        public static IFeatureSet Open(string fileName)
        {
            var featureSet = new FeatureSet { Filename = fileName, Name = Path.GetFileNameWithoutExtension(fileName) };
            var rows = new List<object[]>();
            using (var reader = Shapefile.OpenRead(fileName))
            {
                if (!string.IsNullOrEmpty(reader.Projection))
                {
                    featureSet.Projection = ProjectionInfo.FromEsriString(reader.Projection);
                }
                while (reader.Read(out bool deleted))
                {
                    if (deleted || reader.Geometry == null || reader.Geometry.IsEmpty)
                    {
                        continue;
                    }
                    // A shape of one part is a single line or polygon, as the map expects.
                    Nts.Geometry geometry = reader.Geometry is Nts.GeometryCollection parts && !(parts is Nts.MultiPoint) && parts.NumGeometries == 1
                        ? parts.GetGeometryN(0) : reader.Geometry;
                    featureSet.AddFeature(Geometry.FromNts(geometry));
                    rows.Add(Enumerable.Range(0, reader.Fields.Count).Select(i => reader.Fields[i].Value).ToArray());
                }
                featureSet.pendingColumns = Enumerable.Range(0, reader.Fields.Count)
                    .Select(i => (reader.Fields[i].Name, rows.Select(r => r[i]).FirstOrDefault(v => v != null)?.GetType() ?? typeof(string)))
                    .ToList();
            }
            featureSet.pendingAttributes = rows;
            return featureSet;
        }

        /// <summary>Puts the attributes read from the file into the data table.</summary>
        public void FillAttributes()
        {
            if (pendingAttributes == null)
            {
                return;
            }
            foreach (var column in pendingColumns)
            {
                DataTable.Columns.Add(column.Name, column.Type);
            }
            for (int i = 0; i < Features.Count; i++)
            {
                for (int j = 0; j < pendingColumns.Count; j++)
                {
                    Features[i].DataRow[j] = pendingAttributes[i][j] ?? DBNull.Value;
                }
            }
            pendingAttributes = null;
        }

        /// <summary>Writes the features and their plain-valued attribute columns as a shapefile (with .prj).</summary>
        public void SaveAs(string fileName, bool overwrite)
        {
            if (!overwrite && File.Exists(fileName))
            {
                throw new IOException("File exists: " + fileName);
            }
            FillAttributes();
            var columns = DataTable.Columns.Cast<DataColumn>().Where(c => IsPlain(c.DataType)).ToList();
            var features = Features.Select(f =>
            {
                var attributes = new NetTopologySuite.Features.AttributesTable();
                foreach (DataColumn column in columns)
                {
                    object value = f.DataRow[column];
                    attributes.Add(column.ColumnName, value == DBNull.Value ? null : value);
                }
                return (NetTopologySuite.Features.IFeature)new NetTopologySuite.Features.Feature(Geometry.ToNts(f.BasicGeometry), attributes);
            }).ToList();
            // The fields follow the table's columns, so a column whose values are all empty is written too.
            var shapeType = FeatureType == FeatureType.Point ? ShapeType.Point : FeatureType == FeatureType.Line ? ShapeType.PolyLine
                : FeatureType == FeatureType.Polygon ? ShapeType.Polygon : ShapeType.MultiPoint;
            var fields = columns.Select(c => NetTopologySuite.IO.Esri.Dbf.Fields.DbfField.Create(c.ColumnName, c.DataType)).ToArray();
            var options = new NetTopologySuite.IO.Esri.Shapefiles.Writers.ShapefileWriterOptions(shapeType, fields) { Projection = Projection?.ToEsriString() };
            using (var writer = Shapefile.OpenWrite(fileName, options))
            {
                writer.Write(features);
            }
            Filename = fileName;
        }

        private static bool IsPlain(Type t) => t == typeof(string) || t == typeof(bool) || t == typeof(DateTime) || (t.IsPrimitive && t != typeof(char));

        private class ReferenceComparer : IEqualityComparer<Coordinate>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Coordinate a, Coordinate b) => ReferenceEquals(a, b);
            public int GetHashCode(Coordinate c) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(c);
        }
    }
}
