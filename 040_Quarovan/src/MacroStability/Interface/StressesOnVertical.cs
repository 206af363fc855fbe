/*
 * Collects StressData rows for one vertical. The list field is public, so callers may reorder it.
 */
using System.Collections.Generic;

namespace Quarovan.MacroStability.Interface
{
    public class StressesOnVertical
    {
        public void AddStressPoint(StressData stressData)
        {
            StressDataList.Add(stressData);
        }

        public List<StressData> StressDataList = new List<StressData>();
    }
}
