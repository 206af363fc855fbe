/*
 * Describes an axis-aligned rectangle in the X–Z plane, set by two X and two Z coordinates, plus
 * an interval count along Z. Each setter publishes BeforeChange and AfterChange only when the
 * value actually changes. GetGeometryBounds builds a new GeometryBounds from the four coordinates
 * on each call, and ContainsPoint delegates to those bounds. Shape queries therefore always follow
 * the current property values.
 */
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Stability
{
    public class HorizontalBalance : GeometryObject
    {
        /// <summary>
        /// The constructor sets this to 1, the lower limit of its Minimum attribute, while the four
        /// coordinates start at 0.
        /// </summary>
        private int nZInterval;
        private double xLeft;
        private double xRight;
        private double zBottom;
        private double zTop;
        public HorizontalBalance()
        {
            this.nZInterval = 1;
        }
        /// <summary>
        /// The attributes are metadata for range, unit, display format and property order; the
        /// setter does not check the range, so it stores any value it is given.
        /// </summary>
        [Minimum(-1000000.0, true, 1e-06)]
        [Maximum(1000000.0, true, 1e-06)]
        [Unit(UnitType.LengthCoordinate)]
        [Format("F3")]
        [PropertyOrder(0)]
        public double XLeft
        {
            get
            {
                return this.xLeft;
            }
            set
            {
                // Assigning the value already stored returns without publishing, so a no-op
                // assignment raises no change pair; every setter in this class uses the same
                // guard.
                if (value != this.xLeft)
                {
                    DataEventPublisher.BeforeChange(this, "XLeft");
                    this.xLeft = value;
                    DataEventPublisher.AfterChange(this, "XLeft");
                }
            }
        }
        [Minimum(-1000000.0, true, 1e-06)]
        [Maximum(1000000.0, true, 1e-06)]
        [PropertyOrder(1)]
        [Format("F3")]
        [Unit(UnitType.LengthCoordinate)]
        public double XRight
        {
            get
            {
                return this.xRight;
            }
            set
            {
                if (value != this.xRight)
                {
                    DataEventPublisher.BeforeChange(this, "XRight");
                    this.xRight = value;
                    DataEventPublisher.AfterChange(this, "XRight");
                }
            }
        }
        [Minimum(-1000000.0, true, 1e-06)]
        [Maximum(1000000.0, true, 1e-06)]
        [PropertyOrder(2)]
        [Format("F3")]
        [Unit(UnitType.LengthCoordinate)]
        public double ZTop
        {
            get
            {
                return this.zTop;
            }
            set
            {
                if (value != this.zTop)
                {
                    DataEventPublisher.BeforeChange(this, "ZTop");
                    this.zTop = value;
                    DataEventPublisher.AfterChange(this, "ZTop");
                }
            }
        }
        [PropertyOrder(3)]
        [Unit(UnitType.LengthCoordinate)]
        [Minimum(-1000000.0, true, 1e-06)]
        [Maximum(1000000.0, true, 1e-06)]
        [Format("F3")]
        public double ZBottom
        {
            get
            {
                return this.zBottom;
            }
            set
            {
                if (value != this.zBottom)
                {
                    DataEventPublisher.BeforeChange(this, "ZBottom");
                    this.zBottom = value;
                    DataEventPublisher.AfterChange(this, "ZBottom");
                }
            }
        }
        [PropertyOrder(4)]
        [Minimum(1.0, true, 1e-06)]
        [Maximum(50.0, true, 1e-06)]
        [Format("F3")]
        [Unit(UnitType.General)]
        public int NZInterval
        {
            get
            {
                return this.nZInterval;
            }
            set
            {
                if (value != this.NZInterval)
                {
                    DataEventPublisher.BeforeChange(this, "NZInterval");
                    this.nZInterval = value;
                    DataEventPublisher.AfterChange(this, "NZInterval");
                }
            }
        }
        /// <summary>
        /// Nothing orders the pairs: XLeft is not forced below XRight, nor ZBottom below ZTop, and
        /// the values reach GeometryBounds as stored.
        /// </summary>
        public override GeometryBounds GetGeometryBounds()
        {
            return new GeometryBounds(this.XLeft, this.XRight, this.ZBottom, this.ZTop);
        }
        public override bool ContainsPoint(Point3D point, double tolerance)
        {
            // Only X and Z are passed, so the point's Y plays no part: a rectangle with XLeft 0,
            // XRight 10, ZBottom -5 and ZTop 2 is tested with (point.X, point.Z) whatever point.Y
            // is.
            return this.GetGeometryBounds().ContainsPoint(point.X, point.Z);
        }
    }
}
