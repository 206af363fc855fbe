/*
 * Maps the input soil classification to SoilClassificationType one to one for its eight listed
 * values: Sand, Loam, Clay, Peat, Gravel, TertClay, SandyLoam and ClayeySand.
 */
using System.ComponentModel;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class SoilClassificationTypeCreator
    {
        public static SoilClassificationType Create(Input.SoilClassification soilClassification)
        {
            switch (soilClassification)
            {
                case Input.SoilClassification.Sand:
                    return SoilClassificationType.Sand;
                case Input.SoilClassification.Loam:
                    return SoilClassificationType.Loam;
                case Input.SoilClassification.Clay:
                    return SoilClassificationType.Clay;
                case Input.SoilClassification.Peat:
                    return SoilClassificationType.Peat;
                case Input.SoilClassification.Gravel:
                    return SoilClassificationType.Gravel;
                case Input.SoilClassification.TertClay:
                    return SoilClassificationType.TertClay;
                case Input.SoilClassification.SandyLoam:
                    return SoilClassificationType.SandyLoam;
                case Input.SoilClassification.ClayeySand:
                    return SoilClassificationType.ClayeySand;
                // A value not in this list, such as an integer cast to the enum, throws
                // InvalidEnumArgumentException with the parameter name, the integer and the input
                // enum type. A new input member therefore needs a case here before it can be
                // converted.
                default:
                    throw new InvalidEnumArgumentException(nameof(soilClassification), (int) soilClassification,
                        typeof(Input.SoilClassification));
            }
        }
    }
}
