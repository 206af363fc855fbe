/*
 * Orders numeric scenarios by their items, pairing the items by position and comparing each pair
 * in turn.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Scenarios
{
    [XmlOldName("Quarovan.Standard.NumericScenario")]
    public class NumericScenario: Scenario<double>, IComparable<NumericScenario>
    {
        public int CompareTo(NumericScenario other)
        {
            // The first pair of items that differs decides, so items {1, 5} against {1, 7} return
            // the negative result from the second pair. When every pair is equal, the result is 0.
            for (int i = 0; i < ScenarioItems.Count; i++)
            {
                var result = ScenarioItems[i].CompareTo(other.ScenarioItems[i]);
                
                if (result != 0)
                {
                    return result;
                }
            }

            return 0;
        }
    }
}
