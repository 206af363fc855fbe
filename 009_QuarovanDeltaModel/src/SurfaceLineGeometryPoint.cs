/*
 * Keeps a surface-line point between its neighbours along X: setting X clamps it to the previous
 * and next points' X values, and linking a neighbour on the wrong side throws
 * PointLocationIncorrectException.
 */
using System;

using Quarovan.Geotechnics.Exception;
using Quarovan.Geometry;

using Quarovan.Mathematics;


namespace Quarovan.DeltaModel
{
    public class SurfaceLineGeometryPoint : GeometryPoint
    {
        private GeometryPoint next;
        private GeometryPoint previous;

        public SurfaceLineGeometryPoint(double x, double y, double z)
            : base(x, y, z)
        {
        }

        private SurfaceLineGeometryPoint() : base(double.NaN, double.NaN, double.NaN)
        {
        }

        private SurfaceLineGeometryPoint(SurfaceLineGeometryPoint point) : base(point)
        {
        }

        public GeometryPoint Next
        {
            private get { return next; }
            set
            {
                // The order check is skipped for a null link or when this point's own X is NaN;
                // otherwise the next point must not lie left of this one.
                if (value == null || double.IsNaN(X) || ComputeDoubles.IsGreaterThanOrEqualTo(value.X, X))
                {
                    next = value;
                }
                else
                {
                    throw new PointLocationIncorrectException();
                }
            }
        }

        public GeometryPoint Previous
        {
            private get { return previous; }
            set
            {
                if (value == null || double.IsNaN(X) || ComputeDoubles.IsLessThanOrEqualTo(value.X, X))
                {
                    previous = value;
                }
                else
                {
                    throw new PointLocationIncorrectException();
                }
            }
        }

        public override double X
        {
            get { return base.X; }
            set { base.X = CutOffX(value); }
        }

        public override object Clone()
        {
            // The copy links to the same neighbour objects as the source point.
            return new SurfaceLineGeometryPoint(this) { next = next, previous = previous };
        }

        /// <summary>
        /// Example: previous at 2, next at 5; setting 7 gives min(7,5)=5, setting 1 gives
        /// max(1,2)=2. A null neighbour, or one with NaN X, sets no bound.
        /// </summary>
        private double CutOffX(double value)
        {
            var xValue = value;
            if (next != null && !double.IsNaN(next.X))
            {
                xValue = Math.Min(value,next.X);
            }

            if (previous != null && !double.IsNaN(previous.X))
            {
                xValue = Math.Max(xValue, previous.X);
            }

            return xValue;
        }
    }
}
