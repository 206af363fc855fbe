/*
 * Ordered collection of StressData, filled through AddStressPoint and reordered in place by the
 * caller.
 */
using System.Collections.Generic;

namespace Quarovan.MacroStability.Interface
{
    public class StressesOnVertical
    {
        public readonly List<StressData> StressDataList = new List<StressData>();

        public void AddStressPoint(StressData stressData)
        {
            StressDataList.Add(stressData);
        }
    }
}
