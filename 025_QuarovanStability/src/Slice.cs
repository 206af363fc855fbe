/*
 * Represents one vertical slice of soil above a sliding curve. It holds the slice's four corner
 * points, the stresses and forces assigned to it, and geometry values derived from those corners.
 * GetVectors chains the slice's forces tip to tail into a force polygon for display. The
 * Spencer-model methods share private fields: DetermineResultantNorm and DetermineResultantMoment
 * must run before DetermineSliceForcesAndSlopes, which calls DetermineResultantForce.
 * DetermineInterSliceForces instead reads resultantForce, resultantAngle and resultantMoment as
 * they already stand. CompareTo orders slices left to right, and IsVisible hides interslice values
 * that are still NaN.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Mathematics;
using Quarovan.Standard;

namespace Quarovan.Stability
{
    public class Slice : IComparable<Slice>,IVisibleEnabled
    {
        public const double CMinSliceWidth = 0.001;
        /// <summary>
        /// Threshold below which the horizontal force sum in DetermineSliceForcesAndSlopes counts
        /// as zero, so no division by it happens.
        /// </summary>
        private const double CAlmostZero = 1e-7;
        /// <summary>
        /// Phi is kept in degrees and converted with this factor wherever its tangent is needed.
        /// </summary>
        private const double CDegreeToRad = Math.PI / 180.0;

        private double cohesion;
        private double degreeofConsolidationPorePressure;
        private double porePressureDueToDegreeOfConsolidationLoad;
        private double dilatancy;
        private double effectiveStress;
        private double excessPorePressure;
        private double externalLoad;
        private double hPoreOnSurface;
        private double horizontalQuakeforce;
        private double hydrostaticPorePressure;
        private int index;
        private double leftForce;
        private double leftForceAngle;
        private double loadStress;
        private double normalStress;
        private double oCR;
        private double pGrens;
        private double pOP;

        private double phi;

        private double piezometricPorePressure;
        private double poreOnSurface;
        private double resultantAngle;
        private double resultantForce;
        private double resultantMoment;
        /// <summary>
        /// Set only by DetermineResultantNorm and read by DetermineResultantForce and
        /// DetermineSliceForcesAndSlopes, so it must be computed first with the same tmpSafety.
        /// </summary>
        private double resultantNorm;
        private double rightForce;
        private double rightForceAngle;
        private double shearStress;
        private double sigmaSoilQuake;
        private SlidingCurve slidingCurve;
        private double soilStress;
        private double temploadStress;
        /// <summary>
        /// Trial safety factor that divides tan(Phi) and cohesion in the Spencer methods; it must
        /// be set before any of them run.
        /// </summary>
        private double tmpSafety;
        private double totalPorePressure;
        private double totalStress;
        private double vPoreOnSurface;
        private double weight;
        private double zwaartepunt;
        #region SpencerModel props
        /// <summary>
        /// The corners start as default-constructed points, so the derived geometry properties can
        /// be read before real corners are assigned.
        /// </summary>
        private Point2D bottomLeft = new Point2D();
        private Point2D bottomRight = new Point2D();
        /// <summary>
        /// Interslice force levels start as NaN, which IsVisible reports as hidden until a
        /// calculation sets them.
        /// </summary>
        private double leftForceY = double.NaN;
        private double rightForceY = double.NaN;
        private Point2D topLeft = new Point2D();
        private Point2D topRight = new Point2D();
        #endregion

        [ReadOnly(true), Format("F3"), Label("POP"),
         Unit(UnitType.ForceGravityPerArea)]
        public double POP
        {
            get { return pOP; }
            set { pOP = value; }
        }

        [Browsable(false), ReadOnly(true), Format("F3"),
         Unit(UnitType.ForceGravityPerArea)]
        public double PGrens
        {
            get { return pGrens; }
            set { pGrens = value; }
        }

        [Format("F3"), Label("OCR"), ReadOnly(true),
         Unit(UnitType.Dimensionless)]
        public double OCR
        {
            get { return oCR; }
            set { oCR = value; }
        }

        [Browsable(false)]
        public double ResultantForce
        {
            get { return resultantForce; }
            set { resultantForce = value; }
        }

        [Browsable(false)]
        public double ResultantMoment
        {
            get { return resultantMoment; }
            set { resultantMoment = value; }
        }

        [Browsable(false)]
        public double TmpSafety
        {
            get { return tmpSafety; }
            set { tmpSafety = value; }
        }

        [Browsable(false)]
        public double ResultantAngle
        {
            get { return resultantAngle; }
            set { resultantAngle = value; }
        }

        [ReadOnly(true), PropertyOrder(0, 0)]
        public string Name
        {
            // Index is zero-based, so index 0 shows as "Slice 1".
            get { return "Slice " + (Index + 1); }
        }

        [Browsable(false)]
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        [Browsable(false)]
        public Point2D TopLeft
        {
            get { return topLeft; }
            set { topLeft = value; }
        }

        [Browsable(false)]
        public Point2D TopRight
        {
            get { return topRight; }
            set { topRight = value; }
        }

        [Browsable(false)]
        public Point2D BottomLeft
        {
            get { return bottomLeft; }
            set { bottomLeft = value; }
        }

        [Browsable(false)]
        public Point2D BottomRight
        {
            get { return bottomRight; }
            set { bottomRight = value; }
        }

        [PropertyOrder(1, 0), Unit(UnitType.Length), Label("X"), Description("X"),
         Format("F2"), ReadOnly(true)]
        public double XCenter
        {
            // Horizontal centre taken from the bottom corners, while Width is taken from the top
            // corners.
            get { return ((BottomLeft.X + BottomRight.X) / 2); }
        }

        [ReadOnly(true), PropertyOrder(1, 1), Unit(UnitType.LevelAbsolute),
         Label("Y"), Description("Y"), Format("F2"), Browsable(false)]
        public double ZCenterTop
        {
            get { return ((TopLeft.Y + TopRight.Y) / 2); }
        }

        [Unit(UnitType.LevelAbsolute), ReadOnly(true), PropertyOrder(1, 2), Format("F2"),
         Description("Z"), Label("Z")]
        public double ZCenterBottom
        {
            // Mid-level of the slice base, used as the reference level for every lever arm and
            // force height in the Spencer methods.
            get { return ((BottomLeft.Y + BottomRight.Y) / 2); }
        }

        [PropertyOrder(1, 6), Format("F2"), Unit(UnitType.Angle, GeometryAngleUnit.rad)]
        public double TopAngle
        {
            get
            {
                // An exactly vertical top returns π/2 whatever the sign of the rise, so coincident
                // corners also give π/2 rather than Atan2's 0; e.g. TopLeft (0,1) and TopRight
                // (2,3) give atan2(2,2) = π/4.
                if (TopRight.X == TopLeft.X)
                    return Math.PI / 2;
                else
                    return Math.Atan2(TopRight.Y - TopLeft.Y, TopRight.X - TopLeft.X);
            }
        }

        [Format("F2"), Unit(UnitType.Angle, GeometryAngleUnit.rad), PropertyOrder(1, 7)]
        public double BottomAngle
        {
            get
            {
                if (BottomRight.X == BottomLeft.X) return (Math.PI / 2);
                return (Math.Atan2(BottomRight.Y - BottomLeft.Y, BottomRight.X - BottomLeft.X));
            }
        }

        [Format("F2"), Unit(UnitType.Length), PropertyOrder(1, 5)]
        public double ArcLength
        {
            get
            {
                // Length of the slice base, combining the top's horizontal width with the bottom's
                // vertical rise; a width of 3 and a rise of 4 give 5.
                return
                    Math.Sqrt((BottomIncrement * BottomIncrement) + (Width * Width));
            }
        }

        private double BottomIncrement
        {
            get
            {
                return BottomRight.Y - BottomLeft.Y;
            }
        }

        [Unit(UnitType.Length), Format("F2"), PropertyOrder(1, 4)]
        public double Width
        {
            get
            {
                // Absolute value, so the width stays positive even if the top corners are stored
                // right to left.
                return Math.Abs(TopRight.X - TopLeft.X);
            }
        }

        [Minimum(0, true, 10E-7), Maximum(90, true, 10E-7), PropertyOrder(2, 1), ReadOnly(true), Unit(UnitType.Angle), Label("Phi"), Description("Phi"), Format("F3")]
        public double Phi
        {
            get { return phi; }
            set { phi = value; }
        }

        [Label("Cohesion"), Unit(UnitType.ForceGravityPerArea), Minimum(-10000000, true, 10E-7), Maximum(10000000, true, 10E-7), PropertyOrder(2, 2), Description("Cohesion"), Format("F3"), ReadOnly(true)]
        public double Cohesion
        {
            get { return cohesion; }
            set { cohesion = value; }
        }

        [Unit(UnitType.ForceGravityPerArea), ReadOnly(true), Minimum(-10000000, true, 10E-7), Maximum(10000000, true, 10E-7), PropertyOrder(2, 3), Label("Shear stress"), Description("Shear stress"), Format("F3")]
        public double ShearStress
        {
            get { return shearStress; }
            set { shearStress = value; }
        }

        [ReadOnly(true), PropertyOrder(2, 4), Description("Weight"), Format("F3"),
         Label("Weight"), Unit(UnitType.ForcePerLength),
         Minimum(-10000000, true, 10E-7), Maximum(10000000, true, 10E-7)]
        public double Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        [Label("Total pore pressure"),
         ReadOnly(true), Unit(UnitType.ForceGravityPerArea), Maximum(10000000, true, 10E-7),
         PropertyOrder(2, 5), Minimum(-10000000, true, 10E-7), Format("F3")]
        public double TotalPorePressure
        {
            get { return totalPorePressure; }
            set { totalPorePressure = value; }
        }

        [Label("Effective stress"), Format("F3"),
         ReadOnly(true), Minimum(-10000000, true, 10E-7),
         Maximum(10000000, true, 10E-7), PropertyOrder(2, 6),
         Unit(UnitType.ForceGravityPerArea)]
        public double EffectiveStress
        {
            get { return effectiveStress; }
            set { effectiveStress = value; }
        }

        [Format("F3"), ReadOnly(true), Minimum(-10000000, true, 10E-7),
         Maximum(10000000, true, 10E-7), PropertyOrder(2, 7), Label("Hydrostatic pore pressure"),
         Unit(UnitType.ForceGravityPerArea)]
        public double HydrostaticPorePressure
        {
            get { return hydrostaticPorePressure; }
            set { hydrostaticPorePressure = value; }
        }

        [Unit(UnitType.ForceGravityPerArea), ReadOnly(true),
         Minimum(-10000000, true, 10E-7), Maximum(10000000, true, 10E-7),
         PropertyOrder(2, 8), Label("Piezometric pore pressure"), Format("F3")]
        public double PiezometricPorePressure
        {
            get { return piezometricPorePressure; }
            set { piezometricPorePressure = value; }
        }

        [Label("Excess pore pressure"), Browsable(false),
         Unit(UnitType.ForceGravityPerArea), Format("F3"), ReadOnly(true), PropertyOrder(2, 9)]
        public double ExcessPorePressure
        {
            get { return excessPorePressure; }
            set { excessPorePressure = value; }
        }

        [Unit(UnitType.ForceGravityPerArea), ReadOnly(true), Minimum(-10000000, true, 10E-7),
         Maximum(10000000, true, 10E-7), PropertyOrder(2, 10),
         Label("Degree of consolidation stress"),
         Description("DegreeOfConsolidationStressCaption"), Format("F3")]
        public double DegreeofConsolidationPorePressure
        {
            get { return degreeofConsolidationPorePressure; }
            set { degreeofConsolidationPorePressure = value; }
        }

        [Label("Degree of consolidation stress from load"),
         Maximum(10000000, true, 10E-7), Description("DegreeOfConsolidationStressLoadCaption"),
         Format("F3"), ReadOnly(true), PropertyOrder(2, 11),
         Unit(UnitType.ForceGravityPerArea), Minimum(-10000000, true, 10E-7)]
        public double PorePressureDueToDegreeOfConsolidationLoad
        {
            get { return porePressureDueToDegreeOfConsolidationLoad; }
            set { porePressureDueToDegreeOfConsolidationLoad = value; }
        }

        [Format("F3"), Unit(UnitType.ForceGravityPerArea), ReadOnly(true)]
        public double LoadStress
        {
            get { return loadStress; }
            set { loadStress = value; }
        }

        [Browsable(false)]
        public double TempLoadStress
        {
            get { return temploadStress; }
            set { temploadStress = value; }
        }

        [ReadOnly(true), Label("Soil stress"), Format("F3"),
         PropertyOrder(2, 12), Description("SoilStressCaption"), Browsable(false),
         Unit(UnitType.ForceGravityPerArea)]
        public double SoilStress
        {
            get { return soilStress; }
            set { soilStress = value; }
        }

        [Format("F3"), Label("Total stress"), ReadOnly(true),
         PropertyOrder(2, 13), Description("TotalStressCaption"), Browsable(false),
         Unit(UnitType.ForceGravityPerArea)]
        public double TotalStress
        {
            get { return totalStress; }
            set { totalStress = value; }
        }

        [Format("F3"), PropertyOrder(2, 14), Unit(UnitType.ForceGravityPerArea),
         ReadOnly(true), Label("Pore pressure on surface")]
        public double PoreOnSurface
        {
            get { return poreOnSurface; }
            set { poreOnSurface = value; }
        }

        [PropertyOrder(2, 15), Format("F3"), Label("Vertical pore pressure"),
         ReadOnly(true), Unit(UnitType.ForceGravityPerArea)]
        public double VPoreOnSurface
        {
            get { return vPoreOnSurface; }
            set { vPoreOnSurface = value; }
        }

        [PropertyOrder(2, 16),
         Label("Horizontal pore pressure"), ReadOnly(true),
         Unit(UnitType.ForceGravityPerArea), Format("F3")]
        public double HPoreOnSurface
        {
            get { return hPoreOnSurface; }
            set { hPoreOnSurface = value; }
        }

        [Label("External load"), Format("F3"), ReadOnly(true),
         PropertyOrder(2, 17), Unit(UnitType.ForcePerLength)]
        public double ExternalLoad
        {
            get { return externalLoad; }
            set { externalLoad = value; }
        }

        [Unit(UnitType.ForceGravityPerArea), ReadOnly(true), PropertyOrder(2, 18),
         Label("Soil quake"), Format("F3")]
        public double SigmaSoilQuake
        {
            get { return sigmaSoilQuake; }
            set { sigmaSoilQuake = value; }
        }

        [PropertyOrder(2, 19), ReadOnly(true), Unit(UnitType.ForceGravityPerArea),
         Label("Normal stress"), Description("NormalStressCaption"),
         Format("F3")]
        public double NormalStress
        {
            get { return normalStress; }
            set { normalStress = value; }
        }

        [Format("F3"), ReadOnly(true), PropertyOrder(2, 20),
         Label("Left force"), Unit(UnitType.ForceGravityPerArea)]
        public double LeftForce
        {
            get { return leftForce; }
            set { leftForce = value; }
        }

        [Unit(UnitType.LevelAbsolute), Browsable(false), Clearable]
        public double LeftForceY
        {
            get { return leftForceY; }
            set { leftForceY = value; }
        }

        [ReadOnly(true), Clearable, Unit(UnitType.LevelAbsolute), Format("F3")]
        public double RightForceY
        {
            get { return rightForceY; }
            set { rightForceY = value; }
        }

        [ReadOnly(true), Format("F3"), PropertyOrder(2, 17),
         Unit(UnitType.ForceGravityPerArea), Label("Right force")]
        public double RightForce
        {
            get { return rightForce; }
            set { rightForce = value; }
        }

        [PropertyOrder(2, 18), Format("F3"), Unit(UnitType.Angle), ReadOnly(true),
         Label("Left force angle")]
        public double LeftForceAngle
        {
            get { return leftForceAngle; }
            set { leftForceAngle = value; }
        }

        [Format("F3"), ReadOnly(true), PropertyOrder(2, 18),
         Label("Right force angle"),
         Unit(UnitType.AngleGeologyUpwards)]
        public double RightForceAngle
        {
            get { return rightForceAngle; }
            set { rightForceAngle = value; }
        }

        [ReadOnly(true), PropertyOrder(2, 19), Browsable(false),
         Unit(UnitType.AngleGeologyUpwards), Label("Dilatancy"), Format("F3")]
        public double Dilatancy
        {
            get { return dilatancy; }
            set { dilatancy = value; }
        }
        [Browsable(false), XmlIgnore]
        public SlidingCurve SlidingCurve
        {
            get { return slidingCurve; }
            set { slidingCurve = value; }
        }

        /// <summary>
        /// Fixed colours per force category, shared by all slices; GetVectors itself does not read
        /// them.
        /// </summary>
        public static readonly Color WaterColor = Color.CornflowerBlue;
        public static readonly Color LoadsColor = Color.IndianRed;
        public static readonly Color ShearColor = Color.ForestGreen;
        public static readonly Color NormalColor = Color.MediumOrchid;
        public static readonly Color IntersliceColor = Color.Gray;

        public override string ToString()
        {
            // Shows the slice's horizontal extent at the top, e.g. "1.000 - 2.500".
            return String.Format("{0:F3} - {1:F3}", TopLeft.X, TopRight.X);
        }

        public void GetVectors(ref List<Point2D[]> vectors, ref List<string> descriptions)
        {
           
            // Any lists passed in are replaced rather than appended to. On return both hold five
            // entries in matching order: water, loads, shear, normal and interslice.
            vectors = new List<Point2D[]>();
            descriptions = new List<string>();

            Point2D point1;

            // Water force
            point1 = new Point2D(BottomLeft.X, BottomLeft.Y);
            
            var tmpValue = Math.Sqrt(VPoreOnSurface * VPoreOnSurface + HPoreOnSurface * HPoreOnSurface);
            // The water vector starts at BottomLeft and runs along the normal to the top surface;
            // for a flat top (TopAngle 0) it points straight down by the combined magnitude of the
            // vertical and horizontal surface pore values.
            var endPoint = new Point2D(point1.X + (tmpValue * Math.Sin(TopAngle)), point1.Y - (tmpValue * Math.Cos(TopAngle)));
            vectors.Add(new []{point1, endPoint});
            // Each label shows the magnitude converted by UnitsManager to the user's force unit,
            // with three decimals.
            descriptions.Add("Water force [" + UnitsManager.GetUserUnitString(UnitType.Force) + "] = " + UnitsManager.GetUserValue(UnitType.Force, tmpValue).ToString("F3"));

            // Loads
            point1 = endPoint;
            // Vertical load is the weight plus external load plus the quake stress spread over the
            // width; e.g. 100 + 20 + 2·3 = 126, drawn straight down.
            var yValue = Weight + ExternalLoad + (SigmaSoilQuake * Width);
            endPoint = new Point2D(point1.X, point1.Y - yValue);
            vectors.Add(new[]{point1, endPoint});
            descriptions.Add("Loads [" + UnitsManager.GetUserUnitString(UnitType.Force) + "] = " + UnitsManager.GetUserValue(UnitType.Force, yValue).ToString("F3"));
            
            // Shear forces
            point1 = endPoint;
            tmpValue = ShearStress * ArcLength;
            int multiplicationFactor = 1;
            // Shear stress times base length, drawn along the base against the direction from
            // BottomLeft to BottomRight.
            endPoint = new Point2D(point1.X - (multiplicationFactor * tmpValue * Math.Cos(BottomAngle)), point1.Y - (multiplicationFactor  * tmpValue * Math.Sin(BottomAngle)));
            vectors.Add(new[]{point1, endPoint});
            descriptions.Add("Shear force [" + UnitsManager.GetUserUnitString(UnitType.Force) + "] = " + UnitsManager.GetUserValue(UnitType.Force, tmpValue).ToString("F3"));

            // Normal forces on bottom
            point1 = endPoint;
            // Pore pressure is added to the normal stress, so this vector carries the total normal
            // force on the base, drawn along the base normal (upwards for a flat base).
            tmpValue = (TotalPorePressure + NormalStress) * ArcLength;
            endPoint = new Point2D(point1.X - (tmpValue * Math.Sin(BottomAngle)), point1.Y + (tmpValue * Math.Cos(BottomAngle)));
            vectors.Add(new[]{point1, endPoint});
            descriptions.Add("Normal force on bottom [" + UnitsManager.GetUserUnitString(UnitType.Force) + "] = " + UnitsManager.GetUserValue(UnitType.Force, tmpValue).ToString("F3"));

            // 'Interslice' forces
            point1 = endPoint;
            // Only the net of the two interslice forces is drawn, along the left force's angle
            // with the sign flipped.
            tmpValue = (LeftForce - RightForce);
            endPoint = new Point2D(point1.X + (multiplicationFactor * tmpValue * Math.Cos(-LeftForceAngle)), point1.Y + (multiplicationFactor * tmpValue * Math.Sin(-LeftForceAngle)));
            vectors.Add(new[]{point1, endPoint});
            descriptions.Add("Interslice forces [" + UnitsManager.GetUserUnitString(UnitType.Force) + "] = " + UnitsManager.GetUserValue(UnitType.Force, tmpValue).ToString("F3"));
        }

        #region SpencerModel methods

        public void DetermineInterSliceForces()
        {
            // The right force is the left force plus the slice's resultant, taken as a plain sum.
            rightForce = leftForce + resultantForce;

            // Moment balance about the base centre: the resultant moment plus the left force's
            // moment about ZCenterBottom, minus the vertical share of both forces times half the
            // width, divided by the right force's horizontal part. Example: leftForce 0, resultant
            // 10 at angle 0, moment 5, ZCenterBottom 2 gives rightForce 10 and rightForceY 5/10 +
            // 2 = 2.5. A zero rightForce or a resultantAngle of ±π/2 makes the level infinite or
            // NaN.
            rightForceY = (resultantMoment
                           + (leftForce * Math.Cos(resultantAngle) * (leftForceY - ZCenterBottom))
                           - ((leftForce + rightForce) * Math.Sin(resultantAngle) * Width / 2)
                          ) / rightForce / Math.Cos(resultantAngle) + ZCenterBottom;
            rightForceAngle = resultantAngle;
        }

        public void DetermineSliceForcesAndSlopes()
        {
            double angleLeft;
            double angleRight;
            // Mobilised friction angle in radians: with Phi 30° and tmpSafety 1.5, tan 30° / 1.5 ≈
            // 0.385, giving about 0.367 rad (21°).
            double PhiIntRes = Math.Atan(Math.Tan(Phi * CDegreeToRad) / tmpSafety);

            // On entry rightForceY is read as a fraction of the right edge's height. Adding the
            // base's rise from centre to right corner, tan(BottomAngle)·Width/2, gives the height
            // above the base centre. It is then stored back as an absolute level, so a second call
            // without resetting it would misread that level as a fraction.
            var yEccentricity = rightForceY * (topRight.Y - bottomRight.Y) - Math.Tan(-BottomAngle) * Width / 2; // m
            rightForceY = yEccentricity + ZCenterBottom;
            // de delta hoek
            yEccentricity = Math.Atan(yEccentricity / Width * 2);
            angleLeft = Math.Atan((leftForceY - ZCenterBottom) / Width * 2);

            // resultantAngle is used as scratch over three steps. This step combines the moment
            // over half the width with the rotated left-force terms, the next divides by
            // resultantNorm, and only the third yields the angle of the resultant. resultantNorm
            // must therefore be non-zero and current.
            resultantAngle = resultantMoment / Width * 2 -
                             (leftForce * ((Math.Sin(leftForceAngle + yEccentricity) / Math.Cos(yEccentricity))
                                           + (Math.Sin(leftForceAngle - angleLeft) / Math.Cos(angleLeft))));
            resultantAngle = resultantAngle / resultantNorm * Math.Cos(yEccentricity) / Math.Cos(-BottomAngle - PhiIntRes + yEccentricity);
            resultantAngle = -BottomAngle - PhiIntRes - Math.Atan(Math.Tan(-BottomAngle - PhiIntRes + yEccentricity) - resultantAngle);

            // DetermineResultantForce reads the resultantAngle just computed, so this call must
            // follow the angle steps.
            DetermineResultantForce();

            // rightForceAngle first holds the horizontal sum of the left force and the resultant;
            // its angle comes from the vertical sum divided by this sum.
            rightForceAngle = (leftForce * Math.Cos(leftForceAngle)) + (resultantForce * Math.Cos(resultantAngle));
            if (Math.Abs(rightForceAngle) > CAlmostZero)
            {
                rightForceAngle = Math.Atan(((leftForce * Math.Sin(leftForceAngle)) + (resultantForce * Math.Sin(resultantAngle))) / rightForceAngle);
            }
            else
            {
                // A near-zero horizontal sum would make the division blow up, so the force is
                // taken as almost vertical, just under π/2.
                rightForceAngle = (Math.PI / 2) - CAlmostZero;
            }

            // The right force is both forces projected onto the new direction; e.g. leftForce 0
            // and a resultant of 10 at 0.3 rad give an angle of 0.3 and a rightForce of 10.
            rightForce = (leftForce * Math.Cos(leftForceAngle - rightForceAngle)) + (resultantForce * Math.Cos(resultantAngle - rightForceAngle));
        }

        public void DetermineResultantNorm()
        {
            // Vertical load in the same form GetVectors draws.
            double w = weight + externalLoad + (sigmaSoilQuake * Width);
            // Width divided by cos(TopAngle) is the length of the sloping top, so h is the surface
            // pore pressure over that length.
            double h = poreOnSurface * Width / Math.Cos(-TopAngle);
            double angle = Math.Atan(Math.Tan(phi * CDegreeToRad) / tmpSafety);

            // Every load is projected onto the direction set by the base angle and the mobilised
            // friction angle. Cohesion is reduced by tmpSafety and acts against the sum, while
            // pore pressure along the base adds through sin(angle). With a flat base, phi 0 and no
            // cohesion, pore or quake, this reduces to w·sin(0) = 0.
            resultantNorm = (h * Math.Sin(-BottomAngle + TopAngle - angle)) + (w * Math.Sin(-BottomAngle - angle)) + (horizontalQuakeforce * Math.Cos(-BottomAngle - angle)) - (cohesion * ArcLength / tmpSafety * Math.Cos(angle)) + (totalPorePressure * ArcLength * Math.Sin(angle));
        }

        public void DetermineResultantForce()
        {
            double angle = Math.Atan(Math.Tan(phi * CDegreeToRad) / tmpSafety);

            // Scales the norm back to a full force from the angle between the resultant and the
            // friction direction. When resultantAngle equals -BottomAngle - angle the cosine is 1
            // and the force equals the norm.
            resultantForce = resultantNorm / Math.Cos((-BottomAngle - angle) - (resultantAngle));
        }

        public void DetermineResultantMoment()
        {
            // Quake force times its lever arm from the base centre, plus horizontal surface pore
            // pressure times the slice's mid-height between top and base centres.
            resultantMoment = horizontalQuakeforce * (zwaartepunt - ZCenterBottom) + (HPoreOnSurface * (ZCenterTop - ZCenterBottom));
        }
        #endregion

        #region IComparable Members

        public int CompareTo(Slice other)
        {
            // Sorting by the top-left X arranges slices left to right; other must not be null.
            return TopLeft.X.CompareTo(other.TopLeft.X);
        }
        #endregion

        public bool IsVisible(string property)
        {
            // Only the six interslice members are hidden when NaN; any other property name counts
            // as visible.
            switch (property)
            {
                case "LeftForce":
                    return !double.IsNaN(leftForce);
                case "RightForce":
                    return !double.IsNaN(rightForce);
                case "LeftForceAngle":
                    return !double.IsNaN(leftForceAngle);
                case "RightForceAngle":
                    return !double.IsNaN(rightForceAngle);
                case "LeftForceY":
                    return !double.IsNaN(leftForceY);
                case "RightForceY":
                    return !double.IsNaN(rightForceY);
            }
            return true;
        }

        public bool IsEnabled(string property)
        {
            return true;
        }
    }
}
