/*
 * Holds a SoilSegment together with a list of geographic points as an IGeographicString; the list
 * starts empty and can be filled, but cannot be replaced from outside.
 */
using System.Collections.Generic;
using Quarovan.Geographic;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.DSoilModel.Forms
{
    internal class HighlightSoilSegment : IGeographicString
    {
        public HighlightSoilSegment()
        {
            Points = new List<IGeographicPoint>();
        }

        public SoilSegment SoilSegment { get; set; }

        /// <summary>
        /// Gets the points.
        /// </summary>
        /// <value>
        /// The points.
        /// </value>
        public IList<IGeographicPoint> Points { get; private set; }
    }
}
