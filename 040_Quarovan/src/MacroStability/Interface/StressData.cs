/*
 * One row of stress results at a single depth on a vertical. CalculateStressesOnVertical copies
 * each value from one point of the soil stress calculation into it.
 */
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Interface
{
    public class StressData
    {
        public double ZCoordinate { get; set; }

        public bool IsMeshPoint { get; set; }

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
