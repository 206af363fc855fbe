using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;

namespace Quarovan.Geometry
{
    [XmlObjectType("Curve")]
    [Description("Curve")]
    public class GeometryCurve : GeometryObject
    {
        /// <summary>
        /// Formats are read once from GeometryPoint's X and Z properties, and ToString depends on
        /// them.
        /// </summary>
        private static readonly string FormatX = PropertyInfoSupport.GetPropertyInfo(typeof(GeometryPoint), "X").GetFormat(null);

        private static readonly string FormatZ = PropertyInfoSupport.GetPropertyInfo(typeof(GeometryPoint), "Z").GetFormat(null);

        private GeometryPoint endPoint;
        private GeometryPoint headPoint;
        private GeometrySurface surfaceAtLeft;
        private GeometrySurface surfaceAtRight;

        public GeometryCurve()
        {
        }

        public GeometryCurve(GeometryPoint headPoint, GeometryPoint endPoint)
        {
            this.headPoint = headPoint;
            this.endPoint = endPoint;
        }

        /// <summary>
        ///     Description of line
        /// </summary>
        [PropertyOrder(1)]
        [Browsable(false)] // hide this, because its power only becomes obvious when there is a derived class
        public override string Description
        {
            get { return base.Description; }
            // Setters go through the event publisher so that listeners see the change. Direct
            // field writes elsewhere in the class bypass this.
            set { DataEventPublisherHelper.SetAndNotify2<GeometryCurve, string>(this, out description, value, gc => gc.Description, true, true); }
        }

        /// <summary>
        ///     The name of the line. When no name is defined, a name will be created based on its head and end points.
        /// </summary>
        public override string Name
        {
            get
            {
                if (!String.IsNullOrEmpty(name))
                {
                    return name;
                }

                // Without an explicit name, the name is derived as "head-end". A missing point
                // leaves its side blank, for example "-P2".
                string headPointName = "";
                if (HeadPoint != null)
                {
                    headPointName += HeadPoint.Name.Trim();
                }

                headPointName += "-";

                if (EndPoint != null)
                {
                    headPointName += EndPoint.Name.Trim();
                }

                return headPointName;
            }
            set { name = value; }
        }

        /// <summary>
        ///     Geometrypoint where the line starts.
        /// </summary>
        [PropertyOrder(2)]
        [Browsable(false)]
        public virtual GeometryPoint HeadPoint
        {
            get { return headPoint; }
            set { DataEventPublisherHelper.SetAndNotify2<GeometryCurve, GeometryPoint>(this, out headPoint, value, gc => gc.HeadPoint, true, false); }
        }

        /// <summary>
        ///     Geometrypoint where the line ends.
        /// </summary>
        [PropertyOrder(3)]
        [Browsable(false)]
        public virtual GeometryPoint EndPoint
        {
            get { return endPoint; }
            set { DataEventPublisherHelper.SetAndNotify2<GeometryCurve, GeometryPoint>(this, out endPoint, value, gc => gc.EndPoint, true, false); }
        }

        /// <summary>
        ///     Length of the line
        /// </summary>
        [PropertyOrder(4)]
        [Unit(UnitType.Length)]
        [Format("F3")]
        [ReadOnly(true)]
        public double Length
        {
            get { return ComputeLength(); }
        }

        /// <summary>
        ///     Return the slope of the line with respect to the Z-axis in degrees
        /// </summary>
        [PropertyOrder(5)]
        [Format("F3")]
        [Unit(UnitType.Angle)]
        public double Slope
        {
            get { return ComputeSlope(); }
        }

        /// <summary>
        ///     The <see cref="GeometrySurface" /> that is delimited at the left side by this curve.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public virtual GeometrySurface SurfaceAtLeft
        {
            get { return surfaceAtLeft; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2<GeometryCurve, GeometrySurface>(this, out surfaceAtLeft, value, gc => gc.SurfaceAtLeft, true, false);
            }
        }

        /// <summary>
        ///     The <see cref="GeometrySurface" /> that is delimited at the right side by this curve.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public virtual GeometrySurface SurfaceAtRight
        {
            get { return surfaceAtRight; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2<GeometryCurve, GeometrySurface>(this, out surfaceAtRight, value,
                                                                                       gc => gc.SurfaceAtRight, true, false);
            }
        }

        /// <summary>
        ///     Function to check whether this line and the parameter line are connected
        /// </summary>
        public bool AreConnected(GeometryCurve curve)
        {
            // Connectivity is by shared point instances, not by equal coordinates. Two curves with
            // coincident but distinct points are not connected.
            return IsInstanceUsedByCurve(HeadPoint, curve) || IsInstanceUsedByCurve(EndPoint, curve);
        }

        public void AssignSurfacesFromCurve(GeometryCurve aCurve)
        {
            // Assigns the fields directly after BeforeChange, so no per-property notification is
            // raised for the two surfaces.
            if (aCurve.SurfaceAtLeft != surfaceAtLeft || aCurve.SurfaceAtRight != surfaceAtRight)
            {
                DataEventPublisher.BeforeChange(this); // Let listeners know we are going to edit
                surfaceAtRight = aCurve.SurfaceAtRight;
                surfaceAtLeft = aCurve.SurfaceAtLeft;
            }
        }

        /// <summary>
        /// Swapping the points flips the direction, so left and right surfaces must swap too to
        /// stay on the same physical side. The points notify through their setters, while the
        /// surfaces are swapped silently.
        /// </summary>
        public void Reverse()
        {
            GeometryPoint tempPoint = HeadPoint;
            HeadPoint = EndPoint;
            EndPoint = tempPoint;
            GeometrySurface tempSurface = surfaceAtLeft;
            surfaceAtLeft = surfaceAtRight;
            surfaceAtRight = tempSurface;
        }

