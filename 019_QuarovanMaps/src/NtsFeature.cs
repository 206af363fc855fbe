using System;
using NetTopologySuite.Features;
using IGeometry = NetTopologySuite.Geometries.Geometry;

namespace Quarovan.Maps
{
    /// <summary>
    /// A simple feature consisting of an ID, a Geometry and Attributes (a dictionary of name-value pairs).
    /// </summary>
    public class NtsFeature : Feature , IFeature
    {
        private readonly Guid id;
        public NtsFeature()
        {
            id = Guid.NewGuid();
            // Attributes starts as an empty table, so callers can add values without a null check.
            Attributes = new AttributesDictionary();
        }

        /// <summary>
        /// Gets the unique identifier, generated when the feature is created.
        /// </summary>
        public Guid Id
        {
            get { return id; }
        }

        /// <summary>
        /// Converts the feature to a WKT formatted string
        /// </summary>
        public string WktFormat
        {
            get
            {
                // Throws if Geometry has not been set, since the constructor never assigns one.
                return Geometry.AsText();
            }
        }

        /// <summary>
        /// Explicit implementation: callers holding an IFeature reference read the base Feature's
        /// Geometry through this, while callers using the class directly see the inherited
        /// property.
        /// </summary>
        IGeometry IFeature.Geometry
        {
            get { return base.Geometry; }
        }

        NetTopologySuite.Features.IAttributesTable IFeature.Attributes
        {
            get { return base.Attributes; }
        }
    }
}
