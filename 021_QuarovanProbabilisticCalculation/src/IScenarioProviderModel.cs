using System.Collections.Generic;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A model that adds its own scenarios to the project's scenarios.
    /// </summary>
    public interface IScenarioProviderModel
    {
        void FillScenarios(List<ProbabilisticScenario> scenarios, List<LimitStateFunction> limitStateFunctions);
    }
}
