using System;
using System.Text;

using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using System.IO;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Geometry, stresses and forces of one slice of a sliding curve. Slices are ordered by
    /// TopLeftX.
    /// </summary>
    public class Slice : IComparable<Slice>
    {
        #region Coordinates

        /// <summary>
        /// The x-coordinate of the bottom left corner of this slice.
        /// </summary>
        public double BottomLeftX { get; set; }

        /// <summary>
        /// The z-coordinate of the bottom left corner of this slice.
        /// </summary>
        public double BottomLeftZ { get; set; }

        /// <summary>
        /// The x-coordinate of the bottom right corner of this slice.
        /// </summary>
        public double BottomRightX { get; set; }

        /// <summary>
        /// The z-coordinate of the bottom right corner of this slice.
        /// </summary>
        public double BottomRightZ { get; set; }

        /// <summary>
        /// The x-coordinate of the top left corner of this slice.
        /// </summary>
        public double TopLeftX { get; set; }

        /// <summary>
        /// The z-coordinate of the top left corner of this slice.
        /// </summary>
        public double TopLeftZ { get; set; }

        /// <summary>
        /// The x-coordinate of the top right corner of this slice.
        /// </summary>
        public double TopRightX { get; set; }

        /// <summary>
        /// The z-coordinate of the top right corner of this slice.
        /// </summary>
        public double TopRightZ { get; set; }

        /// <summary>
        /// Load stress as the total stress at the surface level minus
        /// the weight of the column above surface level. [kN/m2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double POP { get; set; }

        /// <summary>
        /// Pre-consolidation stress on this <see cref="Slice"/>. [kN/m2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double PGrens { get; set; }

        /// <summary>
        /// Overconsolidation ratio. [-]
        /// </summary>
        [Unit(UnitType.Fractions)]
        public double OCR { get; set; }

        /// <summary>
        /// Temporary field for msBishop field.
        /// </summary>
        public double TmpSafety { get; set; }

        #endregion

        /// <summary>
        /// The name of this slice.
        /// </summary>
        public string Name
        {
            // Index is zero-based, so index 0 yields "Slice 1". The name follows whatever Index
            // was last set.
            get { return "Slice " + (Index + 1); }
        }

        /// <summary>
        /// The index of this slice within a sliding curve.
        /// As defined in the XML file.
        /// </summary>
        public int Index { get; set; }

        #region Extra geometry information

        /// <summary>
        /// The x-coordinate of the center of this slice. [m]
        /// </summary>
        [Unit(UnitType.Length)]
        public double XCenter
        {
            // Midpoint of the bottom edge. For example, BottomLeftX 2 and BottomRightX 6 give 4.
            get { return (BottomLeftX + BottomRightX) / 2; }
        }

        /// <summary>
        /// The z-coordinate of the top center of this <see cref="Slice"/>. [m]
        /// </summary>
        [Unit(UnitType.Depth)]
        public double ZCenterTop
        {
            // For example, TopLeftZ 3 and TopRightZ 5 give 4.
            get { return (TopLeftZ + TopRightZ) / 2; }
        }

        /// <summary>
        /// The z-coordinate of the bottom center of this <see cref="Slice"/>. [m]
        /// </summary>
        [Unit(UnitType.Depth)]
        public double ZCenterBottom
        {
            get { return (BottomLeftZ + BottomRightZ) / 2; }
        }

        /// <summary>
        /// NaN marks the angle as not yet computed, and the getter fills it on the first read.
        /// </summary>
        private double topAngle = double.NaN;
        /// <summary>
        /// Angle of the top of this <see cref="Slice"/>. [rad]
        /// </summary>
        [Unit(UnitType.Angle)]
        public double TopAngle
        {
            get
            {
                // The value is cached. Coordinate changes after the first read are not reflected
                // until Reverse clears the cache.
                if (double.IsNaN(topAngle))
                {
                    // A top edge narrower than 0.001 m gives π/2 instead of the Atan2 result,
                    // whatever the sign of the z difference.
                    if (Math.Abs(TopRightX - TopLeftX) < 0.001)
                    {
                        topAngle = Math.PI / 2;
                    }
                    else
                    {
                        // This is the angle from the horizontal. A rise of 1 over a run of 2 gives
                        // Atan2(1, 2) ≈ 0.464 rad, and an edge that falls to the right gives a
                        // negative angle.
                        topAngle = Math.Atan2((TopRightZ - TopLeftZ), (TopRightX - TopLeftX));
                    }
                }
                return topAngle;
            }
        }

        /// <summary>
        /// Uses the same NaN-marked cache as topAngle.
        /// </summary>
        private double bottomAngle = double.NaN;
        /// <summary>
        /// Angle of the bottom of this <see cref="Slice"/>. [rad]
        /// </summary>
        [Unit(UnitType.Angle)]
        public double BottomAngle
        {
            get
            {
                if (double.IsNaN(bottomAngle))
                {
                    // A bottom edge narrower than 0.001 m gives π/2 instead of the Atan2 result,
                    // whatever the sign of the z difference.
                    if (Math.Abs(BottomRightX - BottomLeftX) < 0.001)
                    {
                        bottomAngle = Math.PI / 2;
                    }
                    else
                    {
                        bottomAngle = Math.Atan2((BottomRightZ - BottomLeftZ), (BottomRightX - BottomLeftX));
                    }
                }
                return bottomAngle;
            }
        }

        /// <summary>
        /// Positive when the bottom rises to the right.
        /// </summary>
        private double BottomIncrement
        {
            get { return BottomRightZ - BottomLeftZ; }
        }

        /// <summary>
        /// Length of the bottom of this <see cref="Slice"/>. [m]
        /// </summary>
        [Unit(UnitType.Length)]
        public double ArcLength
        {
            // The top width serves as the horizontal run, so this assumes the top and bottom edges
            // span the same x-range. A run of 4 with a rise of 3 gives 5.
            get { return Math.Sqrt(BottomIncrement * BottomIncrement + Width * Width); }
        }

        /// <summary>
        /// Width of _this_ <see cref="Slice"/>. (horizontal) [m]
        /// </summary>
        [Unit(UnitType.Length)]
        public double Width
        {
            // The absolute value keeps the width positive even when the corners are swapped.
            get { return Math.Abs(TopRightX - TopLeftX); }
        }

        #endregion

        #region Stress, pore pressure, weight, dilatancy, etc.

        /// <summary>
        /// The slope angle (Apparent Cohesion) of this slice as internally used by the calculation core. [rad]
        /// </summary>
        [Unit(UnitType.Angle)]
        public double PhiCalculated { get; set; }

        /// <summary>
        /// The slope angle as output in the XML file.
        /// </summary>
        public double PhiOutput { get; set; }

        /// <summary>
        /// The undrained shear strength as internally used by the calculation core. [kN/m^2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double CohesionCalculated { get; set; }
        
        public double CohesionOutput { get; set; }

        /// <summary>
        /// The Su (undrained shear strength) as input [kN/m^2]
        /// </summary>
        public double SuInput { get; set; }

        /// <summary>
        /// The [tauMax/suMin] ratio at which Su is as defined in the input XML (tau max is effective UNLESS we're in the undrained area) [-]
        /// </summary>
        public double SuOutput { get; set; }

        /// <summary>
        /// Model for shear strength (drained, undrained, or sigma/tau lines).
        /// </summary>
        public ShearStrengthModel ShearStrengthModel { get; set; }

        /// <summary>
        /// If <see cref="ShearStrengthModel"/> is sigmaTauLines, a list of sigma/tau lines for this <see cref="Slice"/> should be provided.
        /// </summary>
        public SigmaTauTable SigmaTauTable { get; set; }

        /// <summary>
        /// If <see cref="SigmaTauTable"/> is used: [tau_max/S_u] ratio at which the su/sigma lines are to be interpreted. [-]
        /// </summary>
        public double TauMultiplier { get; set; }

        /// <summary>
        /// Estimate of the shear stress along the bottom. [kN/m^2]
        /// </summary>
        public double ShearStressInput { get; set; }

        /// <summary>
        /// Shear stress required to obtain balance. [kN/m^2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double ShearStressCalculated { get; set; }

        public double ShearStressOutput { get; set; }

        /// <summary>
        /// Weight of this <see cref="Slice"/>. [kN/m].
        /// </summary>
        [Unit(UnitType.PressurePerLength)]
        public double Weight { get; set; }

        /// <summary>
        /// Computed total pore pressures at the top of this <see cref="Slice"/>. [kN/m^2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double TotalPorePressure { get; set; }

        /// <summary>
        /// Computed total effective stresses at the top of this <see cref="Slice"/>. [kN/m^2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double EffectiveStress { get; set; }

        #region Waternet Fields

        /// <summary>
        /// Hydrostatic pore pressure at the top of this <see cref="Slice"/>. [kN/m^2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double HydrostaticPorePressure { get; set; }

        /// <summary>
        /// Piezometric pore pressure at the top of this <see cref="Slice"/>. [kN/m^2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double PiezometricPorePressure { get; set; }

        /// <summary>
        /// Input/Output Excess pore pressure at the top of this <see cref="Slice"/>. [kN/m^2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double ExcessPorePressure { get; set; }

        /// <summary>
        /// In case waternets for consolidation are used, the pore pressure @surface of the original
        /// waternet WITHOUT degree of consolidation is stored in this field.
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double DegreeofConsolidationPorePressure { get; set; }

        /// <summary>
        /// In case waternets for consolidation are used, the pore pressure @surface of the original
        /// waternet WITH degree of consolidation is stored in this field.
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double PorePressureDueToDegreeOfConsolidationLoad { get; set; }

        #endregion

        #region Loads

        /// <summary>
        ///  Bottom level of the consolidation load stress. [kN/m^2]
        /// </summary>      
        [Unit(UnitType.Pressure)]
        public double LoadStress { get; set; }

        /// <summary>
        ///  Bottom level of the consolidation soil stress. [kN/m^2]
        /// </summary>      
        public double SoilStress { get; set; }

        /// <summary>
        /// Computed total stresses at the top of this <see cref="Slice"/>. [kN/m^2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double TotalStress { get; set; }

        #endregion

        /// <summary>
        /// Stuurwaarde P0. [kN/m^2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double PoreOnSurface { get; set; }

        /// <summary>
        /// Vertical pore force on top [kN/m]
        /// </summary>
        [Unit(UnitType.PressurePerLength)]
        public double VPoreOnSurface { get; set; }

        /// <summary>
        /// Horizontal pore force on top [kN/m]
        /// </summary>
        [Unit(UnitType.PressurePerLength)]
        public double HPoreOnSurface { get; set; }

        /// <summary>
        /// Force as a result of degree of consolidataion
        /// </summary>
        [Unit(UnitType.PressurePerLength)]
        public double WaterForceOnSliceSide { get; set; }

        /// <summary>
        /// Moment for the force on the slice side
        /// </summary>
        [Unit(UnitType.PressurePerLength)]
        public double MomentFromWaterForceOnSliceSideAroundMidBottom { get; set; }

        /// <summary>
        /// External horizontal load on top (according surface scripts) [kN/m]
        /// </summary>
        [Unit(UnitType.PressurePerLength)]
        public double ExternalLoad { get; set; }

        /// <summary>
        /// Computed total pore pressures on the bottom of this slice. [kN/m^2]
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double NormalStress { get; set; }

        #endregion

        #region Dynamic properties

        public double HorizontalSoilQuakeStress { get; set; }

        public double VerticalSoilQuakeStress { get; set; }

        public double WaterQuakeStress { get; set; }

        #endregion
        
        /// <summary>
        /// Needed for the visualization of waternetlines. This is the point (global x) where the two forces acting 
        /// on the left and right side of the slice intercept.
        /// </summary>
        public double CenterOfGravity { get; set; }

        /// <summary>
        /// Dilatancy: Active torsion, exerted by the shear stress. [kNm/m]
        /// </summary>
        public double DilatancyInput { get; set; }

        /// <summary>
        /// Ratio between Cu and Pc. If this is 0.22, it means that the shear strength (Cu) is
        /// 22% of the preconsolidation stress.
        /// </summary>
        public double RatioCuPc { get; set; }

        /// <summary>
        /// Exponent for increase of shear strength with loading on soil slice.
        /// </summary>
        public double StrengthIncreaseExponent { get; set; }

        /// <summary>
        /// Factor by which the normalstress is reduced due to uplift-van analysis. [-]
        /// </summary>
        public double UpliftFactor { get; set; }

        /// <summary>
        /// Reduction factor for e.g. grids during Uplift Van slip plane analysis. 0.0=No reduction, 0.9 (90% reduction)=Fas1=0
        /// </summary>
        public double UpliftReductionFactor { get; set; }

        #region Fields for Spencer and Uplift-Van

        /// <summary>
        /// The imposed resultant force of the left force.
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double LeftForce { get; set; } = double.NaN;

        /// <summary>
        /// Vertical location of the middle of left side of the slice.
        /// </summary>
        [Unit(UnitType.Depth)]
        public double LeftForceY { get; set; } = double.NaN;

        /// <summary>
        /// Vertical location of the middle of right side of the slice.
        /// </summary>
        [Unit(UnitType.Depth)]
        public double RightForceY { get; set; } = double.NaN;

        /// <summary>
        /// The imposed resultant force of the right force.
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double RightForce { get; set; } = double.NaN;

        /// <summary>
        /// The imposed resultant moment on this slice (from Spencer or Uplift-Van).
        /// </summary>
        public double ResultantMoment { get; set; } = double.NaN;

        /// <summary>
        /// The imposed resultant force on this slice (from Spencer or Uplift-Van).
        /// </summary>
        public double ResultantForce { get; set; } = double.NaN;

        /// <summary>
        /// The result angle of the moment force for Spencer. [rad]
        /// </summary>
        public double ResultantAngle { get; set; } = double.NaN;

        /// <summary>
        /// Angle at which the left force is pointed at. [rad]
        /// </summary>
        [Unit(UnitType.Angle)]
        public double LeftForceAngle { get; set; } = double.NaN;
        
        /// <summary>
        /// Angle at which the right force is pointed at. [rad]
        /// </summary>
        [Unit(UnitType.None)]
        public double RightForceAngle { get; set; } = double.NaN;

        /// <summary>
        /// The original cohesion as input in the XML file. [kN/m^2]
        /// </summary>
        public double CohesionInput { get; set; } = double.NaN;

        /// <summary>
        /// The original Phi as input in the XML file.
        /// </summary>
        public double PhiInput { get; set; } = double.NaN;
        #endregion

        /// <summary>
        /// Mirrors the slice about x = 0 and swaps left and right. A slice from 2 to 5 becomes one
        /// from -5 to -2, so the left side stays the smaller x.
        /// </summary>
        public void Reverse()
        {
            // The bottom x-coordinates are copied from the top ones, so any difference between top
            // and bottom x is lost and the sides end up vertical.
            var tmp = TopLeftX;
            TopLeftX = -TopRightX;
            BottomLeftX = -TopRightX;
            TopRightX = -tmp;
            BottomRightX = -tmp;

            // The z-values only swap sides, because mirroring in x leaves heights unchanged.
            tmp = BottomLeftZ;
            BottomLeftZ = BottomRightZ;
            BottomRightZ = tmp;

            tmp = TopLeftZ;
            TopLeftZ = TopRightZ;
            TopRightZ = tmp;

            // Quantities tied to a side swap along with it. Unset NaN values stay NaN.
            tmp = LeftForceY;
            LeftForceY = RightForceY;
            RightForceY = tmp;

            tmp = LeftForce;
            LeftForce = RightForce;
            RightForce = tmp;

            // Horizontal components and moments change sign under the mirror, while vertical ones
            // such as VPoreOnSurface keep their value.
            HPoreOnSurface = -HPoreOnSurface;

            WaterForceOnSliceSide = -WaterForceOnSliceSide;
            MomentFromWaterForceOnSliceSideAroundMidBottom = -MomentFromWaterForceOnSliceSideAroundMidBottom;

            ResultantMoment = -ResultantMoment;

            // Angles measured from the horizontal flip sign when x is mirrored.
            LeftForceAngle = -LeftForceAngle;
            RightForceAngle = -RightForceAngle;
            ResultantAngle = -ResultantAngle;
            // Clearing the cached angles makes them recompute from the mirrored corners.
            bottomAngle = double.NaN;
            topAngle = double.NaN;
        }

        public void DumpSlice()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("----------------------------------");
            sb.AppendLine("X = " + this.XCenter.ToString("F3"));
            sb.AppendLine("Z = " + this.ZCenterBottom.ToString("F3"));
            sb.AppendLine("SoilStress = " + this.SoilStress.ToString("F3"));
            sb.AppendLine("PoreOnSurface = " + this.PoreOnSurface.ToString("F3"));
            sb.AppendLine("TotalPorePressure = " + this.TotalPorePressure.ToString("F3"));
            sb.AppendLine("EffectiveStress = " + this.EffectiveStress.ToString("F3"));
            sb.AppendLine("LoadStress = " + this.LoadStress.ToString("F3"));
            sb.AppendLine("HPoreOnSurface = " + this.HPoreOnSurface.ToString("F3"));
            sb.AppendLine("VPoreOnSurface = " + this.VPoreOnSurface.ToString("F3"));
            sb.AppendLine("Weight = " + this.Weight.ToString("F3"));
            sb.AppendLine("ExternalLoad = " + this.ExternalLoad.ToString("F3"));
            sb.AppendLine("HydrostaticPorePressure = " + this.HydrostaticPorePressure.ToString("F3"));
            sb.AppendLine("PiezometricPorePressure = " + this.PiezometricPorePressure.ToString("F3"));
            sb.AppendLine("ExcessPorePressure = " + this.ExcessPorePressure.ToString("F3"));
            sb.AppendLine("TotalStress = " + this.TotalStress.ToString("F3"));
            sb.AppendLine("DegreeofConsolidationPorePressure = " + this.DegreeofConsolidationPorePressure.ToString("F3"));
            sb.AppendLine("PorePressureDueToDegreeOfConsolidationLoad = " + this.PorePressureDueToDegreeOfConsolidationLoad.ToString("F3"));

            File.AppendAllText("d:\\geo-new.txt", sb.ToString());
        }

        /// <summary>
        /// For example, TopLeftX 1.5 and TopRightX 3 give "1.500 - 3.000", formatted with the
        /// current culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0:F3} - {1:F3}", TopLeftX, TopRightX);
        }

        /// <summary>
        /// Orders by TopLeftX only, so slices with the same left x compare as equal. A null other
        /// throws a NullReferenceException.
        /// </summary>
        public int CompareTo(Slice other)
        {
            return TopLeftX.CompareTo(other.TopLeftX);
        }
    }
}
