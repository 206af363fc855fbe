namespace Quarovan.Maps
{
    using System;
    using System.Collections.Generic;
    using NetTopologySuite.Features;
    using NetTopologySuite.Geometries;
    using NetTopologySuite.IO;

    /// <summary>
    /// Represents a <see cref="Feature"/>
    /// </summary>
    /// <remarks>
    /// The hash code of this class is generated from a <see cref="Guid"/> and exposed as <see cref="Id"/>
    /// </remarks>
    public class Feature : IFeature
    {
        /// <summary>
        /// This is the library feature that holds the geometry and attributes. The wrapper below
        /// reads and writes through it.
        /// </summary>
        private readonly NetTopologySuite.Features.Feature innerFeature;
        private readonly AttributesDictionary attributes;
        /// <summary>
        /// The WKT text is kept so that Geometry can rebuild the shape if the inner geometry
        /// becomes null.
        /// </summary>
        private string geomWkt;
        /// <summary>
        /// The hash code is kept only on the empty-Id path, so that it stays the same once it has
        /// been handed out.
        /// </summary>
        private int? oldHashCode;
        /// <summary>
        /// Each instance gets a new Guid, so two features with the same shape and attributes are
        /// still not equal.
        /// </summary>
        private Guid id = Guid.NewGuid();

        private Feature(string geomWkt)
        {
            this.geomWkt = geomWkt;
            // Parsing follows the current culture's number format. A failure here is caught in
            // Create(string) and its message is checked.
            Geometry geometry = this.ParseGeometryString(geomWkt);
            innerFeature = new NetTopologySuite.Features.Feature(geometry, new AttributesTable());
            this.attributes = new AttributesDictionary(innerFeature.Attributes);
        }

        private Feature(Geometry geometry)
        {
            // WKT is written under en-US so that decimals use a point, whatever the thread's
            // culture is.
            this.geomWkt = this.WriteWktString(geometry);
            innerFeature = new NetTopologySuite.Features.Feature(geometry, new AttributesTable());
            this.attributes = new AttributesDictionary(innerFeature.Attributes);
        }

        private Feature(NetTopologySuite.Features.Feature feature)
        {
            this.geomWkt = this.WriteWktString(feature.Geometry);
            innerFeature = feature;
            this.attributes = new AttributesDictionary(innerFeature.Attributes);
        }

        /// <summary>
        /// Gets or sets the value of the attribute with the specified name.
        /// </summary>
        /// <value>
        /// The attribute value.
        /// </value>
        /// <param name="attributeName"> Name of the attribute.  </param>
        /// <returns>A <see cref="Object"/> representing the attribute</returns>
        public object this[string attributeName]
        {
            get
            {
                return this.attributes[attributeName];
            }

            set
            {
                this.attributes[attributeName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        public IAttributesTable Attributes
        {
            get
            {
                return this.attributes;
            }
        }

        /// <summary>
        /// Gets the wkt format string.
        /// </summary>
        public virtual string WktFormat
        {
            get
            {
                // This branch runs only when both the geometry and the WKT text are missing, and
                // it then writes the null geometry.
                if ((this.innerFeature.Geometry == null) && string.IsNullOrEmpty(this.geomWkt))
                {
                    this.geomWkt = this.WriteWktString(this.innerFeature.Geometry);
                }

                return this.geomWkt;
            }
        }
        /// <summary>
        /// Gets the geometry.
        /// </summary>
        public Geometry Geometry
        {
            get
            {
                if (this.innerFeature.Geometry == null)
                {
                    if (!string.IsNullOrEmpty(this.geomWkt))
                    {
                        // The geometry is parsed lazily from the stored WKT and kept in the inner
                        // feature.
                        innerFeature.Geometry = this.ParseGeometryString(this.geomWkt);
                    }
                    else
                    {
                        // Neither a geometry nor WKT text is left to build one from.
                        throw new InvalidOperationException("The internal state for this object is not valid. The internal geometry is empty.");
                    }
                }

                return innerFeature.Geometry;
            }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public virtual Guid Id
        {
            get
            {
                // Each instance has its own Id, set when it is created and never changed by the
                // shown code.
                return this.id;
            }
        }

        /// <summary>
        /// This factory method exists to set a collection of attributes on a feature.
        /// </summary>
        /// <param name="innerFeature">The feature.</param>
        /// <returns>A <see cref="Feature"/> object.</returns>
        public static Feature Create(NetTopologySuite.Features.Feature innerFeature)
        {
            // The given library feature is wrapped, not copied, so changes to its attributes show
            // through this object.
            return new Feature(innerFeature);
        }

        /// <summary>
        /// This factory method exists to set a collection of attributes on a feature.
        /// </summary>
        /// <param name="geomWkt">The geometry represented as WKt.</param>
        /// <param name="attributes">The attributes.</param>
        /// <returns>A <see cref="Feature"/> object.</returns>
        public static Feature Create(string geomWkt, IEnumerable<KeyValuePair<string, object>> attributes)
        {
            Feature feature = Create(geomWkt);
            foreach (var attribute in attributes)
            {
                // Duplicate or null names and null values throw an ArgumentException that carries
                // the name as its message.
                feature.AddAttribute(attribute.Key, attribute.Value);
            }

            return feature;
        }

        /// <summary>
        /// This factory method exists to create a Feature with a wkt string
        /// </summary>
        /// <param name="geomWkt">The geometry represented as WKt.</param>
        /// <returns>A <see cref="Feature"/> object.</returns>
        public static Feature Create(string geomWkt)
        {
            if (geomWkt == null)
            {
                throw new ArgumentNullException(nameof(geomWkt));
            }

            try
            {
                return new Feature(geomWkt);
            }
            catch (Exception e)
            {
                // A message containing "','" is taken as a sign of a comma used as the decimal
                // separator. Such errors are rethrown with a hint about culture. Any other error
                // is rethrown unchanged.
                if (e.Message.Contains("','"))
                {
                    throw new ArgumentException("There was an error parsing the WKT geometry string, maybe due to an incorrect culture format conversion", nameof(geomWkt), e);
                }

                throw;
            }
        }

        /// <summary>
        /// This factory method exists to set a collection of attributes on a feature.
        /// </summary>
        /// <param name="x">The X coordinate.</param>
        /// <param name="y">The Y-coordinate.</param>
        /// <param name="attributes">The attributes.</param>
        /// <returns>A <see cref="Feature"/> object.</returns>
        public static Feature Create(double x, double y, IEnumerable<KeyValuePair<string, object>> attributes)
        {
            var feature = Create(x, y);
            foreach (var attribute in attributes)
            {
                feature.AddAttribute(attribute.Key, attribute.Value);
            }

            return feature;
        }

        /// <summary>
        /// Creates the specified coordinate.
        /// </summary>
        /// <param name="coordinate">The coordinate.</param>
        /// <returns>Returns a feature based on the provided coordinate.</returns>
        /// <exception cref="T:System.ArgumentNullException" />.
        public static Feature Create(Coordinate coordinate)
        {
            if (coordinate == null)
            {
                throw new ArgumentNullException(nameof(coordinate));
            }

            // Only X and Y are copied; Z is dropped.
            return new Feature(new Point(coordinate.X, coordinate.Y));
        }

        /// <summary>
        /// Creates the specified geometry.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <returns>Returns a feature based on the provided geometry.</returns>
        ///  <exception cref="T:System.ArgumentNullException" />.
        public static Feature Create(Geometry geometry)
        {
            if (geometry == null)
            {
                throw new ArgumentNullException(nameof(geometry));
            }

            return new Feature(geometry);
        }

        /// <summary>Equality operator for the Feature</summary>
        /// <param name="x">The x feature.</param>
        /// <param name="y">The y feature.</param>
        /// <returns>true if x and y are equal otherwise false</returns>
        public static bool operator ==(Feature x, Feature y)
        {
            // This delegates to Equals(object), which handles nulls, so comparing two null
            // references gives true.
            return Equals(x, y);
        }

        /// <summary>InEquality operator for the Feature</summary>
        /// <param name="x">The x feature.</param>
        /// <param name="y">The y feature.</param>
        /// <returns>false if x and y are equal otherwise true</returns>
        public static bool operator !=(Feature x, Feature y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Adds an attribute to the feature.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="value">The value.</param>
        public void AddAttribute(string attributeName, object value)
        {
            try
            {
                this.Attributes.Add(attributeName, value);
            }
            catch (ArgumentException e)
            {
                // Only ArgumentException, including ArgumentNullException, is rewrapped here, with
                // the attribute name as the message.
                throw new ArgumentException(attributeName, e);
            }
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var other = obj as Feature;

            if (other == null)
            {
                return false;
            }

            // The Id is never Guid.Empty in the shown code, so equality comes down to comparing
            // Ids.
            var isOtherEmpty = object.Equals(other.Id, Guid.Empty);
            var isEmpty = object.Equals(this.Id, Guid.Empty);
            if (isOtherEmpty && isEmpty)
            {
                return ReferenceEquals(other, this);
            }

            return other.Id.Equals(this.Id);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            if (this.oldHashCode.HasValue)
            {
                return this.oldHashCode.Value;
            }

            // Features with an empty Id fall back to the hash of the reference and keep it,
            // matching the reference equality used above.
            if (object.Equals(this.Id, Guid.Empty))
            {
                this.oldHashCode = base.GetHashCode();
                return this.oldHashCode.Value;
            }
            else
            {
                // This matches Equals, which compares Ids.
                return this.Id.GetHashCode();
            }
        }

        /// <summary>
        /// Gets the inner feature.
        /// </summary>
        /// <returns>Returns the inner <see cref="Feature"/> object </returns>
        public NetTopologySuite.Features.Feature GetInnerFeature()
        {
            return innerFeature;
        }

        private void IntializeGeometry()
        {
            this.id = Guid.NewGuid();
        }

        private static Feature Create(double x, double y)
        {
            return new Feature(new Point(x, y));
        }

        private string WriteWktString(Geometry geometry)
        {
            var wktWriter = new WKTWriter();
            // The en-US culture gives invariant decimal points, so the text can be parsed back
            // under any culture.
            return CultureHelper.InvokeWithUSCulture(() => wktWriter.Write(geometry));
        }

        private Geometry ParseGeometryString(string geomWkt)
        {
            var wktReader = new WKTReader();
            // This parses with the thread's current culture, unlike the writer above.
            return wktReader.Read(geomWkt);
        }
    }
}
