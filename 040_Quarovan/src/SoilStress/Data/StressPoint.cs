/*
 * Holds the stresses, pressures and strength values computed at one X-Z location. It derives the
 * preconsolidation-overburden value from yield and effective stress, and compares two points
 * within fixed tolerances.
 */
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    public class StressPoint
    {
        public StressPoint()
        {

        }

        public double X { get; set; }
        public double Z { get; set; }

        public bool IsMeshPoint { get; set; }

        public double SoilWeight { get; set; }
        public double EffectiveStress { get; set; }
        public double TotalStress { get; set; }
        public double ExcessPorePressure { get; set; }
        public double HydraulicPorePressure { get; set; }
        public double TotalPorePressure { get; set; }
        public double Cohesion { get; set; }
        public double FrictionAngle { get; set; }
        public double YieldStress { get; set; }
        public double LoadsPressure { get; set; }

        /// <summary>
        /// Precon Overburden Pressure
        /// </summary>
        public double POP => YieldStress - EffectiveStress;
        
        /// <summary>
        /// Positions must match within 0.001 and the compared stresses within 0.01; IsMeshPoint,
        /// TotalPorePressure, Cohesion and FrictionAngle are not compared, and two NaN yield
        /// stresses count as equal.
        /// </summary>
        public bool HasSameValues(StressPoint other)
        {
            return X.AlmostEquals(other.X, 0.001) &&
                   Z.AlmostEquals(other.Z, 0.001) &&
                   SoilWeight.AlmostEquals(other.SoilWeight, 0.01) &&
                   ExcessPorePressure.AlmostEquals(other.ExcessPorePressure, 0.01) &&
                   LoadsPressure.AlmostEquals(other.LoadsPressure, 0.01) &&
                   TotalStress.AlmostEquals(other.TotalStress, 0.01) &&
                   EffectiveStress.AlmostEquals(other.EffectiveStress, 0.01) &&
                   HydraulicPorePressure.AlmostEquals(other.HydraulicPorePressure, 0.01) &&
                   ((double.IsNaN(YieldStress) && double.IsNaN(other.YieldStress)) ||
                    YieldStress.AlmostEquals(other.YieldStress, 0.01));
        }
    }
}
