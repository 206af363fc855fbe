/*
 * Base class for strategies that evaluate numeric scenarios through a delegate that returns a
 * double. Subclasses implement RunScenarios and may raise ScenarioAdded. Stop and IsStopped share
 * one flag under a lock on the instance, so another thread can request a stop that the runners
 * poll.
 */
using System;
using System.Collections.Generic;
using Quarovan.Probabilistic;
using Quarovan.Standard.Scenarios;

namespace Quarovan.Probabilistic.Calculation
{
    public delegate double ScenarioDelegate(NumericScenario scenario);

    public abstract class ScenarioRunner
    {
        /// <summary>
        /// The flag is never reset, so a stopped runner stays stopped.
        /// </summary>
        private bool stopped = false;

        public event EventHandler<ScenarioEventArgs> ScenarioAdded;

        public abstract void RunScenarios(IList<NumericScenario> scenarios, ScenarioDelegate scenarioDelegate);

        public void Stop()
        {
            lock (this)
            {
                stopped = true;
            }
        }

        public bool IsStopped()
        {
            lock (this)
            {
                return stopped;
            }
        }

        protected void RaiseScenarioAddedEvent(NumericScenario scenario)
        {
            // Nothing is created or raised when there are no subscribers.
            if (ScenarioAdded != null)
            {
                ScenarioAdded(this, new ScenarioEventArgs(scenario));
            }
        }
    }
}
