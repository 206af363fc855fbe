/*
 * Keeps features in memory in two lists, one for features whose geometry is empty and one for all
 * others, plus a quadtree over the envelopes of the non-empty ones. Add and Remove route each
 * feature by whether its geometry is empty, so the non-empty list and the quadtree change
 * together. Queries by geometry or envelope go through the quadtree and return candidates by
 * bounding box, not exact hits, so callers such as the coverage lookup filter them further.
 * Lookups by id or by geometry scan every feature in order, with the non-empty ones first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Features;
using NetTopologySuite.Index.Quadtree;

namespace Quarovan.Maps
{
    /// <inheritdoc/>
    public class FeatureRepository : IFeatureRepository
    {
        /// <summary>
        /// Features with an empty geometry are held here and not in the quadtree, since they have
        /// no usable envelope; querying an empty geometry returns this list.
        /// </summary>
        private readonly IList<IFeature> emptyGeometryFeatures;
        private readonly IList<IFeature> features;
        /// <summary>
        /// Not readonly because Clear swaps in a new tree instead of emptying this one.
        /// </summary>
        private Quadtree<IFeature> spatialIndex;

        /// <summary>Creates a new instance of <see cref="FeatureRepository"/> with the default feature keys</summary>
        public FeatureRepository()
        {
            features = new List<IFeature>();
            emptyGeometryFeatures = new List<IFeature>();
            spatialIndex = new Quadtree<IFeature>();
        }

        /// <summary>
        /// Gets the ids of the features in the repository
        /// </summary>
        public IEnumerable<Guid> FeatureIds
        {
            get
            {
                // Ids come from Features, so features with empty geometry are included, after all
                // the others.
                return this.Features.Select(geom => geom.Id);
            }
        }

        /// <inheritdoc/>
        public IEnumerable<IFeature> Features
        {
            get
            {
                // A lazy concatenation of the live lists: it reflects later adds and removes, and
                // changing either list while it is being enumerated throws.
                return this.features.Concat(this.emptyGeometryFeatures);
            }
        }

        /// <inheritdoc/>
        public IEnumerable<string> SupportedAttributes
        {
            get
            {
                if ((this.Features == null) || !this.Features.Any())
                {
                    // An empty repository yields an empty list of names.
                    return new List<string>();
                }

                // Names are gathered from every feature and de-duplicated by exact string, so two
                // names that differ only in case both appear; the result is lazy and reads the
                // features again on each enumeration.
                return this.Features.SelectMany(geometry => geometry.Attributes.GetNames()).Distinct();
            }
        }

        /// <inheritdoc/>
        public int Count
        {
            get
            {
                // The count includes features with empty geometry.
                return features.Count + emptyGeometryFeatures.Count;
            }
        }

        /// <summary>
        /// Creates the feature repository from the shape file
        /// </summary>
        /// <param name="fileName">The file name</param>
        /// <returns>Returns the imported feature repository</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="fileName"/> is null</exception>
        /// <seealso cref="ShapeFileReader" />
        /// <seealso cref="IFeatureRepository" />
        public static IFeatureRepository CreateFromShapeFile(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            // A bare name such as "wells" becomes "wells.shp" under the current directory.
            return CreateFromShapeFile(new ShapeFileLocation(fileName));
        }

        /// <summary>
        /// Creates the feature repository from the shape file
        /// </summary>
        /// <param name="shapeFileLocation">The shape file</param>
        /// <returns>Returns the imported feature repository</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="shapeFileLocation"/> is null</exception>
        /// <seealso cref="ShapeFileReader" />
        /// <seealso cref="IFeatureRepository" />
        public static IFeatureRepository CreateFromShapeFile(ShapeFileLocation shapeFileLocation)
        {
            if (shapeFileLocation == null)
            {
                throw new ArgumentNullException(nameof(shapeFileLocation));
            }

            var repository = new FeatureRepository();
            // Any failure while reading is rethrown as FeatureImportException with the path as its
            // message, and the repository is then not returned.
            FeatureImporter.ImportFromShapeFile(shapeFileLocation, repository);

            return repository;
        }

        /// <inheritdoc/>
        public IEnumerable<IFeature> Query(IFeature feature)
        {
            return this.Query(feature.Geometry);
        }

        /// <inheritdoc/>
        public IEnumerable<IFeature> Query(Geometry geometry)
        {
            if (!geometry.IsEmpty)
            {
                // The match is by bounding box only: for a point the envelope has zero size, and
                // the result can include features whose shape does not contain that point.
                return this.Query(geometry.EnvelopeInternal);
            }

            // An empty geometry matches only the empty-geometry features, never the indexed ones.
            return emptyGeometryFeatures;
        }

        /// <inheritdoc/>
        public IEnumerable<IFeature> Query(Envelope envelope)
        {
            // The quadtree can return features whose envelopes do not overlap the search envelope,
            // so a caller that needs exact matches must test each geometry itself.
            return spatialIndex.Query(envelope);
        }

        /// <inheritdoc/>
        public Geometry GetGeometryById(Guid id)
        {
            // This is a linear scan, and the first feature with a matching id wins.
            var feature = this.Features.FirstOrDefault(item => item.Id == id);

            if (feature != null)
            {
                return feature.Geometry;
            }

            // An unknown id throws instead of returning null.
            throw new ArgumentException($"Unknown id '{id}', geometry not found");
        }

        /// <inheritdoc/>
        public IEnumerable<KeyValuePair<string, object>> GetAttributes(Geometry geom)
        {
            if (geom == null)
            {
                throw new ArgumentNullException(nameof(geom));
            }

            // The match is by the same reference first, then by an exactly equal shape. If several
            // features share an equal shape, the first one is used.
            var feature = this.Features.FirstOrDefault(f => ReferenceEquals(f.Geometry, geom))
                ?? this.Features.FirstOrDefault(f => f.Geometry.EqualsExact(geom));

            if (feature != null)
            {
                IAttributesTable attributes = feature.Attributes;
                // The pairs are built lazily, so each value is read from the feature's table when
                // the result is enumerated, not during this call.
                return attributes.GetNames().Select(attr => new KeyValuePair<string, object>(attr, attributes[attr]));
            }

            throw new ArgumentException("Couldn't find the geometry in the repository");
        }

        /// <inheritdoc />
        public void Add(IFeature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException(nameof(feature));
            }

            // Features with empty geometry skip the index, because the quadtree works on
            // envelopes.
            if (feature.Geometry.IsEmpty)
            {
                emptyGeometryFeatures.Add(feature);
                return;
            }

            // Duplicates are not checked, so adding the same feature twice stores it and indexes
            // it twice.
            this.features.Add(feature);
            this.AddToSpatialIndex(feature);
        }

        /// <inheritdoc />
        public void Add(IEnumerable<IFeature> featureCollection)
        {
            if (featureCollection == null)
            {
                throw new ArgumentNullException(nameof(featureCollection));
            }

            foreach (var feature in featureCollection)
            {
                this.Add(feature);
            }
        }

        /// <inheritdoc />
        public void Remove(IFeature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException(nameof(feature));
            }

            // The list to search is chosen by the geometry's emptiness at the time of removal.
            if (feature.Geometry.IsEmpty)
            {
                // List.Remove drops only the first entry equal to the feature under its Equals;
                // for Feature, equality is by Id.
                emptyGeometryFeatures.Remove(feature);
                return;
            }

            this.features.Remove(feature);
            // The index entry is found by the geometry's current envelope, so that envelope must
            // match the one used when the feature was added.
            this.RemoveFromSpatialIndex(feature);
        }

        /// <inheritdoc />
        public void Remove(Func<IFeature, bool> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            // improve performance (avoid removing items from an enumeration based on a functional predicate)
            var queue = new Queue<IFeature>(this.Count);
            // Matches are all collected before any removal, because Features enumerates the very
            // lists that Remove changes, and removing during that enumeration would throw.
            foreach (var item in this.Features.Where(predicate))
            {
                queue.Enqueue(item);
            }

            while (queue.Count > 0)
            {
                // Each feature goes through the single-item Remove, so the lists and the index
                // stay in step.
                this.Remove(queue.Dequeue());
            }
        }

        /// <summary>
        /// Adds the specified feature - when it fulfills the predicate.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <param name="predicate">The predicate.</param>
        public void Add(Feature feature, Func<IFeature, bool> predicate)
        {
            if (feature == null)
            {
                throw new ArgumentNullException(nameof(feature));
            }

            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            // The predicate sees the feature before it is stored; when it returns false, nothing
            // is added.
            if (predicate.Invoke(feature))
            {
                this.Add(feature);
            }
        }

        /// <inheritdoc />
        public void Clear()
        {
            this.features.Clear();
            this.emptyGeometryFeatures.Clear();
            // A fresh quadtree replaces the old one rather than removing entries one by one.
            this.spatialIndex = new Quadtree<IFeature>();
        }

        private void AddToSpatialIndex(IFeature feature)
        {
            // The feature is indexed by the envelope its geometry has at insertion time.
            spatialIndex.Insert(feature.Geometry.EnvelopeInternal, feature);
        }

        private void RemoveFromSpatialIndex(IFeature feature)
        {
            spatialIndex.Remove(feature.Geometry.EnvelopeInternal, feature);
        }
    }
}
