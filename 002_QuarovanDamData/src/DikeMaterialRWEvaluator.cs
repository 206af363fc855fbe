using System;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Regional assessment: judges from the dike material of the location whether the dike is dry
    /// sensitive. Clay and peat shrink and crack when they dry out; sandy and other materials don't.
    /// </summary>
    public class DikeMaterialRWEvaluator
    {
        /// <summary>The dry sensitivity (a <see cref="DikeDrySensitivity"/>); geometry and earlier choices are not used.</summary>
        public Enum Evaluate(Location location, SoilGeometry soilGeometry, Enum[] previousChoices)
        {
            switch (location.DikeMaterialType)
            {
                case SoilType.Clay:
                case SoilType.Peat:
                    return DikeDrySensitivity.DrySensitive;
                default:
                    return DikeDrySensitivity.None;
            }
        }
    }
}
