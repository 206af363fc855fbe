using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    /// <summary>
    /// Multiplication factor on cohesion and phi for a certain uplift
    /// </summary>
    public class MultiplicationFactorOnCPhiForUplift
    {
        /// <summary>
        /// uplift factor
        /// </summary>
        /// <unit ref="" />
        [Unit(UnitType.Phreatic)]
        public double UpliftFactor { get; set; }
        /// <summary>
        /// multiplication factor for cohesion and phi 
        /// </summary>
        /// <unit ref="" />
        [Unit(UnitType.Phreatic)]
        public double MultiplicationFactor { get; set; }
    }
}
