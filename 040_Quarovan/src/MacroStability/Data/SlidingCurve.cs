using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;


namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Holds the slices of one sliding curve. SetSliceIndices must run after slices are added or
    /// reordered, so that Index and Slice.Name match the position.
    /// </summary>
    public class SlidingCurve : GeometryObject
    {
        /// <summary>
        /// Slices between the left and right point any surface
        /// </summary>
        private readonly List<Slice> slices = new List<Slice>();

        public double SafetyFactor { get; set; }

        /// <summary>
        /// Initialize a new curve with a default rotation direction clockwise
        /// </summary>
        public bool LeftToRight { get; set; } = true;

        /// <summary>
        /// Initialize a new instance of <see cref="SlidingCurve"/>
        /// </summary>
        public SlidingCurve()
        {
        }

        /// <summary>
        /// The slices composing this sliding circle.
        /// </summary>
        public IList<Slice> Slices
        {
            // Returns the backing list itself, so callers fill it directly.
            get { return slices; }
        }

        public Point2D LeftPoint { get; set; }

        public Point2D RightPoint { get; set; }

        public double MaximumSliceWidth { get; set; }

        /// <summary>
        /// Sorts the slices with Slice.CompareTo, which orders them by TopLeftX, then numbers them
        /// 0, 1, 2 from left to right.
        /// </summary>
        public void SetSliceIndices()
        {
            Slices.Sort();
            for (var sliceIndex = 0; sliceIndex < Slices.Count; sliceIndex++)
            {
                Slices[sliceIndex].Index = sliceIndex;
            }
        }
    }
}
