namespace Quarovan.Maps
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NetTopologySuite.Geometries;

    /// <summary>
    /// Class for getting the coverage function used to sample an 2D field or matrix
    /// </summary>
    public static class CoverageFunction
    {
        /// <summary>
        /// Gets the features covering the specified point defined by the x and y values
        /// </summary>
        /// <param name="repository">The feature repository</param>
        /// <param name="x">The x coordinate</param>
        /// <param name="y">The y coordinate</param>
        /// <returns>Returns the features covering the specified point</returns>
        public static IEnumerable<IFeature> GetFeaturesCovering(this IFeatureRepository repository, double x, double y)
        {
            // Coordinates are taken as given, with no conversion between coordinate systems.
            var pointToTest = new Point(x, y);
            // The index query matches bounding boxes only, so its result can include features
            // whose shape does not reach the point. The filter below removes them.
            var features = repository.Query(pointToTest);
            // Intersects already covers the points that are within or touching. The three checks
            // together keep points that lie on a border, so a point on a shared edge can match two
            // features.
            return features.Where(feature => pointToTest.Within(feature.Geometry) || pointToTest.Touches(feature.Geometry) || pointToTest.Intersects(feature.Geometry));
        }

        /// <summary>
        /// Gets the coverage function with a signature similar as the one to be used with to create <see cref="T:Quarovan.GeologyApplication.D3Dmodel"/>
        /// </summary>
        /// <param name="repository">The feature repository.</param>
        /// <returns>Returns the coverage function used by <see cref="T:Quarovan.GeologyApplication.D3Dmodel"/></returns>
        public static Func<string, double, double, object> GetCoverageFunc(this IFeatureRepository repository)
        {
            return GetCoverageFunc(repository, repository.SupportedAttributes);
        }

        /// <summary>
        /// Gets the coverage function specialized at a certain attribute.
        /// </summary>
        /// <param name="repository">The feature repository.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>Returns the coverage function specialized at a certain attribute</returns>
        public static Func<double, double, object> GetCoverageFunc(this IFeatureRepository repository, string attributeName)
        {
            return repository.GetCoverageFunc(attributeName, repository.SupportedAttributes);
        }

        /// <summary>
        /// Gets the coverage function specialized at a certain attribute.
        /// </summary>
        /// <returns>Returns the coverage function used by <see cref="T:Quarovan.GeologyApplication.D3Dmodel"/></returns>
        /// <param name="repository">The feature repository.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="supportedAttributeNames">The supported attributes.</param>
        public static Func<double, double, object> GetCoverageFunc(this IFeatureRepository repository, string attributeName, IEnumerable<string> supportedAttributeNames)
        {
            var coverageFunc = GetCoverageFunc(repository, supportedAttributeNames);
            // The returned function is fixed to one attribute name, and only the point varies.
            return (x, y) => coverageFunc.Invoke(attributeName, x, y);
        }

        /// <summary>
        /// Gets the coverage function with a signature as the one to be used with to create <see cref="T:Quarovan.GeologyApplication.D3Dmodel"/>
        /// </summary>
        /// <param name="repository">The feature repository</param>
        /// <param name="supportedAttributeNames">The supported attributes.</param>
        /// <returns>Returns the coverage function used by <see cref="T:Quarovan.GeologyApplication.D3Dmodel"/></returns>
        /// <exception cref="ArgumentNullException">The repository is null</exception>
        /// <exception cref="ArgumentNullException">The attribute name is null</exception>
        /// <exception cref="ArgumentException">The <paramref name="supportedAttributeNames"/> parameter should at least contain one attribute</exception>
        /// <exception cref="ArgumentException">An invalid attribute found at index <paramref name="supportedAttributeNames"/></exception>
        /// <exception cref="AttributeMissingException">Thrown when one of the attributes in <paramref name="supportedAttributeNames"/> is missing</exception>
        /// <exception cref="FeatureCoverageException">Thrown when no features found covering () point</exception>
        /// <exception cref="FeatureCoverageException">Thrown when multiple features found covering () point</exception>
        public static Func<string, double, double, object> GetCoverageFunc(IFeatureRepository repository, IEnumerable<string> supportedAttributeNames)
        {
            if (repository == null)
            {
                throw new ArgumentNullException(nameof(repository));
            }

            if (supportedAttributeNames == null)
            {
                throw new ArgumentNullException(nameof(supportedAttributeNames));
            }

            // At least one name is needed. Otherwise every lookup would fail with
            // AttributeMissingException.
            if (!supportedAttributeNames.Any())
            {
                throw new ArgumentException("The supported attribute list should at least contain one attribute", nameof(supportedAttributeNames));
            }

            var index = 0;
            foreach (var attributeName in supportedAttributeNames)
            {
                if (string.IsNullOrEmpty(attributeName))
                {
                    // Reports the position of the first null or empty name. For example, ["a", "",
                    // "b"] gives index 1.
                    throw new ArgumentException($"An invalid attribute found at index {index}");
                }

                index++;
            }

            // This runs lazily, so the names are lowered again on every Contains call, and a
            // source that changes later changes the check too.
            var supportedAttributes = supportedAttributeNames.Select(a => a.ToLowerInvariant());

            /// <param name="attributeName">Name of the attribute.</param>
            /// <param name="x">The x coordinate.</param>
            /// <param name="y">The y coordinate.</param>
            /// <returns> Returns the coverage function invoked at <paramref name="attributeName"/> <paramref name="x"/> <paramref name="y"/> </returns>
            return (attributeName, x, y) =>
            {
                if (string.IsNullOrEmpty(attributeName))
                {
                    throw new ArgumentNullException(nameof(attributeName));
                }

                // Lowering the name makes the support check ignore case. The value is then read
                // with the lowered name, and that read also ignores case.
                var loweredAttributeName = attributeName.ToLowerInvariant();
                if (!supportedAttributes.Contains(loweredAttributeName))
                {
                    throw new AttributeMissingException(attributeName);
                }

                // The sequence is lazy, so Any, Count and First each run the spatial query again.
                IEnumerable<IFeature> features = repository.GetFeaturesCovering(x, y);
                if (!features.Any())
                {
                    throw new FeatureCoverageException($"No geometries found covering point ({x} {y})");
                }

                // Exactly one covering feature is needed. A point on a shared border, which
                // matches two features, is reported as an error and no value is picked.
                if (features.Count() > 1)
                {
                    throw new FeatureCoverageException($"Multiple geometries found covering point ({x} {y})");
                }

                return features.First().Attributes[loweredAttributeName];
            };
        }
    }
}
