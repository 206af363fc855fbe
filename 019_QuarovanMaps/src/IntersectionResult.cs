using System.Collections.Generic;

namespace Quarovan.Maps
{
    using NetTopologySuite.Geometries;

    /// <summary>
    /// Simple helper class for a intersection result.
    /// </summary>
    public class IntersectionResult
    {
        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        public IFeature Source { get; set; }

        /// <summary>
        /// Gets or sets the target.
        /// </summary>
        public IFeature Target { get; set; }

        /// <summary>
        /// Gets or sets the intersection points.
        /// </summary>
        public IEnumerable<Coordinate> IntersectionPoints { get; set; }
    }
}
