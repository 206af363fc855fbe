/*
 * Models a tie rod and its anchor in a vertical section, where world X becomes drawing X and world
 * Z becomes drawing Y. The stored angle, length and attachment height, plus an optional provider's
 * bottom and top locations, give two derived endpoints: the attachment point and the anchor point.
 * Setters for those values rebuild a two-point string sorted by X and wrap each change in before
 * and after publisher notifications. The rod strip and anchor rectangle are only refreshed by
 * UpdatePoints, and drawing, hit tests and bounds all read those stored points. Validation methods
 * report diameter and height conflicts, each with a repair action key for the repairer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Mathematics;
using PointInPolygon = Quarovan.Mathematics.PointInPolygon;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using Math = System.Math;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Representation of Anchor part in overview plan
    /// </summary>
    public class AnchorAttachment : GeometryObject, IVisibleEnabled, IAttachment
    {
        /// <summary>
        /// The PropertyChangedEventArgs Property value for Diameter.
        /// </summary>
        public const string DiameterProperty = "Diameter";

        /// <summary>
        /// The PropertyChangedEventArgs Property value for Length.
        /// </summary>
        public const string LengthProperty = "Length";

        /// <summary>
        /// The PropertyChangedEventArgs Property value for AttachmentHeight.
        /// </summary>
        public const string AttachmentHeightProperty = "AttachmentHeight";

        /// <summary>
        /// The PropertyChangedEventArgs Property value for Angle.
        /// </summary>
        public const string AngleProperty = "Angle";

        /// <summary>
        /// The PropertyChangedEventArgs Property value for InterAnchorDistance.
        /// </summary>
        public const string InterAnchorDistanceProperty = "InterAnchorDistance";

        /// <summary>
        /// The PropertyChangedEventArgs Property value for EModulus.
        /// </summary>
        public const string EModulusProperty = "EModulus";

        /// <summary>
        /// The PropertyChangedEventArgs Property value for PreTighteningForce.
        /// </summary>
        public const string PreTighteningForceProperty = "PreTighteningForce";

        /// <summary>
        /// The PropertyChangedEventArgs Property value for Height.
        /// </summary>
        public const string HeightProperty = "Height";

        /// <summary>
        /// The error message for a <see cref="AttachmentHeight"/> too low
        /// </summary>
        public const string AnchorAttachmentHeightTooLowMessage =
            "Tie Rod attachment is below the bottom of the Pile Sheet";

        /// <summary>
        /// The error message for a <see cref="AttachmentHeight"/> too high
        /// </summary>
        public const string AnchorAttachmentHeightTooHighMessage =
            "Tie Rod attachment is above the top of the Pile Sheet";

        /// <summary>
        /// Each offset is a (parallel, perpendicular) pair used by UpdateRodPoints. The 11 and 21
        /// pairs sit at the anchor end, 0.5 either side of the rod axis. The 12 and 22 pairs sit at
        /// the attachment end and are pulled 3 back past the attachment point, so the rod outline
        /// is a strip 1 wide. These static fields can use constants declared below them because
        /// const values are fixed at compile time.
        /// </summary>
        private static readonly Point2D offset11 = new Point2D(0.0, -PerpendicularOffset);
        private static readonly Point2D offset12 = new Point2D(-ParallelOffset, -PerpendicularOffset);
        private static readonly Point2D offset21 = new Point2D(0.0, PerpendicularOffset);
        private static readonly Point2D offset22 = new Point2D(-ParallelOffset, PerpendicularOffset);
        private const float PerpendicularOffset = 0.5f;
        private const float ParallelOffset = 3.0f;
        /// <summary>
        /// Size of the rectangle drawn around the anchor point. The width runs along the rod axis
        /// and the height runs across it, both centred on the anchor point.
        /// </summary>
        private const float AnchorWidth = 5.0f;
        private const float AnchorHeight = 2.0f;

        /// <summary>
        /// The angle is in radians from horizontal. The attachment height is added to the
        /// provider's bottom Z, so it is measured from the bottom of the provider rather than from
        /// zero.
        /// </summary>
        private double angle;
        private double attachmentHeight;
        private double diameter;
        private double eModulus;
        private double interAnchorDistance;
        private double length;
        private double preTighteningForce;

        [Label("Attachment Point")]
        [Description("The point where the anchor is attached")]
        public Point3D AttachmentPoint
        {
            get
            {
                // With no provider the attachment sits at X 0, and the attachment height is used
                // directly as Z.
                if (AttachmentProvider == null)
                {
                    return new Point3D(0, 0, attachmentHeight);
                }

                // get parent points
                Point3D bottomLocation = AttachmentProvider.BottomLocation();
                Point3D topLocation = AttachmentProvider.TopLocation();
                // interpolate
                var componentX = bottomLocation.X + attachmentHeight / (topLocation.Z - bottomLocation.Z) * (topLocation.X - bottomLocation.X);
                var componentZ = bottomLocation.Z + attachmentHeight;
                return new Point3D(componentX, 0, componentZ);
            }
        }

        [Label("Anchor Point")]
        [Description("The point of the anchor in the ground")]
        public Point3D AnchorPoint
        {
            get
            {
                Point3D attachmentPt = AttachmentPoint;
                // The anchor lies length away from the attachment point in the direction of the
                // angle. Example: attachment (3, 0, -5), length 10, angle -π/6 gives X ≈ 3 + 8.66
                // = 11.66 and Z = -5 - 5 = -10.
                var componentX = attachmentPt.X + length * Math.Cos(angle);
                var componentZ = attachmentPt.Z + length * Math.Sin(angle);
                return new Point3D(componentX, 0, componentZ);
            }
        }

        [Validate]
        public ValidationResult[] InterAnchorDistanceLargerThanDiameter()
        {
            // The comparison is strict, so equal values pass; that equality is exactly what the
            // matching repair produces. Example: distance 0.1 with diameter 0.2 reports one error.
            if (interAnchorDistance < diameter)
            {
                return new[]
                {
                    new ValidationResult(ValidationResultType.Error,
                                         "Inter Anchor Distance should be larger than Anchor Diameter", this,
                                         DiameterProperty, "InterAnchorDistanceRepairAction",
                                         new AnchorAttachmentRepairer())
                };
            }

            return new ValidationResult[0];
        }

        [Validate]
        public ValidationResult[] CheckAttachmentHeight()
        {
            // The low check runs first, so at most one result comes back. Zero means the
            // provider's bottom in AttachmentPoint. The upper limit against the provider's Height
            // is only checked when a provider is set.
            if (AttachmentHeight < 0)
            {
                return new[]
                {
                    new ValidationResult(ValidationResultType.Error, AnchorAttachmentHeightTooLowMessage, this,
                                         AttachmentHeightProperty, "FixAnchorToSheetPilingBottom",
                                         AnchorAttachmentRepairer)
                };
            }

            if (AttachmentProvider != null && AttachmentHeight > AttachmentProvider.Height)
            {
                return new[]
                {
                    new ValidationResult(ValidationResultType.Error, AnchorAttachmentHeightTooHighMessage, this,
                                         AttachmentHeightProperty, "FixAnchorToSheetPilingBottom",
                                         AnchorAttachmentRepairer)
                };
            }

            return new ValidationResult[0];
        }

        /// <summary>
        /// Moves the anchor end horizontally while the attachment point stays fixed; the move
        /// becomes a new angle and length.
        /// </summary>
        public void TranslateAnchorX(double x)
        {
            TranslateAnchorXZ(x, 0);
        }

        public void TranslateAnchorZ(double z)
        {
            TranslateAnchorXZ(0, z);
        }

        public void TranslateAnchorXZ(double x, double z)
        {
            // The vector from the attachment point to the anchor, rebuilt from the stored length
            // and angle rather than read from AnchorPoint.
            var prevPosition = new Point3D(length * Math.Cos(angle), 0, length * Math.Sin(angle));
            var translated = prevPosition + new Point3D(x, 0, z);
            // Publishing is suspended while Angle and Length are set one after the other. Each
            // setter rebuilds the point string, so the final string reflects both new values.
            DataEventPublisher.SuspendThenInvokeAndResumeDataPublishing(
                () =>
                {
                    // Math.Atan returns a value within [-π/2, π/2], the same range the Angle
                    // attributes allow. Example: length 10, angle 0, moved by z = -10 gives the
                    // vector (10, -10) and an angle of -π/4.
                    Angle = Math.Atan(translated.Z / translated.X);
                    Length = translated.Length();
                });
        }

        public void UpdatePointString()
        {
            // The string is cleared first so it holds exactly the two current endpoints after each
            // rebuild.
            PointString.Points.Clear();
            Point3D top = AttachmentPoint;
            Point3D bottom = AnchorPoint;
            var unsorted = new[]
            {
                new GeometryPoint(top.X, top.Y, top.Z),
                new GeometryPoint(bottom.X, bottom.Y, bottom.Z)
            };
            // The endpoints are sorted by ascending X, so the string runs left to right whichever
            // end is further left. OrderBy is stable, so when both X values are equal the
            // attachment point stays first.
            PointString.Points.AddRange(unsorted.OrderBy(p => p.X));
            // Listeners are notified only after the string has been fully rebuilt.
            DataEventPublisher.AfterChange(PointString);
        }

        /// <summary>
        /// Left out of XML serialization; its contents can be rebuilt from angle, length and
        /// attachment height.
        /// </summary>
        [XmlIgnore]
        public GeometryPointString PointString { get; } = new GeometryPointString();

        public AnchorAttachment(Point2D line1Point1, Point2D line1Point2,
                                Point2D line2Point1, Point2D line2Point2)
        {
            // The constructor keeps the caller's Point2D instances. UpdateRodPoints assigns X and
            // Y through these get-only properties, which only compiles if Point2D is a reference
            // type, so the caller's objects are changed in place.
            Line1Point1 = line1Point1;
            Line1Point2 = line1Point2;
            Line2Point1 = line2Point1;
            Line2Point2 = line2Point2;

            // The anchor corners start as fresh points; UpdateAnchorPoints replaces them with new
            // instances rather than mutating them.
            AnchorPointBl = new Point2D();
            AnchorPointBr = new Point2D();
            AnchorPointTr = new Point2D();
            AnchorPointTl = new Point2D();
        }

        public Point2D Line1Point1 { get; }

        public Point2D Line1Point2 { get; }

        public Point2D Line2Point1 { get; }

        public Point2D Line2Point2 { get; }

        public Point2D AnchorPointTl { get; private set; }

        public Point2D AnchorPointTr { get; private set; }

        public Point2D AnchorPointBr { get; private set; }

        public Point2D AnchorPointBl { get; private set; }

        /// <summary>
        /// May be null. It changes how AttachmentPoint is computed and whether the upper height
        /// check runs. The height repairs read it without a null check.
        /// </summary>
        public IAttachmentProvider AttachmentProvider { get; set; }

        [Unit(UnitType.Length, GeometryLengthUnit.m)]
        [Label("Anchor X")]
        [Description("X coordinate of the anchor")]
        [Category("Structural")]
        [Format("F2")]
        [Minimum(0, true, 1e-06)]
        public double X
        {
            get
            {
                return AnchorPoint.X;
            }
            set
            {
                // The absolute target is turned into a delta from the current anchor X. Example: X
                // is 11.66 and is set to 12, so 0.34 is passed on; the attachment point stays, and
                // the angle and length change.
                var xDelta = value - X;
                TranslateAnchorX(xDelta);
            }
        }

        [Unit(UnitType.Length, GeometryLengthUnit.m)]
        [Category("Structural")]
        [Format("F2")]
        [Minimum(-100000, true, 1e-06)]
        [Maximum(100000, true, 1e-06)]
        public double Z
        {
            get
            {
                return AnchorPoint.Z;
            }
            set
            {
                // Same as X, but the delta is applied to Z, so the anchor moves vertically.
                var zDelta = value - Z;
                TranslateAnchorZ(zDelta);
            }
        }

        [Unit(UnitType.Length, GeometryLengthUnit.m)]
        [Label("Length")]
        [Description("Length of the Tie Rod")]
        [Category("Structural")]
        [Minimum(0.01, true, 1e-06)]
        [Maximum(1000, true, 1e-06)]
        [Format("F2")]
        public double Length
        {
            get
            {
                return length;
            }
            set
            {
                // Order is BeforeChange, assign, rebuild the point string, then AfterChange, so
                // AfterChange listeners see the updated geometry. The rod strip and anchor
                // rectangle are not updated here.
                DataEventPublisher.BeforeChange(this, LengthProperty);
                length = value;
                UpdatePointString();
                DataEventPublisher.AfterChange(this, LengthProperty);
            }
        }

        [Unit(UnitType.Length, GeometryLengthUnit.m)]
        [Label("Diameter")]
        [Description("Diameter of the Tie Rod")]
        [Category("Structural")]
        [Minimum(0, true, 1e-06)]
        [Format("F2")]
        public double Diameter
        {
            get
            {
                return diameter;
            }
            set
            {
                // Diameter does not affect geometry, so the point string is not rebuilt; it is
                // only used in validation.
                DataEventPublisher.BeforeChange(this, DiameterProperty);
                diameter = value;
                DataEventPublisher.AfterChange(this, DiameterProperty);
            }
        }

        [Unit(UnitType.Angle, GeometryAngleUnit.rad)]
        [Label("Attachment Angle")]
        [Description("Angle of Attachment of the Tie Rod (0 is horizontal)")]
        [Category("Structural")]
        [Format("F2")]
        [Minimum(-Math.PI / 2, true, 1e-06)]
        [Maximum(Math.PI / 2, true, 1e-06)]
        public double Angle
        {
            get
            {
                return angle;
            }
            set
            {
                // Changing the angle moves the anchor point, so the point string is rebuilt before
                // AfterChange, as in Length.
                DataEventPublisher.BeforeChange(this, AngleProperty);
                angle = value;
                UpdatePointString();
                DataEventPublisher.AfterChange(this, AngleProperty);
            }
        }

        [Unit(UnitType.Length, GeometryLengthUnit.m)]
        [Label("Inter-anchor Distance")]
        [Description("Distance between consecutive anchors in the Y direction ")]
        [Category("Structural")]
        [Format("F2")]
        public double InterAnchorDistance
        {
            get
            {
                return interAnchorDistance;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, InterAnchorDistanceProperty);
                // In this class the value is only read by the inter-anchor distance validation.
                interAnchorDistance = value;
                DataEventPublisher.AfterChange(this, InterAnchorDistanceProperty);
            }
        }

        [Unit(UnitType.LargePressure, LargePressureUnit.MPa)]
        [Label("E Modulus")]
        [Description("E Modulus of the Tie Rod")]
        [Category("Material")]
        [Format("F5")]
        [Minimum(1, true, 1e-06)]
        [Maximum(9000000000.0, true, 1e-06)]
        public double EModulus
        {
            get
            {
                return eModulus;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, EModulusProperty);
                eModulus = value;
                DataEventPublisher.AfterChange(this, EModulusProperty);
            }
        }

        [Unit(UnitType.Force, ForceUnit.kN)]
        [Label("Pre-tension Force")]
        [Description("The force on the Anchor as a result of ground load")]
        [Category("Material")]
        [Format("F2")]
        [Minimum(0, true, 1e-06)]
        [Maximum(10000000.0, true, 1e-06)]
        public double PreTighteningForce
        {
            get
            {
                return preTighteningForce;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, PreTighteningForceProperty);
                preTighteningForce = value;
                DataEventPublisher.AfterChange(this, PreTighteningForceProperty);
            }
        }

        [Unit(UnitType.Length, GeometryLengthUnit.m)]
        [Label("Attachment Height")]
        [Description("Absolute Attachment Height of the Tie Rod")]
        [Category("Structural")]
        [Format("F2")]
        [Minimum(-100000, true, 1e-06)]
        [Maximum(100000, true, 1e-06)]
        public double AttachmentHeight
        {
            get
            {
                return attachmentHeight;
            }
            set
            {
                // The anchor point is derived from the attachment point, so changing this height
                // moves both endpoints of the point string.
                DataEventPublisher.BeforeChange(this, AttachmentHeightProperty);
                attachmentHeight = value;
                UpdatePointString();
                DataEventPublisher.AfterChange(this, AttachmentHeightProperty);
            }
        }

        public void UpdatePoints()
        {
            // Both steps read AnchorPoint and AttachmentPoint as they are now, so their order does
            // not matter. Call this after any geometry change and before drawing, hit testing or
            // reading bounds.
            UpdateRodPoints();
            UpdateAnchorPoints();
        }

        private void UpdateRodPoints()
        {
            Point2D perpendicularUnitVector = PerpendicularUnitVector();
            Point2D parallelUnitVector = ParallelUnitVector();
            // Each coordinate is the endpoint plus parallel × offset.X plus perpendicular ×
            // offset.Y, with drawing Y taken from world Z. Example: for angle 0, parallel is (1,
            // 0) and perpendicular is (0, 1). Line1Point1 is then the anchor plus (0, -0.5), and
            // Line1Point2 is the attachment point plus (-3, -0.5).
            Line1Point1.X = (AnchorPoint.X + parallelUnitVector.X * offset11.X) + perpendicularUnitVector.X * offset11.Y;
            Line1Point1.Y = (AnchorPoint.Z + parallelUnitVector.Y * offset11.X) + perpendicularUnitVector.Y * offset11.Y;
            Line1Point2.X = (AttachmentPoint.X + parallelUnitVector.X * offset12.X) + perpendicularUnitVector.X * offset12.Y;
            Line1Point2.Y = (AttachmentPoint.Z + parallelUnitVector.Y * offset12.X) + perpendicularUnitVector.Y * offset12.Y;
            Line2Point1.X = (AnchorPoint.X + parallelUnitVector.X * offset21.X) + perpendicularUnitVector.X * offset21.Y;
            Line2Point1.Y = (AnchorPoint.Z + parallelUnitVector.Y * offset21.X) + perpendicularUnitVector.Y * offset21.Y;
            Line2Point2.X = (AttachmentPoint.X + parallelUnitVector.X * offset22.X) + perpendicularUnitVector.X * offset22.Y;
            Line2Point2.Y = (AttachmentPoint.Z + parallelUnitVector.Y * offset22.X) + perpendicularUnitVector.Y * offset22.Y;
        }

        private void UpdateAnchorPoints()
        {
            Point3D anchor = AnchorPoint;
            double anchorX = anchor.X;
            double anchorZ = anchor.Z;
            double cosAngle = Math.Cos(angle);
            double sinAngle = Math.Sin(angle);

            // The corners of the unrotated rectangle are rotated by the rod angle and moved onto
            // the anchor. Example: angle 0 and anchor (10, -4) give Tl (7.5, -3), Tr (12.5, -3),
            // Br (12.5, -5) and Bl (7.5, -5).
            AnchorPointTl = ComputeRotatedPoint(-AnchorWidth / 2.0, AnchorHeight / 2.0,
                                                anchorX, anchorZ, cosAngle, sinAngle);
            AnchorPointTr = ComputeRotatedPoint(AnchorWidth / 2.0, AnchorHeight / 2.0,
                                                anchorX, anchorZ, cosAngle, sinAngle);
            AnchorPointBr = ComputeRotatedPoint(AnchorWidth / 2.0, -AnchorHeight / 2.0,
                                                anchorX, anchorZ, cosAngle, sinAngle);
            AnchorPointBl = ComputeRotatedPoint(-AnchorWidth / 2.0, -AnchorHeight / 2.0,
                                                anchorX, anchorZ, cosAngle, sinAngle);
        }

        private Point2D ComputeRotatedPoint(double x, double y, double offsetX, double offsetY,
                                            double cosa, double sina)
        {
            // A standard 2D rotation by the given cosine and sine, then a translation, with the
            // result narrowed to float.
            var result = new Point2D((float) (x * cosa - y * sina),
                                     (float) (x * sina + y * cosa));
            result.X += (float) offsetX;
            result.Y += (float) offsetY;
            return result;
        }

        private Point2D ParallelUnitVector()
        {
            // The unit direction from the attachment point toward the anchor in the X-Z plane.
            // Example: dx 3 and dz -4 give length 5 and the vector (0.6, -0.8).
            double dx = AnchorPoint.X - AttachmentPoint.X;
            double dz = AnchorPoint.Z - AttachmentPoint.Z;

            // The rod is apparently a single point
            if (dx == 0.0 && dz == 0.0)
            {
                // Returning a zero vector avoids dividing by zero. It cancels every offset, so all
                // four rod corners then fall on the endpoints.
                return new Point2D(0.0, 0.0);
            }

            double inverseLength = 1.0 / Math.Sqrt(dx * dx + dz * dz);
            dx *= inverseLength;
            dz *= inverseLength;

            return new Point2D((float) dx, (float) dz);
        }

        private Point2D PerpendicularUnitVector()
        {
            Point2D parVect = ParallelUnitVector();
            // Rotates the parallel vector 90° counterclockwise, for example (0.6, -0.8) becomes
            // (0.8, 0.6).
            return new Point2D(-parVect.Y, parVect.X);
        }

        public IEnumerable<Point2D> RodDrawPoints()
        {
            // This order walks around the strip's edge: anchor side at -0.5, attachment side at
            // -0.5, attachment side at +0.5, then anchor side at +0.5. Because of that order the
            // polygon never crosses itself.
            return new[] {Line1Point1, Line1Point2, Line2Point2, Line2Point1};
        }

        public IEnumerable<Point2D> AnchorDrawPoints()
        {
            // The corners are listed in order around the rectangle's edge, so they form a simple
            // polygon for drawing and hit tests.
            return new[] {AnchorPointTl, AnchorPointTr, AnchorPointBr, AnchorPointBl};
        }

        public bool IsPointInRod(Point3D point, double tolerance)
        {
            // The test uses the point's X and Z against the stored drawing points, so it is only
            // as current as the last UpdatePoints. Any result other than OutsidePolygon counts as
            // a hit.
            PointInPolygon intersect =
                Routines2D.CheckIfPointIsInPolygon(
                    RodDrawPoints().Select(p => new Point2D(p.X, p.Y)).ToList(),
                    point.X, point.Z);
            return intersect != PointInPolygon.OutsidePolygon;
        }

        public bool IsPointInAnchor(Point3D point, double tolerance)
        {
            // Same test as IsPointInRod, but against the four anchor rectangle corners.
            PointInPolygon intersect =
                Routines2D.CheckIfPointIsInPolygon(
                    AnchorDrawPoints().Select(p => new Point2D(p.X, p.Y)).ToList(),
                    point.X, point.Z);
            return intersect != PointInPolygon.OutsidePolygon;
        }

        public override GeometryBounds GetGeometryBounds()
        {
            // Both ranges start from the opposite extremes so the first point sets all four
            // limits. There are always eight points, four from the rod and four from the anchor,
            // so the loop never runs empty. The Y range here is world Z.
            double minY, maxY;
            double minX = minY = double.MaxValue;
            double maxX = maxY = double.MinValue;
            var points = new List<Point2D>(RodDrawPoints());
            points.AddRange(AnchorDrawPoints());
            foreach (Point2D pt in points)
            {
                minX = Math.Min(pt.X, minX);
                maxX = Math.Max(pt.X, maxX);
                minY = Math.Min(pt.Y, minY);
                maxY = Math.Max(pt.Y, maxY);
            }

            return new GeometryBounds(minX, maxX, minY, maxY);
        }

        public override bool ContainsPoint(Point3D point, double tolerance)
        {
            // A point counts as contained if it hits either the rod strip or the anchor rectangle.
            return IsPointInRod(point, tolerance) || IsPointInAnchor(point, tolerance);
        }

        public bool IsVisible(string property)
        {
            // No property is hidden or disabled, whatever name is passed.
            return true;
        }

        public bool IsEnabled(string property)
        {
            return true;
        }

        /// <summary>
        /// A single shared repairer is attached to every attachment-height validation result.
        /// </summary>
        private static readonly AnchorAttachmentRepairer AnchorAttachmentRepairer = new AnchorAttachmentRepairer();
    }
}
