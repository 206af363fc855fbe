/*
 * Event payload that hands one NumericScenario to ScenarioAdded handlers; the scenario is fixed in
 * the constructor and only readable afterwards.
 */
using System;

namespace Quarovan.Standard
{
    internal class ScenarioEventArgs : EventArgs
    {
        private NumericScenario scenario;

        public ScenarioEventArgs(NumericScenario scenario)
        {
            this.scenario = scenario;
        }

        public NumericScenario Scenario
        {
            get
            {
                return scenario;
            }
        }
    }
}
