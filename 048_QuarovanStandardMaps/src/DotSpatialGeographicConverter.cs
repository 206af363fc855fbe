using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geographic;
using Quarovan.Standard.Extensions;
using DotSpatial.Data;
using DotSpatial.Topology;
using Point = Quarovan.Geographic.GeographicPoint;

namespace Quarovan.Standard.Maps
{
    /// <summary>
    /// Class for converting <see cref="IGeographic"/> geometric objects to DotSpatial geomertic objects.
    /// </summary>
    public class DotSpatialGeographicConverter
    {
        /// <summary>
        /// The cache holds only the most recent conversion and is cleared on each call, so every
        /// call builds a new feature from the geographic object as it is now.
        /// </summary>
        private readonly IDictionary<IGeographic, IFeature> conversionCache = new Dictionary<IGeographic, IFeature>();

        /// <summary>
        /// Converts a geographic object to a feature, if supported.
        /// </summary>
        /// <param name="geographic">The geographic geometry object.</param>
        /// <returns>The feature object.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        /// <exception cref="NotSupportedException">The given geometric object 
        /// is of a type for which no conversion is supported.</exception>
        /// <remarks>
        /// Method is implemented such that the overrides of toFeature will be called if available.
        /// </remarks>
        public IFeature ToFeature(IGeographic geographic)
        {
            if (geographic == null)
            {
                throw new ArgumentNullException(nameof(geographic));
            }

            conversionCache.Clear();

            // Types are tested in a fixed order. An object that implements more than one of these
            // interfaces is converted by the first match.
            IGeographicString stringGeographic = geographic as IGeographicString;
            if (stringGeographic != null)
            {
                // The static type selects the typed overload, so this call does not loop back into
                // this method.
                IFeature result = ToFeature(stringGeographic);
                conversionCache.Add(geographic, result);
                return result;
            }

            IGeographicPolygon polygon = geographic as IGeographicPolygon;
            if (polygon != null)
            {
                IFeature result = ToFeature(polygon);
                conversionCache.Add(geographic, result);
                return result;
            }

            IGeographicMultiString multiString = geographic as IGeographicMultiString;
            if (multiString != null)
            {
                IFeature result = ToFeature(multiString);
                conversionCache.Add(geographic, result);
                return result;
            }

            IGeographicMultiPolygon multiPolygon = geographic as IGeographicMultiPolygon;
            if (multiPolygon != null)
            {
                IFeature result = ToFeature(multiPolygon);
                conversionCache.Add(geographic, result);
                return result;
            }

            IGeographicPoint point = geographic as IGeographicPoint;
            if (point != null)
            {
                // Points are cached like the other types, even though converting them is cheap.
                IFeature result = ToFeature(point);
                conversionCache.Add(geographic, result);
                return result;
            }

            throw new NotSupportedException($"Conversion from type '{geographic.GetType().Name}' to IFeature is currently not supported");
        }

        /// <summary>
        /// Converts a geographic object to a well known text value. 
        /// </summary>
        /// <param name="geographic">The geographic geometry object.</param>
        /// <returns>The WKT text.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        /// <exception cref="NotSupportedException">The given geometric object 
        /// is of a type for which no conversion is supported.</exception>
        public string ToWKT(IGeographic geographic)
        {
            if (geographic == null)
            {
                throw new ArgumentNullException(nameof(geographic));
            }

            var feature = ToFeature(geographic);
            // Each conversion builds a new feature, so the WKT reflects the geographic object as it
            // is now.
            return feature.GetWKT();
        }

        /// <summary>
        /// Converts well known text to a geographic object.
        /// </summary>
        /// <param name="wkt">The well known text.</param>
        /// <returns>A geographic geometry object.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        /// <exception cref="NotSupportedException">The given geometric object 
        /// is of a type for which no conversion is supported.</exception>
        public IGeographic ToGeographic(string wkt)
        {
            if (string.IsNullOrWhiteSpace(wkt))
            {
                // Whitespace-only text is rejected with the same exception as null.
                throw new ArgumentNullException(nameof(wkt));
            }

            var feature = wkt.GetFeature();
            return ToGeographic(feature);
        }

        /// <summary>
        /// Converts well known text to a geographic object.
        /// </summary>
        /// <param name="wkt">The well known text.</param>
        /// <returns>A geographic geometry object.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        /// <exception cref="NotSupportedException">The given geometric object 
        /// is of a type for which no conversion is supported.</exception>
        public IFeature ToFeature(string wkt)
        {
            if (string.IsNullOrWhiteSpace(wkt))
            {
                throw new ArgumentNullException(nameof(wkt));
            }

            return wkt.GetFeature();
        }


