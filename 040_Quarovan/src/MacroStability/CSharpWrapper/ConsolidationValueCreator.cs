/*
 * Converts a construction stage's consolidation values into kernel XML entries, replacing the
 * Consolidated and Consolidator objects with registry ids. The shared registry gives an object the
 * same id wherever it is referenced in the input model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class ConsolidationValueCreator
    {
        public static ConsolidationValuesTypeConsolidationValue[] Create(IEnumerable<ConsolidationValue> consolidationValues, ObjectRegistry registry)
        {
            // The registry is checked first, so a null registry throws even when there are no
            // values to convert.
            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // A null collection gives an empty array, not null; a null element gives a null entry
            // in the array at the same position.
            return consolidationValues?.Select(consolidationValue => CreateConsolidationValue(consolidationValue, registry)).ToArray() ??
                   new ConsolidationValuesTypeConsolidationValue[0];
        }

        private static ConsolidationValuesTypeConsolidationValue CreateConsolidationValue(ConsolidationValue consolidationValue, ObjectRegistry registry)
        {
            if (consolidationValue == null)
            {
                return null;
            }
            return new ConsolidationValuesTypeConsolidationValue
            {
                Value = consolidationValue.Value,
                Consolidated = registry.GetId(consolidationValue.Consolidated),
                Consolidator = registry.GetId(consolidationValue.Consolidator)
            };
        }
    }
}
