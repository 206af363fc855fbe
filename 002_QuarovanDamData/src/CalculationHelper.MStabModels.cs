using System.Collections.Generic;

namespace Quarovan.Dam.Data
{
    public static partial class CalculationHelper
    {
        public const double UpliftFactorLowerLimit = 1.0;
        public const double UpliftFactorUpperLimit = 1.2;

        /// <summary>
        /// The stability models to run for an uplift factor: without uplift (above 1.2) FellAc,
        /// with uplift (below 1.0) BishopUpliftVan, and both in between (limits included).
        /// </summary>
        public static IList<MStabModelType> GetMStabModelsToCalculate(double upliftFactor)
        {
            var models = new List<MStabModelType>();
            if (upliftFactor >= UpliftFactorLowerLimit)
            {
                models.Add(MStabModelType.FellAc);
            }
            if (upliftFactor <= UpliftFactorUpperLimit)
            {
                models.Add(MStabModelType.BishopUpliftVan);
            }
            return models;
        }
    }
}
