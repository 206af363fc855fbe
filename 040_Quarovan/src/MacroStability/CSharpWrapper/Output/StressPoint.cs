namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that describes the stresses at a point.
    /// It is only returned in case the calculation is successful.
    /// </summary>
    public class StressPoint
    {
        /// <summary>
        /// Only the level Z is stored; the horizontal position of the point is not part of this
        /// type.
        /// </summary>
        public double Z { get; set; }
        public bool IsMeshPoint { get; set; }

        /// <summary>
        /// Pressures and stresses are stored as given and are not checked against each other here.
        /// </summary>
        public double PorePressure { get; set; }

        public double TotalPressure { get; set; }

        public double EffectiveStress { get; set; }

        public double YieldStress { get; set; }

        public double LoadStress { get; set; }

        public double ExcessPorePressure { get; set; }

        public double HydraulicPorePressure { get; set; }

        /// <summary>
        /// Past Overburden Pressure
        /// </summary>
        public double POP { get; set; }
    }
}
