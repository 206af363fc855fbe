/*
 * Converts a sequence of input multiplication-factor and uplift-factor pairs into the array
 * element type the serializable model uses for them. A null sequence gives null and an empty one
 * an empty array. The order of the pairs is kept.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class MultiplicationFactorsCPhiForUpliftCreator
    {
        public static MultiplicationFactorsCPhiForUpliftTypeMultiplicationFactorCPhiForUplift[] Create(
            IEnumerable<Input.MultiplicationFactorsCPhiForUplift> multiplicationFactors)
        {
            if (multiplicationFactors == null)
            {
                return null;
            }
            
            return multiplicationFactors.Select(CreateMultiplicationFactorsCPhiForUplift).ToArray();
        }

        /// <summary>
        /// Copies both factors unchanged. The element is dereferenced directly, so it must not be
        /// null.
        /// </summary>
        private static MultiplicationFactorsCPhiForUpliftTypeMultiplicationFactorCPhiForUplift
            CreateMultiplicationFactorsCPhiForUplift(
                Input.MultiplicationFactorsCPhiForUplift multiplicationFactorsCPhiForUplift)
        {
            return new MultiplicationFactorsCPhiForUpliftTypeMultiplicationFactorCPhiForUplift
            {
                MultiplicationFactor = multiplicationFactorsCPhiForUplift.MultiplicationFactor,
                UpliftFactor = multiplicationFactorsCPhiForUplift.UpliftFactor
            };
        }
    }
}
