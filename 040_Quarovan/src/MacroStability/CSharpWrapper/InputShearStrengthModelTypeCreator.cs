/*
 * Maps the shear strength model enum onto the Io.XmlInput enum of the same name, case by case for
 * MohrCoulomb, Shansep, SuTable and SigmaTauTable.
 */
using System.ComponentModel;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class InputShearStrengthModelTypeCreator
    {
        /// <summary>
        /// The return type is written with its namespace, so it names the Io.XmlInput enum
        /// whichever type the unqualified parameter name resolves to.
        /// </summary>
        public static Io.XmlInput.ShearStrengthModelType Create(ShearStrengthModelType shearStrengthModel)
        {
            switch (shearStrengthModel)
            {
                case ShearStrengthModelType.MohrCoulomb:
                    return Io.XmlInput.ShearStrengthModelType.MohrCoulomb;
                case ShearStrengthModelType.Shansep:
                    return Io.XmlInput.ShearStrengthModelType.Shansep;
                case ShearStrengthModelType.SuTable:
                    return Io.XmlInput.ShearStrengthModelType.SuTable;
                case ShearStrengthModelType.SigmaTauTable:
                    return Io.XmlInput.ShearStrengthModelType.SigmaTauTable;
                // An unlisted value throws InvalidEnumArgumentException with its integer value
                // instead of being mapped.
                default:
                    throw new InvalidEnumArgumentException(nameof(shearStrengthModel), (int) shearStrengthModel,
                        typeof(ShearStrengthModelType));
            }
        }
    }
}