        /// <summary>
        /// Converts a feature to a geographic object
        /// </summary>
        /// <param name="feature">The shape feature.</param>
        /// <returns>The converted geographic object.</returns>
        /// <exception cref="ArgumentNullException">When the given shape object is null.</exception>
        /// <exception cref="NotSupportedException">The given shape object 
        /// is of a type for which no conversion is supported.</exception>
        public IGeographic ToGeographic(IFeature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException(nameof(feature));
            }

            switch (feature.FeatureType)
            {
                case FeatureType.Point:
                    return ToGeographicPoint((IPoint)feature.BasicGeometry);
                case FeatureType.MultiPoint:
                    // A multi point is turned into a single geographic string through its
                    // coordinates, so its points become the vertices of a line.
                    return ToGeographicString((IMultiPoint)feature.BasicGeometry);
                case FeatureType.Line:
                {
                    // FeatureType.Line covers both single and multi line strings, so the concrete
                    // geometry decides the result.
                    IMultiLineString multiLineString = feature.BasicGeometry as IMultiLineString;
                    if (multiLineString != null)
                    {
                        return ToGeographicMultiString(multiLineString);
                    }

                    return ToGeographicString((ILineString)feature.BasicGeometry);
                }
                case FeatureType.Polygon:
                {
                    // FeatureType.Polygon also covers multi polygons, which are checked first.
                    IMultiPolygon multiPolygon = feature.BasicGeometry as IMultiPolygon;
                    if (multiPolygon != null)
                    {
                        return ToGeographicMultiPolygon(multiPolygon);
                    }

                    return ToGeographicPolygon((IPolygon)feature.BasicGeometry);
                }
                case FeatureType.Unspecified:
                    throw new NotSupportedException("Unspecified features are (currently) not supported in this converter");
            }

            // Every FeatureType not handled above, such as MultiPoint-only variants the enum may
            // add, ends here.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Converts the geographic geometric object to a DotSpatial linear ring.
        /// </summary>
        /// <param name="loop">The geographic geometric object</param>
        /// <returns>The created DotSpatial linear ring.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        /// <exception cref="NotSupportedException">The given geometric object 
        /// is of a type for which no conversion is supported.</exception>
        public ILinearRing ToLinearRing(IGeographicLoop loop)
        {
            if (loop == null)
            {
                throw new ArgumentNullException(nameof(loop));
            }

            // The ring is built from the loop's Polygon points as they are. It must be closed and
            // have enough points for DotSpatial to accept it as a ring.
            return new LinearRing(ToCoordinates(loop.Polygon));
        }

        /// <summary>
        /// Converts the geographic geometric points to a 
        /// enumerable of DotSpatial coordinates.
        /// </summary>
        /// <param name="geographicPoints">The geographic points.</param>
        /// <returns>The created DotSpatial coordinates.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IEnumerable<Coordinate> ToCoordinates(IEnumerable<IGeographicPoint> geographicPoints)
        {
            if (geographicPoints == null)
            {
                throw new ArgumentNullException(nameof(geographicPoints));
            }

            // The coordinates are made lazily and rebuilt on each enumeration, so changes to the
            // source list before enumeration are included.
            return geographicPoints.Select(p => new Coordinate(p.X, p.Y));
        }

        /// <summary>
        /// Converts the DotSpatial multi line string to a geographic geometric object.
        /// </summary>
        /// <param name="multiLineString">The DotSpatial multi line string</param>
        /// <returns>he converted geographic multi string.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IGeographicMultiString ToGeographicMultiString(IMultiLineString multiLineString)
        {
            if (multiLineString == null)
            {
                throw new ArgumentNullException(nameof(multiLineString));
            }

            GeographicMultiString result = new GeographicMultiString();
            foreach (IGeometry geometry in multiLineString.Geometries)
            {
                // Each part is cast to ILineString; a part of any other geometry type throws
                // InvalidCastException.
                IGeographicString multiPoint = ToGeographicString((ILineString)geometry);
                result.MultiPoints.Add(multiPoint);
            }

            return result;
        }

        /// <summary>
        /// Converts the DotSpatial line string geometric object to a geographic geometric object.
        /// </summary>
        /// <param name="lineString">The DotSpatial line string</param>
        /// <returns>he converted geographic string.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IGeographicString ToGeographicString(ILineString lineString)
        {
            if (lineString == null)
            {
                throw new ArgumentNullException(nameof(lineString));
            }

            return new GeographicString(ToGeographicPoints(lineString));
        }

        /// <summary>
        /// Converts the DotSpatial multi point geometric object to a geographic geometric object.
        /// </summary>
        /// <param name="multiPoint">The DotSpatial multi point.</param>
        /// <returns>The converted geographic string.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IGeographicString ToGeographicString(IMultiPoint multiPoint)
        {
            if (multiPoint == null)
            {
                throw new ArgumentNullException(nameof(multiPoint));
            }

            return new GeographicString(ToGeographicPoints(multiPoint.Coordinates));
        }

