/*
 * Base data shared by slip-surface types: the safety factor, the slice list, the two end points
 * and the slicing settings.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
namespace Quarovan.MacroStability.Data
{
    public class SlidingCurve : GeometryObject
    {
        private double safetyFactor;
        public double SafetyFactor
        {
            get { return safetyFactor; }
            set { safetyFactor = value; }
        }

        private readonly List<Slice> slices = new List<Slice>();
        public IList<Slice> Slices
        {
            get { return slices; }
        }

        public Point2D LeftPoint { get; set; }
        public Point2D RightPoint { get; set; }

        public double MaximumSliceWidth { get; set; }

        private bool leftToRight = true;
        public bool LeftToRight
        {
            get { return leftToRight; }
            set { leftToRight = value; }
        }

        /// <summary>
        /// Orders the slices by TopLeftX, the key Slice.CompareTo uses, and then numbers them 0, 1,
        /// 2 and so on. This keeps each Index, and the "Slice n" name built from it, equal to the
        /// slice's position.
        /// </summary>
        public void SetSliceIndices()
        {
            Slices.Sort();
            for (var i = 0; i < Slices.Count; i++)
            {
                Slices[i].Index = i;
            }
        }
    }
}
