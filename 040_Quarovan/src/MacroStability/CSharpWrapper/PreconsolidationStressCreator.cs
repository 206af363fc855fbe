/*
 * Maps input preconsolidation stresses to a PreconsolidationStressType array. Each entry pairs a
 * point converted by Point2DCreator with its stress value. A null sequence gives null and an empty
 * one an empty array.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class PreconsolidationStressCreator
    {
        public static PreconsolidationStressType[] Create(IEnumerable<Input.PreconsolidationStress> preconsolidationStresses)
        {
            if (preconsolidationStresses == null)
            {
                return null;
            }
            
            return preconsolidationStresses.Select(CreatePreconsolidationStress).ToArray();
        }

        /// <summary>
        /// The element is dereferenced directly, so none may be null.
        /// </summary>
        private static PreconsolidationStressType CreatePreconsolidationStress(Input.PreconsolidationStress preconsolidationStress)
        {
            return new PreconsolidationStressType
            {
                Point = Point2DCreator.Create(preconsolidationStress.Point),
                StressValue = preconsolidationStress.StressValue
            };
        }
    }
}
