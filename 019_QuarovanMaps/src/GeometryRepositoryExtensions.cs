namespace Quarovan.Maps
{
    using System.Linq;
    using System.Collections.Generic;
    using NetTopologySuite.Geometries;

    /// <summary>
    ///<see cref="GeometryRepositoryExtensions"/> contains the extensions methods of the <see cref="IFeatureRepository"/> interface.
    /// </summary>
    public static class GeometryRepositoryExtensions
    {
        /// <summary>
        /// Gets the intersection points groupped for each <see cref="IFeature"/> present
        /// in the source repository and each <see cref="IFeature"/> intersecting each of the geometries contained in the source repository.
        /// </summary>
        /// <param name="sourceRepository">Source repository.</param>
        /// <param name="targetRepository">Target repository.</param>
        /// <returns>An enumerable of the intersection results grouped by the amount of intersection points.</returns>
        public static IEnumerable<IGrouping<int, IntersectionResult>> GetIntersectionPoints(this IFeatureRepository sourceRepository, IFeatureRepository targetRepository)
        {
            // The results are collected eagerly so that the grouping below runs over a fixed list.
            var intersectionResult = new List<IntersectionResult>();
            foreach (var feature in sourceRepository.Features)
            {
                // Candidates come from envelope overlap. A target that only shares a bounding box
                // gives an empty intersection and ends up in the group with key 0.
                foreach (var intersectingFeature in targetRepository.Query(feature))
                {
                    intersectionResult.Add(new IntersectionResult
                    {
                        Source = feature,
                        Target = intersectingFeature,
                        IntersectionPoints = intersectingFeature.Geometry.Intersection(feature.Geometry).Coordinates
                    });
                }
            }

            // The key is the number of coordinates. For example, a line crossing a polygon edge
            // twice goes into group 2.
            return intersectionResult.GroupBy(result => result.IntersectionPoints.Count());
        }

        /// <summary>
        /// Gets the results resulting from the previous grouping criterion.
        /// </summary>
        /// <param name="results">The results.</param>
        /// <param name="count">The expected count of intersection points.</param>
        /// <returns>An enumerable of the intersection results</returns>
        public static IEnumerable<IntersectionResult> GetResultsHavingCount(this IEnumerable<IGrouping<int, IntersectionResult>> results, int count)
        {
            // This returns an empty sequence, never null, when no group has the requested count.
            var intersectionSuccess = results.FirstOrDefault(r => r.Key == count);

            if (intersectionSuccess != null)
            {
                return intersectionSuccess.Select(r => r);
            }

            return new List<IntersectionResult>();
        }
    }
}
