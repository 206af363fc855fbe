/*
 * Plain holder for the stress values at one depth on a vertical line, copied field by field from a
 * stress point in CalculateStressesOnVertical.
 */
namespace Quarovan.MacroStability.Interface {
    public class StressData {
        public double ZCoordinate { get; set; }

        public double PorePressure { get; set; }

        public double TotalPressure { get; set; }

        public double EffectiveStress { get; set; }

        public double YieldStress { get; set; }

        public double LoadStress { get; set; }

        public double ExcessPorePressure { get; set; }

        public double HydraulicPorePressure { get; set; }

        public double POP { get; set; }
    }
}
