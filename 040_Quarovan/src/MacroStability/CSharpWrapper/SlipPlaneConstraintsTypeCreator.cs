/*
 * Copies the slip plane constraints into SlipPlaneConstraintsType: the minimum depth and length
 * and the entry and exit X ranges. Null gives null. Values are copied as given, without checking
 * that each minimum lies below its maximum.
 */
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class SlipPlaneConstraintsTypeCreator
    {
        public static SlipPlaneConstraintsType Create(Input.SlipPlaneConstraints slipPlaneConstraints)
        {
            if (slipPlaneConstraints == null)
            {
                return null;
            }
            
            return new SlipPlaneConstraintsType
            {
                SlipPlaneMinDepth = slipPlaneConstraints.SlipPlaneMinDepth,
                SlipPlaneMinLength = slipPlaneConstraints.SlipPlaneMinLength,
                XEntryMax = slipPlaneConstraints.XEntryMax,
                XEntryMin = slipPlaneConstraints.XEntryMin,
                XExitMax = slipPlaneConstraints.XExitMax,
                XExitMin = slipPlaneConstraints.XExitMin
            };
        }
    }
}