        /// <summary>
        /// Converts the DotSpatial coordinate geometric object to a geographic geometric object.
        /// </summary>
        /// <param name="coordinate">The DotSpatial coordinate.</param>
        /// <returns>The converted geographic point.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IGeographicPoint ToGeographicPoint(Coordinate coordinate)
        {
            if (coordinate == null)
            {
                throw new ArgumentNullException(nameof(coordinate));
            }

            return new GeographicPoint(coordinate.X, coordinate.Y);
        }

        /// <summary>
        /// Converts the DotSpatial point geometric object to a geographic geometric object.
        /// </summary>
        /// <param name="point">The DotSpatial point.</param>
        /// <returns>The converted geographic point.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IGeographicPoint ToGeographicPoint(IPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException(nameof(point));
            }

            return new GeographicPoint(point.X, point.Y);
        }

        /// <summary>
        /// Converts the DotSpatial linear ring geometric object to a enumerable of geographic geometric object.
        /// </summary>
        /// <param name="ring">The DotSpatial point.</param>
        /// <returns>The converted geographic point.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IEnumerable<IGeographicPoint> ToGeographicPoints(ILinearRing ring)
        {
            if (ring == null)
            {
                throw new ArgumentNullException(nameof(ring));
            }

            // The ring's coordinates include the closing point, which repeats the first point.
            return ring.Coordinates.Select(coord => new GeographicPoint(coord.X, coord.Y));
        }

        /// <summary>
        /// Converts the DotSpatial coordinates to a enumerable of geographic geometric object.
        /// </summary>
        /// <param name="coordinates">The DotSpatial coordinates.</param>
        /// <returns>The converted geographic point.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IEnumerable<IGeographicPoint> ToGeographicPoints(IEnumerable<Coordinate> coordinates)
        {
            if (coordinates == null)
            {
                throw new ArgumentNullException(nameof(coordinates));
            }

            return coordinates.Select(coord => new GeographicPoint(coord.X, coord.Y));
        }

        /// <summary>
        /// Converts the DotSpatial line string geometric object to a enumerable of geographic geometric point object.
        /// </summary>
        /// <param name="lineString">The line string.</param>
        /// <returns>The converted geographic point.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IEnumerable<IGeographicPoint> ToGeographicPoints(ILineString lineString)
        {
            if (lineString == null)
            {
                throw new ArgumentNullException(nameof(lineString));
            }

            return ToGeographicPoints(lineString.Coordinates);
        }

        /// <summary>
        /// Converts the DotSpatial linear ring geometric object to a geographic geometric object.
        /// </summary>
        /// <param name="ring">The DotSpatial linear ring.</param>
        /// <returns>The converted geographic loop.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IGeographicLoop ToGeographicLoop(ILinearRing ring)
        {
            if (ring == null)
            {
                throw new ArgumentNullException(nameof(ring));
            }

            var result = new GeographicLoop();
            var points = ToGeographicPoints(ring);
            result.Polygon.AddRange(points);
            return result;
        }

        /// <summary>
        /// Converts the DotSpatial polygon geometric object to a geographic geometric object.
        /// </summary>
        /// <param name="polygon">The DotSpatial polygon.</param>
        /// <returns>The converted geographic polygon.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IGeographicPolygon ToGeographicPolygon(IPolygon polygon)
        {
            if (polygon == null)
            {
                throw new ArgumentNullException(nameof(polygon));
            }

            GeographicPolygon result = new GeographicPolygon();
            return ToGeographicPolygon(result, polygon);
        }

        /// <summary>
        /// Converts the DotSpatial polygon geometric object to a geographic geometric object.
        /// </summary>
        /// <param name="dest">The destination geographic polygon.</param>
        /// <param name="polygon">The DotSpatial polygon.</param>
        /// <returns>The converted geographic polygon.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IGeographicPolygon ToGeographicPolygon(IGeographicPolygon dest, IPolygon polygon)
        {
            if (polygon == null)
            {
                throw new ArgumentNullException(nameof(polygon));
            }

            IEnumerable<IGeographicPoint> points = ToGeographicPoints(polygon.Shell.Coordinates);
            // Shell points are appended to the existing outer loop. A reused dest therefore keeps
            // its earlier points and holes.
            dest.Outer.Polygon.AddRange(points);
            foreach (ILinearRing ring in polygon.Holes)
            {
                var loop = ToGeographicLoop(ring);
                dest.Holes.Add(loop);
            }

            return dest;
        }

        /// <summary>
        /// Converts the DotSpatial multi polygon geometric object to a geographic geometric object.
        /// </summary>
        /// <param name="factory">The factory to use.</param>
        /// <param name="multiPolygon">The DotSpatial multi polygon.</param>
        /// <returns>The converted geographic multi polygon.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IGeographicMultiPolygon ToGeographicMultiPolygon(IGeographicFactory factory, IMultiPolygon multiPolygon)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            if (multiPolygon == null)
            {
                throw new ArgumentNullException(nameof(multiPolygon));
            }

            // The factory decides the concrete multi polygon type that is filled.
            var result = factory.CreateMultiPolygon();
            return ToGeographicMultiPolygon(result, multiPolygon);
        }

        /// <summary>
        /// Converts the DotSpatial multi polygon geometric object to a geographic geometric object.
        /// </summary>
        /// <param name="multiPolygon">The DotSpatial multi polygon.</param>
        /// <returns>The converted geographic multi polygon.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IGeographicMultiPolygon ToGeographicMultiPolygon(IMultiPolygon multiPolygon)
        {
            if (multiPolygon == null)
            {
                throw new ArgumentNullException(nameof(multiPolygon));
            }

            GeographicMultiPolygon result = new GeographicMultiPolygon();
            return ToGeographicMultiPolygon(result, multiPolygon);
        }

        /// <summary>
        /// Converts the DotSpatial multi polygon geometric object to a geographic geometric object.
        /// </summary>
        /// <param name="dest">The destination geograpic multi polygon object.</param>
        /// <param name="multiPolygon">The DotSpatial multi polygon.</param>
        /// <returns>The converted geographic multi polygon.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        public IGeographicMultiPolygon ToGeographicMultiPolygon(IGeographicMultiPolygon dest, IMultiPolygon multiPolygon)
        {
            if (dest == null)
            {
                throw new ArgumentNullException(nameof(dest));
            }

            if (multiPolygon == null)
            {
                throw new ArgumentNullException(nameof(multiPolygon));
            }

            // Unlike the polygon overload, dest is cleared first, so reusing it replaces the
            // earlier contents.
            dest.MultiPolygon.Clear();
            foreach (IGeometry geometry in multiPolygon.Geometries)
            {
                // Each part is cast to IPolygon; a part of any other geometry type throws
                // InvalidCastException.
                IGeographicPolygon polygon = ToGeographicPolygon((IPolygon)geometry);
                dest.MultiPolygon.Add(polygon);
            }

            return dest;
        }

        /// <summary>
        /// Converts the geographic geometric point to a DotSpatial feature.
        /// </summary>
        /// <param name="point">The geographic geometric object</param>
        /// <returns>The created DotSpatial feature.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        /// <exception cref="NotSupportedException">The given geometric object 
        /// is of a type for which no conversion is supported.</exception>
        public IFeature ToFeature(IGeographicPoint point)
        {
            // There is no null check here, so a null point throws NullReferenceException rather
            // than ArgumentNullException.
            return new Feature(new Coordinate(point.X, point.Y));
        }
        
        /// <summary>
        /// Converts the geographic geometric object to a feature.
        /// </summary>
        /// <param name="geographic">The geographic geometric object</param>
        /// <returns>The created feature safe to be added to featuresets.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        /// <exception cref="NotSupportedException">The given geometric object 
        /// is of a type for which no conversion is supported.</exception>
        public IFeature ToFeature(IGeographicPolygon geographic)
        {
            if (geographic == null)
            {
                throw new ArgumentNullException(nameof(geographic));
            }

            var shell = ToLinearRing(geographic.Outer);
            IGeometry polygon;
            // A null Holes collection gives a polygon without holes; an empty collection gives the
            // same result through the other branch.
            if (geographic.Holes != null)
            {
                var holes = geographic.Holes.Select(ToLinearRing).ToArray();
                polygon = new Polygon(shell, holes);
            }
            else
            {
                polygon = new Polygon(shell);
            }

            return new Feature(polygon);
        }

        /// <summary>
        /// Converts the geographic geometric object to a feature.
        /// </summary>
        /// <param name="geographic">The geographic geometric object</param>
        /// <returns>The created feature safe to be added to featuresets.</returns>
        /// <exception cref="ArgumentNullException">When the given geometric object is null.</exception>
        /// <exception cref="NotSupportedException">The given geometric object 
        /// is of a type for which no conversion is supported.</exception>
        public IFeature ToFeature(IGeographicString geographic)
        {
            if (geographic == null)
            {
                throw new ArgumentNullException(nameof(geographic));
            }

            // The line is built from the geographic string's points in order; DotSpatial decides
            // whether too few points are accepted.
            return new Feature(new LineString(ToCoordinates(geographic.Points)));
        }
    }
}
