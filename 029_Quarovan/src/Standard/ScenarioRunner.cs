/*
 * Base for strategies that run a list of scenarios through a callback. Subclasses call
 * RaiseScenarioAddedEvent to notify subscribers, and the call does nothing when no handler is
 * attached.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Standard
{
    internal abstract class ScenarioRunner
    {
        public abstract void RunScenarios(IList<NumericScenario> scenarios, ScenarioDelegate scenarioDelegate);

        public event EventHandler<ScenarioEventArgs> ScenarioAdded;

        protected void RaiseScenarioAddedEvent(NumericScenario scenario)
        {
            if (ScenarioAdded != null)
            {
                ScenarioAdded(this, new ScenarioEventArgs(scenario));
            }
        }
    }
}
