/*
 * Straight segment between two GeometryPoint objects in the XZ plane, whose start and end
 * coordinates can be edited as plain numbers. Each coordinate property reads from or writes to the
 * held point and wraps every write in DataEventPublisher BeforeChange and AfterChange calls named
 * after that property. Bounds and point containment are both worked out from the two endpoints
 * only.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;

namespace Quarovan.Geometry
{
    /// <summary>
    /// Straight line between two GeometryPoint objects
    /// </summary>
    /// <remarks>
    /// The Y values are not taken into account
    /// </remarks>
    public class GeometryPointSegment : GeometryObject
    {
        /// <summary>
        /// Both points start at the origin, so the coordinate getters and setters have a point to
        /// use before any point is assigned.
        /// </summary>
        public GeometryPointSegment()
        {
            this.endPoint = GeometryPoint.CreateNewXZPoint(0, 0);
            this.startPoint = GeometryPoint.CreateNewXZPoint(0, 0);
        }

        private GeometryPoint endPoint;

        private GeometryPoint startPoint;

        #region IGeometryObject Members

        [Browsable(false)]
        public GeometryPoint StartPoint
        {
            get
            {
                return this.startPoint;
            }

            set
            {
                // A null value is ignored and the previous point stays in place.
                if (value != null)
                {
                    // The segment keeps the caller's point object itself, not a copy, so later
                    // edits to that point show up here and the coordinate setters change the
                    // caller's point.
                    this.startPoint = value;
                    // Writing the point's own values back raises segment change events for StartX
                    // and StartZ. The point's X and Z setters return early on an equal value, so
                    // the point itself reports no change.
                    this.StartX = this.startPoint.X;
                    this.StartZ = this.startPoint.Z;
                }
            }
        }

        [Browsable(false)]
        public GeometryPoint EndPoint
        {
            get
            {
                return this.endPoint;
            }

            set
            {
                if (value != null)
                {
                    // Same as StartPoint: the reference is kept, and the EndX and EndZ write-back
                    // raises segment events but leaves the point's values unchanged.
                    this.endPoint = value;
                    this.EndX = this.endPoint.X;
                    this.EndZ = this.endPoint.Z;
                }
            }
        }

        [Unit(UnitType.Length)]
        [Minimum(-1e6)]
        [Maximum(1e6)]
        [PropertyOrder(1, 1)]
        [Label("X-start")]
        [Description("X-coordinate of starting point")]
        [XmlIgnore]
        [Format("F2")]
        public double StartX
        {
            get
            {
                return this.startPoint.X;
            }

            set
            {
                // The Before event goes out before the point changes and the After event after it,
                // so listeners can see the old and the new value.
                DataEventPublisher.BeforeChange(this, StaticReflection.GetMemberName<GeometryPointSegment>(this, s => s.StartX));
                this.startPoint.X = value;
                DataEventPublisher.AfterChange(this, StaticReflection.GetMemberName<GeometryPointSegment>(this, s => s.StartX));
            }
        }

        [Unit(UnitType.Length)]
        [Minimum(-1e6)]
        [Maximum(1e6)]
        [PropertyOrder(1, 2)]
        [Label("Z-start")]
        [Description("Z-coordinate of starting point")]
        [XmlIgnore]
        [Format("F2")]
        public double StartZ
        {
            get
            {
                return this.startPoint.Z;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, StaticReflection.GetMemberName<GeometryPointSegment>(this, s => s.StartZ));
                this.startPoint.Z = value;
                DataEventPublisher.AfterChange(this, StaticReflection.GetMemberName<GeometryPointSegment>(this, s => s.StartZ));
            }
        }

        [Unit(UnitType.Length)]
        [Minimum(-1e6)]
        [Maximum(1e6)]
        [PropertyOrder(1, 3)]
        [Label("X-end")]
        [Description("X-coordinate of end point")]
        [XmlIgnore]
        [Format("F2")]
        public double EndX
        {
            get
            {
                return this.endPoint.X;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, StaticReflection.GetMemberName<GeometryPointSegment>(this, s => s.EndX));
                this.endPoint.X = value;
                DataEventPublisher.AfterChange(this, StaticReflection.GetMemberName<GeometryPointSegment>(this, s => s.EndX));
            }
        }

        [Unit(UnitType.Length)]
        [Minimum(-1e6)]
        [Maximum(1e6)]
        [PropertyOrder(1, 4)]
        [Label("Z-end")]
        [Description("Z-coordinate of end point")]
        [XmlIgnore]
        [Format("F2")]
        public double EndZ
        {
            get
            {
                return this.endPoint.Z;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, StaticReflection.GetMemberName<GeometryPointSegment>(this, s => s.EndZ));
                this.endPoint.Z = value;
                DataEventPublisher.AfterChange(this, StaticReflection.GetMemberName<GeometryPointSegment>(this, s => s.EndZ));
            }
        }


        public override GeometryBounds GetGeometryBounds()
        {
            // Each endpoint gives a zero-size box (X, X, Z, Z), and the two boxes are combined
            // with the + operator of GeometryBounds.
            return this.StartPoint.GetGeometryBounds() + this.EndPoint.GetGeometryBounds();
        }

        /// <summary>
        /// This method assumes the segment to be on the xz plane and does not take the y position of the point into account.
        /// Furthermore, this method assumes an infinite small length for points.
        /// </summary>
        /// <param name="point">The point to check</param>
        /// <param name="tolerance">the allowable offset for the point, for which it still could lie on the sgement.</param>
        /// <returns>Returns true, if this point lies on the segment of this point segment, otherwise, false </returns>
        public override bool ContainsPoint(Point3D point, double tolerance)
        {
            // Both endpoints and the tested point are reduced to (X, Z), so a point with any Y
            // value counts as on the segment if its X and Z lie within tolerance.
            return Routines2D.DoesPointExistInLine(this.StartPoint.GetPointXz(), this.EndPoint.GetPointXz(), point.GetPointXZ(), tolerance);
        }

        #endregion
    }
}
