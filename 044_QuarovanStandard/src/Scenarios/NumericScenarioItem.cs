/*
 * Fixes the scenario item value type to double and adds no members of its own.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Scenarios
{
    [XmlOldName("Quarovan.Standard.NumericScenarioItem")]
    public class NumericScenarioItem: ScenarioItem<double>
    {
    }
}
