/*
 * Maps the XML output's shear strength model onto the wrapper's ShearStrengthModelType, case by
 * case for MohrCoulomb, Shansep, SuTable and SigmaTauTable.
 */
using System.ComponentModel;
using ShearStrengthModelTypeXml = Quarovan.MacroStability.Io.XmlOutput.ShearStrengthModelType;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class OutputShearStrengthModelTypeCreator
    {
        public static ShearStrengthModelType Create(ShearStrengthModelTypeXml shearStrengthModel)
        {
            switch (shearStrengthModel)
            {
                case ShearStrengthModelTypeXml.MohrCoulomb:
                    return ShearStrengthModelType.MohrCoulomb;
                case ShearStrengthModelTypeXml.Shansep:
                    return ShearStrengthModelType.Shansep;
                case ShearStrengthModelTypeXml.SuTable:
                    return ShearStrengthModelType.SuTable;
                case ShearStrengthModelTypeXml.SigmaTauTable:
                    return ShearStrengthModelType.SigmaTauTable;
                // Any other value throws InvalidEnumArgumentException carrying its raw number.
                default:
                    throw new InvalidEnumArgumentException(nameof(shearStrengthModel), (int) shearStrengthModel, typeof(ShearStrengthModelTypeXml));
            }
        }
    }
}
