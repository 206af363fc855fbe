/*
 * Holds a slip surface made of an active and a passive circle, with their centres, radii, tangent
 * level and the force and moment results per side. It also defines Slice, which stores the
 * geometry, soil strength, stresses and interslice forces of one vertical strip. SlidingDualCircle
 * finds the slices whose edges line up with the two centres on first request and caches their
 * indices. Slice computes its face angles lazily and keeps them until Reverse clears them. Its
 * force methods must run in order: DetermineResultantNorm before DetermineResultantForce, and
 * DetermineInterSliceForces only after ResultantForce, ResultantMoment, ResultantAngle, LeftForce
 * and LeftForceY are set, since all of these start as NaN.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    public class SlidingDualCircle : SlidingCurve
    {
        [Unit(UnitType.Force)]
        public double ActiveForce0 { get; set; }

        [Unit(UnitType.Force)]
        public double PassiveForce0 { get; set; }

        [Unit(UnitType.Force)]
        public double HorizontalForce0 { get; set; }

        [Unit(UnitType.Force)]
        public double ActiveForce { get; set; }

        [Unit(UnitType.Force)]
        public double PassiveForce { get; set; }

        [Unit(UnitType.Force)]
        public double HorizontalForce { get; set; }

        [Unit(UnitType.Moment)]
        public double DrivingMomentActive { get; set; }

        [Unit(UnitType.Moment)]
        public double ResistingMomentActive { get; set; }

        [Unit(UnitType.Moment)]
        public double DrivingMomentPassive { get; set; }

        [Unit(UnitType.Moment)]
        public double ResistingMomentPassive { get; set; }
        [Unit(UnitType.Length)]
        public double ActiveCircleCenterX
        {
            // The Y getters below return the centre's Z coordinate, the same convention
            // SlidingCircle uses.
            get { return activeCircle.X; }
        }

        [Unit(UnitType.Length)]
        public double ActiveCircleCenterY
        {
            get { return activeCircle.Z; }
        }

        [Unit(UnitType.Length)]
        public double ActiveRadius { get; set; }

        [Unit(UnitType.Length)]
        public double PassiveCircleCenterX
        {
            get { return passiveCircle.X; }
        }

        [Unit(UnitType.Length)]
        public double PassiveCircleCenterY
        {
            get { return passiveCircle.Z; }
        }

        [Unit(UnitType.Length)]
        public double PassiveRadius { get; set; }

        /// <summary>
        /// Both centres start as new points, so the centre getters and LeftCircle/RightCircle can
        /// be read before any geometry is assigned.
        /// </summary>
        private GeometryPoint activeCircle = new GeometryPoint();
        public GeometryPoint ActiveCircle
        {
            get { return activeCircle; }
            set { activeCircle = value; }
        }

        private GeometryPoint passiveCircle = new GeometryPoint();
        public GeometryPoint PassiveCircle
        {
            get { return passiveCircle; }
            set { passiveCircle = value; }
        }

        public GeometryPoint LeftCircle
        {
            // When both centres share the same X, ActiveCircle is returned here and PassiveCircle
            // from RightCircle, so the two properties never return the same point.
            get { return ActiveCircle.X <= PassiveCircle.X ? ActiveCircle : PassiveCircle; }
        }

        public GeometryPoint RightCircle
        {
            get { return ActiveCircle.X > PassiveCircle.X ? ActiveCircle : PassiveCircle; }
        }

        private double tangentLine;
        public double TangentLine
        {
            get { return tangentLine; }
            set { tangentLine = value; }
        }

        /// <summary>
        /// Naam van deze gecombineerde cirkel
        /// </summary>
        [XmlIgnore]
        public override String Name
        {
            get
            {
                // The text shows the active centre, the active circle's lowest level (centre Y
                // minus radius) and the passive centre. The passive radius is not part of it.
                return
                    String.Format("({0:F3}, {1:F3}) / {2:F3} / ({3:F3}, {4:F3})",
                                  ActiveCircleCenterX,
                                  ActiveCircleCenterY,
                                  ActiveCircleCenterY - ActiveRadius,
                                  PassiveCircleCenterX,
                                  PassiveCircleCenterY);
            }
            set { base.Name = value; }
        }

        /// <summary>
        /// -1 means "not yet computed". Once UpdateHorizontalPart runs, both numbers stay fixed, so
        /// later changes to Slices or to the centres are not picked up. If Slices is empty,
        /// rightNumber becomes -1 again and the search repeats on each read.
        /// </summary>
        private int leftNumber = -1;

        public int LeftNumber
        {
            get
            {
                if (leftNumber == -1)
                {
                    UpdateHorizontalPart();
                }
                return leftNumber;
            }
        }

        private int rightNumber = -1;

        public int RightNumber
        {
            get
            {
                if (rightNumber == -1)
                {
                    UpdateHorizontalPart();
                }
                return rightNumber;
            }
        }

        /// <summary>
        /// Sets leftNumber to the slice whose right top edge sits at the left-most centre X, and
        /// rightNumber to the slice whose left top edge sits at the right-most centre X. Both
        /// comparisons use a 0.001 tolerance.
        /// </summary>
        private void UpdateHorizontalPart()
        {
            var activeX = PassiveCircle.X;
            var passiveX = ActiveCircle.X;
            double leftX, rightX;
            // The 1e-9 margin treats nearly equal X values as "ActiveCircle is left", so leftX
            // takes ActiveCircle.X and rightX takes PassiveCircle.X.
            if (passiveX < (activeX + 1e-9))
            {
                leftX = passiveX;
                rightX = activeX;
            }
            else
            {
                leftX = activeX;
                rightX = passiveX;
            }
            // These defaults, the first and last slice, remain when no edge matches.
            leftNumber = 0;
            rightNumber = Slices.Count - 1;
            for (var i = 0; i < Slices.Count; i++)
            {
                var slice = Slices[i];
                // The loop does not stop at a match, so if several slices fall within the
                // tolerance, the last matching index is kept.
                if (Math.Abs(leftX - slice.TopRightX) < 0.001D)
                {
                    leftNumber = i;
                }
                if (Math.Abs(rightX - slice.TopLeftX) < 0.001D)
                {
                    rightNumber = i;
                }
            }
        }

        #region AddedPropertyForNails


        /// <summary>
        /// Extra moment needed to satisfy limit criteria due to a geotextile.
        /// </summary>
        public double GeotextileMoment { get; set; }

        /// <summary>
        /// Extra moment needed to satisfy limit criteria due to a nail.
        /// </summary>
        public double NailMoment { get; set; }

        #endregion
    }

    /// <summary>
    /// Slices sort by TopLeftX. Callers compare with null at their own risk, because CompareTo
    /// reads other.TopLeftX directly.
    /// </summary>
    public class Slice : IComparable<Slice>
    {
        /// <summary>
        /// This is the height gained by the bottom face from left to right, and ArcLength uses it.
        /// </summary>
        private double BottomIncrement
        {
            get { return BottomRightZ - BottomLeftZ; }
        }

        #region still to be sorted

        /// <summary>
        /// PhiCalculated is given in degrees, so this factor converts it for the trigonometric
        /// calls.
        /// </summary>
        private const double degreeToRad = Math.PI / 180.0;

        #region resultants

        /// <summary>
        /// Hulpvariabelen
        /// </summary>
        private double topAngle = Double.NaN, bottomAngle = Double.NaN;

        /// <summary>
        /// NaN marks "not computed". DetermineResultantNorm fills this value and
        /// DetermineResultantForce reads it.
        /// </summary>
        private double resultantNorm = Double.NaN;
        public double ResultantForce
        {
            get; set;
        } = Double.NaN;

        public double ResultantMoment
        {
            get; set;
        } = Double.NaN;

        public double ResultantAngle
        {
            get; set;
        } = Double.NaN;

        #endregion

        #endregion

        /// <summary>
        /// Corner coordinates of the slice. Width uses the top X values, while XCenter uses the
        /// bottom X values.
        /// </summary>
        public double BottomLeftX { get; set; }
        public double BottomLeftZ { get; set; }
        public double BottomRightX { get; set; }
        public double BottomRightZ { get; set; }
        public double TopLeftX { get; set; }
        public double TopLeftZ { get; set; }
        public double TopRightX { get; set; }
        public double TopRightZ { get; set; }

        public double Cohesion { get; set; } = Double.NaN;

        public double Phi { get; set; } = Double.NaN;

        [Unit(UnitType.Pressure)]
        public double POP { get; set; }

        [Unit(UnitType.Pressure)]
        public double PGrens { get; set; }

        [Unit(UnitType.OCR)]
        public double OCR { get; set; }

        /// <summary>
        /// To remember the safety factor without changing the Safety property.
        /// </summary>
        public double TmpSafety { get; set; }

        #region Properties that at some point where added to the slice class (WBI-SpencerCursor)

        public String Name
        {
            // Index 0 gives "Slice 1".
            get { return "Slice " + (Index + 1); }
        }

        public int Index { get; set; }

        [Unit(UnitType.Length)]
        public double XCenter
        {
            get { return (BottomLeftX + BottomRightX) / 2.0; }
        }

        /// <summary>
        /// bovenkant center
        /// </summary>
        [Unit(UnitType.Level)]
        public double ZCenterTop
        {
            get { return (TopLeftZ + TopRightZ) / 2.0; }
        }

        /// <summary>
        /// onderkant center
        /// </summary>
        [Unit(UnitType.Level)]
        public double ZCenterBottom
        {
            get { return (BottomLeftZ + BottomRightZ) / 2.0; }
        }

        /// <summary>
        /// The angle of the top face of the slice.
        /// </summary>
        [Unit(UnitType.Angle)]
        public double TopAngle
        {
            get
            {
                // The angle is computed once, in radians, and then reused. Only Reverse clears it.
                if (Double.IsNaN(topAngle))
                {
                    // A top face less than 0.001 wide would give an unreliable slope, so it is
                    // treated as vertical (π/2).
                    if (Math.Abs(TopRightX - TopLeftX) < 0.001)
                    {
                        topAngle = Math.PI / 2.0;
                    }
                    else
                    {
                        // For example, top corners (0, 0) and (2, 1) give atan2(1, 2) ≈ 0.464 rad.
                        topAngle = Math.Atan2(TopRightZ - TopLeftZ, TopRightX - TopLeftX);
                    }
                }
                return topAngle;
            }
        }

        /// <summary>
        /// The angle of the bottom face of the slice.
        /// </summary>
        [Unit(UnitType.Angle)]
        public double BottomAngle
        {
            get
            {
                // The bottom angle follows the same caching and near-vertical rule as TopAngle.
                if (Double.IsNaN(bottomAngle))
                {
                    if (Math.Abs(BottomRightX - BottomLeftX) < 0.001)
                    {
                        bottomAngle = Math.PI / 2.0;
                    }
                    else
                    {
                        bottomAngle = Math.Atan2(BottomRightZ - BottomLeftZ, BottomRightX - BottomLeftX);
                    }
                }
                return bottomAngle;
            }
        }

        [Unit(UnitType.Pressure)]
        public double LeftForce { get; set; } = Double.NaN;

        [Unit(UnitType.Angle)]
        public double LeftForceAngle { get; set; } = Double.NaN;

        [Unit(UnitType.Pressure)]
        public double RightForce { get; set; } = Double.NaN;

        [Unit(UnitType.Dimensionless)]
        public double RightForceAngle { get; set; } = Double.NaN;

        [Unit(UnitType.Level)]
        public double LeftForceY { get; set; } = Double.NaN;

        [Unit(UnitType.Level)]
        public double RightForceY { get; set; } = Double.NaN;

        #endregion

        #region New properties added for WBI

        /// <summary>
        /// The lenght of the bottom curve of the slice.
        /// </summary>
        [Unit(UnitType.Length)]
        public double ArcLength
        {
            // The slanted length of the bottom face. For example, a width of 2 with a bottom rise
            // of 1 gives √5 ≈ 2.236.
            get { return Math.Sqrt(BottomIncrement * BottomIncrement + Width * Width); }
        }

        [Unit(UnitType.Length)]
        public double Width
        {
            get { return Math.Abs(TopRightX - TopLeftX); }
        }

        public double PhiOutput { get; set; }

        [Unit(UnitType.Angle)]
        public double PhiCalculated { get; set; }

        [Unit(UnitType.Pressure)]
        public double CohesionOutput { get; set; }

        [Unit(UnitType.Pressure)]
        public double CohesionCalculated { get; set; }

        public double SuOutput { get; set; }

        public ShearStrengthModel ShearStrengthModel { get; set; }

        [Unit(UnitType.Pressure)]
        public double ShearStress { get; set; }

        /// <summary>
        /// The weight force of the slice.
        /// </summary>
        [Unit(UnitType.Load)]
        public double Weight { get; set; }

        [Unit(UnitType.Pressure)]
        public double TotalPorePressure { get; set; }

        [Unit(UnitType.Pressure)]
        public double EffectiveStress { get; set; }

        [Unit(UnitType.Pressure)]
        public double EffectiveStressDaily { get; set; }

        [Unit(UnitType.Pressure)]
        public double HydrostaticPorePressure { get; set; }

        [Unit(UnitType.Pressure)]
        public double PiezometricPorePressure { get; set; }

        [Unit(UnitType.Pressure)]
        public double ExcessPorePressure { get; set; }

        [Unit(UnitType.Pressure)]
        public double DegreeofConsolidationPorePressure { get; set; }

        [Unit(UnitType.Pressure)]
        public double PorePressureDueToDegreeOfConsolidationLoad { get; set; }

        [Unit(UnitType.Pressure)]
        public double LoadStress { get; set; }

        public double SoilStress { get; set; }

        /// <summary>
        /// The vertical stress on the bottom, thus including loads.
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double TotalStress { get; set; }

        [Unit(UnitType.Pressure)]
        public double PoreOnSurface { get; set; }

        [Unit(UnitType.Pressure)]
        public double VPoreOnSurface { get; set; }

        [Unit(UnitType.Pressure)]
        public double HPoreOnSurface { get; set; }

        [Unit(UnitType.Load)]
        public double ExternalLoad { get; set; }

        [Unit(UnitType.Pressure)]
        public double NormalStress
        {
            get; set;
        }

        [Unit(UnitType.Dimensionless)]
        public double DilatancyCalculated { get; set; }

        /// <summary>
        /// kh * W / Width * r / |r|
        /// </summary>
        public double HorizontalSoilQuakeStress { get; set; }

        /// <summary>
        /// vertical seismic influence per unit area = kv * W / Width wth sign manipulation
        /// </summary>
        public double VerticalSoilQuakeStress { get; set; }

        /// <summary>
        /// horizontal uplift influence per unit area optional to be added to SoilQuakeX above
        /// </summary>
        public double WaterQuakeStress { get; set; }

        /// <summary>
        /// The center of gravity in the z direction.
        /// </summary>
        public double CenterOfGravity { get; set; }


        public double Dilatancy { get; set; }

        public double RatioCuPc { get; set; }

        public double StrengthIncreaseExponent { get; set; }

        public double UpliftFactor { get; set; }

        public double UpliftReductionFactor { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Turn the slice around (flip it around a vertical axes).
        /// </summary>
        public void Reverse()
        {
            // The slice is mirrored about X = 0: the new left X is minus the old right X. For
            // example, TopLeftX 1 and TopRightX 3 become -3 and -1.
            var dummy = TopLeftX;
            TopLeftX = -TopRightX;
            // The bottom X values are set equal to the top X values, so the mirrored slice always
            // has vertical sides.
            BottomLeftX = -TopRightX;
            TopRightX = -dummy;
            BottomRightX = -dummy;
            dummy = BottomLeftZ;
            // Left and right levels are swapped so each Z stays with its mirrored corner.
            BottomLeftZ = BottomRightZ;
            BottomRightZ = dummy;
            dummy = TopLeftZ;
            TopLeftZ = TopRightZ;
            TopRightZ = dummy;

            // interslice forces:
            dummy = LeftForceY;
            // The interslice forces and their levels swap sides along with the geometry.
            LeftForceY = RightForceY;
            RightForceY = dummy;
            dummy = LeftForce;
            LeftForce = RightForce;
            RightForce = dummy;

            // Horizontal quantities change sign under the mirror. LeftForceAngle is negated below,
            // but RightForceAngle is left as it is.
            HPoreOnSurface = -HPoreOnSurface;

            LeftForceAngle = -LeftForceAngle;

            // reset angles
            bottomAngle = double.NaN;
            topAngle = double.NaN;
        }

        public void DetermineInterSliceForces()
        {
            // This is the force balance along the slice: the right interslice force equals the
            // left one plus the resultant.
            RightForce = LeftForce + ResultantForce;
            // Solves the moment balance about the bottom centre for the height of the right force.
            // For ResultantAngle 0, this reduces to (ResultantMoment + LeftForce·(LeftForceY −
            // ZCenterBottom)) / RightForce + ZCenterBottom. For example, LeftForce 10 acting 2
            // above the bottom, moment 4 and ResultantForce 0 give a height of 2.4 above the
            // bottom. A RightForce of zero leaves the result non-finite.
            RightForceY = (ResultantMoment +
                           LeftForce * Math.Cos(ResultantAngle) * (LeftForceY - ZCenterBottom) -
                           (LeftForce + RightForce) * Math.Sin(ResultantAngle) * Width / 2.0) /
                          (RightForce * Math.Cos(ResultantAngle)) + ZCenterBottom;
            RightForceAngle = ResultantAngle;
        }

        public void DetermineResultantNorm()
        {
            // spencer page 62
            var g = Weight + ExternalLoad;
            // Water pressure on the top face times the top face length; dividing the width by the
            // cosine of the top angle gives that length.
            var w = (PoreOnSurface * Width) / (Math.Cos(-TopAngle));

            // This is the mobilised friction angle, in radians, for the current trial factor. For
            // example, phi 30° with TmpSafety 1.5 gives atan(0.577 / 1.5) ≈ 21°. TmpSafety must be
            // set first, because it defaults to 0.
            var phiigm = Math.Atan(Math.Tan(PhiCalculated * degreeToRad) / TmpSafety);

            // Adds the contributions of surface water, weight plus load, horizontal quake stress,
            // mobilised cohesion and pore pressure on the base. Each is projected with the bottom
            // angle and the mobilised friction angle.
            resultantNorm = w * Math.Sin(-(BottomAngle) + (TopAngle) - phiigm) + g * Math.Sin(-(BottomAngle) - phiigm)
                            + HorizontalSoilQuakeStress * Width * Math.Cos(-(BottomAngle) - phiigm)
                            - CohesionCalculated * ArcLength / TmpSafety * Math.Cos(phiigm)
                            + TotalPorePressure * ArcLength * Math.Sin(phiigm);
        }

        public void DetermineResultantForce()
        {
            var phiigm = Math.Atan(Math.Tan(PhiCalculated * degreeToRad) / TmpSafety);

            // Divides the norm by the cosine of the angle between the base, the friction and
            // ResultantAngle. ResultantAngle must already be set.
            ResultantForce = resultantNorm / (Math.Cos(-(BottomAngle) - phiigm - ResultantAngle));
        }

        public void DetermineResultantMoment()
        {
            // The horizontal water force on the surface acts over the slice's mid-height, top
            // centre minus bottom centre.
            ResultantMoment = HPoreOnSurface * (ZCenterTop - ZCenterBottom);
            // The quake term is added only when its stress is not zero. Its lever arm is the
            // centre of gravity above the bottom centre.
            if (Math.Abs(HorizontalSoilQuakeStress) > 1e-9)
            {
                ResultantMoment += HorizontalSoilQuakeStress * Width * (CenterOfGravity - ZCenterBottom);
            }
        }

        #endregion

        public void DumpSlice()
        {
            // Collects the main stress and load values of the slice, three decimals each, under a
            // separator line.
            var b = new StringBuilder();
            b.AppendLine("----------------------------------");
            b.AppendLine(String.Format("X = {0:F3}", XCenter));
            b.AppendLine(String.Format("Z = {0:F3}", ZCenterBottom));
            b.AppendLine(String.Format("SoilStress = {0:F3}", SoilStress));
            b.AppendLine(String.Format("PoreOnSurface = {0:F3}", PoreOnSurface));
            b.AppendLine(String.Format("TotalPorePressure = {0:F3}", TotalPorePressure));
            b.AppendLine(String.Format("EffectiveStress = {0:F3}", EffectiveStress));
            b.AppendLine(String.Format("LoadStress = {0:F3}", LoadStress));
            b.AppendLine(String.Format("HPoreOnSurface = {0:F3}", HPoreOnSurface));
            b.AppendLine(String.Format("VPoreOnSurface = {0:F3}", VPoreOnSurface));
            b.AppendLine(String.Format("Weight = {0:F3}", Weight));
            b.AppendLine(String.Format("ExternalLoad = {0:F3}", ExternalLoad));
            b.AppendLine(String.Format("HydrostaticPorePressure = {0:F3}", HydrostaticPorePressure));
            b.AppendLine(String.Format("PiezometricPorePressure = {0:F3}", PiezometricPorePressure));
            b.AppendLine(String.Format("ExcessPorePressure = {0:F3}", ExcessPorePressure));
            b.AppendLine(String.Format("TotalStress = {0:F3}", TotalStress));
            b.AppendLine(String.Format("DegreeofConsolidationPorePressure = {0:F3}", DegreeofConsolidationPorePressure));
            b.AppendLine(String.Format("PorePressureDueToDegreeOfConsolidationLoad = {0:F3}", PorePressureDueToDegreeOfConsolidationLoad));
            // Each call appends another block to the same text file on disk.
            System.IO.File.AppendAllText(@"d:\geo-new.txt", b.ToString());
        }

        public override String ToString()
        {
            return String.Format("{0:F3} - {1:F3}", TopLeftX, TopRightX);
        }

        #region IComparable<Slice> Members

        /// <summary>
        /// Orders slices by their left top X, so sorting puts them from left to right.
        /// </summary>
        public int CompareTo(Slice other)
        {
            return TopLeftX.CompareTo(other.TopLeftX);
        }

        #endregion
    }
}