        /// <summary>
        ///     This function tests if the point position of two curves are equal. Two curves are equal when their points are on
        ///     the same position.
        /// </summary>
        public bool LocationEquals(GeometryCurve aCurve)
        {
            // Direction-independent comparison, so a reversed copy of the curve counts as equal.
            // It throws if this curve's points are null.
            return (headPoint.LocationEquals(aCurve.HeadPoint) && endPoint.LocationEquals(aCurve.EndPoint)) ||
                   (headPoint.LocationEquals(aCurve.EndPoint) && endPoint.LocationEquals(aCurve.HeadPoint));
        }

        /// <summary>
        ///     Get the headpoint in a given direction
        /// </summary>
        public GeometryPoint GetHeadPoint(CurveDirection aDirection)
        {
            // Forward direction walks from head to end. Any other direction walks the curve reversed.
            if (aDirection == CurveDirection.Forward)
            {
                return headPoint;
            }

            return endPoint;
        }

        /// <summary>
        ///     Get the endpoint in a given direction
        /// </summary>
        public GeometryPoint GetEndPoint(CurveDirection aDirection)
        {
            if (aDirection == CurveDirection.Forward)
            {
                return endPoint;
            }

            return headPoint;
        }

        public double GetZ(double x)
        {
            // Outside the curve's X span, or with a missing point, the result is NaN rather than
            // an extrapolated value.
            if ((HeadPoint == null) || (EndPoint == null) || x < Math.Min(HeadPoint.X, EndPoint.X)
                || x > Math.Max(HeadPoint.X, EndPoint.X))
            {
                return Double.NaN;
            }

            // For near-vertical curves (X span under 0.001), the higher Z is returned to avoid
            // dividing by almost zero.
            if (Math.Abs(HeadPoint.X - EndPoint.X) < 0.001)
            {
                return Math.Max(HeadPoint.Z, EndPoint.Z);
            }

            // Example: head (0, 10), end (4, 2), x 1 gives fraction 0.25 and Z 8.
            double fractionUpToX = (x - HeadPoint.X) / (EndPoint.X - HeadPoint.X);
            return GeneralMathRoutines.LinearInterpolate(HeadPoint.Z, endPoint.Z, fractionUpToX);
        }

        public double GetX(double z)
        {
            if ((HeadPoint == null) || (EndPoint == null) || z < Math.Min(HeadPoint.Z, EndPoint.Z)
                || z > Math.Max(HeadPoint.Z, EndPoint.Z))
            {
                return Double.NaN;
            }

            // For near-horizontal curves, the larger X is returned for the same reason.
            if (Math.Abs(HeadPoint.Z - EndPoint.Z) < 0.001)
            {
                return Math.Max(HeadPoint.X, EndPoint.X);
            }

            double fractionUpToZ = (z - HeadPoint.Z) / (EndPoint.Z - HeadPoint.Z);
            return GeneralMathRoutines.LinearInterpolate(HeadPoint.X, endPoint.X, fractionUpToZ);
        }

        public override GeometryBounds GetGeometryBounds()
        {
            if (HeadPoint != null && EndPoint != null)
            {
                // The bounds are the union of the two end point boxes. Without both points the
                // result is null, which the + operator tolerates.
                return HeadPoint.GetGeometryBounds() + EndPoint.GetGeometryBounds();
            }

            return null;
        }

        public override bool ContainsPoint(Point3D point, double tolerance)
        {
            // The test works in the XZ plane, and the point's Y is ignored.
            return HeadPoint != null && EndPoint != null &&
                   Routines2D.DoesPointExistInLine(HeadPoint.GetPointXz(), EndPoint.GetPointXz(), point.GetPointXZ(),
                                                   tolerance);
        }

        public override string ToString()
        {
            if (HeadPoint != null && EndPoint != null)
            {
                // NOTE: don't edit this string! It makes sure that the same string is created as was created using the old serialization mechanism
                return String.Format("({0:" + FormatX + "},{1:" + FormatZ + "}) -> ({2:" + FormatX + "},{3:" + FormatZ + "})",
                    headPoint.X, headPoint.Z, endPoint.X, endPoint.Z);
            }

            return string.Empty;
        }

        /// <summary>
        /// Tests if the given geometryPoint is either the head or end point of the given curve 
        /// </summary>
        private static bool IsInstanceUsedByCurve(GeometryPoint geometryPoint, GeometryCurve curve)
        {
            // Null checks because function is also used to check empty points.
            if (geometryPoint != null)
            {
                // Reference equality is deliberate, because connection means the same point object
                // rather than a location match.
                if ((curve.HeadPoint != null) && (ReferenceEquals(geometryPoint, curve.HeadPoint)))
                {
                    return true;
                }

                if ((curve.EndPoint != null) && (ReferenceEquals(geometryPoint, curve.EndPoint)))
                {
                    return true;
                }
            }

            return false;
        }

        private double ComputeLength()
        {
            if (HeadPoint == null || EndPoint == null)
            {
                return 0.0;
            }

            // Length is measured in the XZ section plane, and a missing point gives 0.
            return Routines2D.Compute2DDistance(HeadPoint.X, HeadPoint.Z, EndPoint.X, EndPoint.Z);
        }

        private double ComputeSlope()
        {
            if (HeadPoint == null || EndPoint == null)
            {
                return Double.NaN;
            }

            // Slope is computed from the XZ coordinates, and a missing point gives NaN.
            return Routines2D.GetAngle(HeadPoint.X, HeadPoint.Z, EndPoint.X, EndPoint.Z);
        }
    }
}
