/*
 * Pairs an uplift factor with a multiplication factor, both stored as fractions.
 */
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    public class MultiplicationFactorOnCPhiForUplift
    {
        [Unit(UnitType.Fractions)]
        public double UpliftFactor { set; get; }

        [Unit(UnitType.Fractions)]
        public double MultiplicationFactor { set; get; }

    }
}
