namespace Quarovan.Maps
{
    using System;
    using System.Collections.Generic;
    using NetTopologySuite.Geometries;

    /// <summary>
    /// A set of features that can be searched by location.
    /// </summary>
    public interface IFeatureRepository
    {
        IEnumerable<Guid> FeatureIds { get; }

        IEnumerable<IFeature> Features { get; }

        /// <summary>
        /// The distinct attribute names of all features.
        /// </summary>
        IEnumerable<string> SupportedAttributes { get; }

        int Count { get; }

        IEnumerable<IFeature> Query(IFeature feature);

        IEnumerable<IFeature> Query(Geometry geometry);

        IEnumerable<IFeature> Query(Envelope envelope);

        Geometry GetGeometryById(Guid id);

        IEnumerable<KeyValuePair<string, object>> GetAttributes(Geometry geom);

        void Add(IFeature feature);

        void Add(IEnumerable<IFeature> featureCollection);

        void Remove(IFeature feature);

        void Remove(Func<IFeature, bool> predicate);

        void Clear();
    }
}
