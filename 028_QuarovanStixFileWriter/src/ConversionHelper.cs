using System;
using Components.Persistence.Stability.Version2.Data;
using Quarovan.MacroStability.CSharpWrapper;

namespace Quarovan.StixFileWriter
{
    /// <summary>
    /// Converts kernel input values to their persisted counterparts.
    /// </summary>
    internal class ConversionHelper
    {
        /// <summary>
        /// Mohr-Coulomb is written as the advanced model and Shansep as the Su model, the two
        /// models PersistableSoilCollectionFactory fills for every soil.
        /// </summary>
        public PersistableShearStrengthModelType ConvertToShearStrengthModel(ShearStrengthModelType shearStrengthModel)
        {
            switch (shearStrengthModel)
            {
                case ShearStrengthModelType.MohrCoulomb:
                    return PersistableShearStrengthModelType.MohrCoulombAdvanced;
                case ShearStrengthModelType.Shansep:
                    return PersistableShearStrengthModelType.Su;
                case ShearStrengthModelType.SuTable:
                    return PersistableShearStrengthModelType.SuTable;
                case ShearStrengthModelType.SigmaTauTable:
                    return PersistableShearStrengthModelType.SigmaTauTable;
                default:
                    throw new ArgumentOutOfRangeException(nameof(shearStrengthModel), shearStrengthModel, null);
            }
        }
    }
}
