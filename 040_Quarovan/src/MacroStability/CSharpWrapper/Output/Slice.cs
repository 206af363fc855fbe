/*
 * Describes one slice of the minimum safety curve: its four corner points and size, the strength
 * parameters, the pore pressures and stresses, the forces on its two sides, and the resulting
 * force and moment. The class only carries values and computes none of them.
 */
namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that is part of <see cref="MinimumSafetyCurveBase"/>  
    /// It is only returned in case the calculation is successful.
    /// </summary>
    public class Slice
    {
        public string Name { get; set; }
        /// <summary>
        /// The four corner points outline the slice. Nothing here checks that they match Width or
        /// form a consistent shape.
        /// </summary>
        public Point2D TopLeftPoint { get; set; }
        public Point2D TopRightPoint { get; set; }
        public Point2D BottomLeftPoint { get; set; }
        public Point2D BottomRightPoint { get; set; }
        public double Width { get; set; }
        public double ArcLength { get; set; }
        public double TopAngle { get; set; }
        public double BottomAngle { get; set; }
        /// <summary>
        /// Several values come in Input/Output pairs (cohesion, friction angle, shear stress, Su).
        /// The class stores both members of each pair side by side and does not derive one from the
        /// other.
        /// </summary>
        public double CohesionInput { get; set; }
        public double CohesionOutput { get; set; }
        public double FrictionAngleInput { get; set; }
        public double FrictionAngleOutput { get; set; }
        public double YieldStress { get; set; }
        public double OCR { get; set; }
        public double POP { get; set; }
        public double DegreeOfConsolidationPorePressure { get; set; }
        public double PorePressureDueToDegreeOfConsolidationLoad { get; set; }
        public double DilatancyInput { get; set; }
        public double ExternalLoad { get; set; }
        public double HydrostaticPorePressure { get; set; }
        /// <summary>
        /// Each side force is stored as a magnitude with an angle and a level, given by LeftForceY
        /// and RightForceY. There is one set for the left side of the slice and one for the right.
        /// </summary>
        public double LeftForce { get; set; }
        public double LeftForceAngle { get; set; }
        public double LeftForceY { get; set; }
        public double RightForce { get; set; }
        public double RightForceAngle { get; set; }
        public double RightForceY { get; set; }
        public double LoadStress { get; set; }
        public double NormalStress { get; set; }
        public double PorePressure { get; set; }
        public double HorizontalPorePressure { get; set; }
        public double VerticalPorePressure { get; set; }
        public double PiezometricPorePressure { get; set; }
        public double EffectiveStress { get; set; }
        public double ExcessPorePressure { get; set; }
        public double ShearStressInput { get; set; }
        public double ShearStressOutput { get; set; }
        public double SoilStress { get; set; }
        public double TotalPorePressure { get; set; }
        public double TotalStress { get; set; }
        public double Weight { get; set; }
        public double SuInput { get; set; }
        public double SuOutput { get; set; }
        public ShearStrengthModelType ShearStrengthModelType { get; set; }
        public double HorizontalSoilQuakeStress { get; set; }
        public double StrengthIncreaseExponent { get; set; }
        public double UpliftFactor { get; set; }
        public double VerticalSoilQuakeStress { get; set; }
        public double WaterQuakeStress { get; set; }
        public double UpliftReductionFactor { get; set; }
        public double RatioCuPc { get; set; }
        public double ResultantAngle { get; set; }
        public double ResultantForce { get; set; }
        public double ResultantMoment { get; set; }
    }
}
