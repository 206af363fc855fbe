using System.Collections.Generic;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The job of a location as the exporters see it: the location and its regional scenario
    /// results.
    /// </summary>
    public interface ILocationJob
    {
        Location Location { get; }

        bool HasRWScenarioResults { get; }

        IEnumerable<RWScenarioResult> RWScenarioResults { get; }
    }
}
