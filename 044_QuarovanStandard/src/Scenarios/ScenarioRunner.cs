using System;
using System.Collections.Generic;

namespace Quarovan.Standard.Scenarios
{
    /// <summary>
    /// Scenario delegate used to map the model to a scenario.
    /// </summary>
    public delegate void ScenarioDelegate(NumericScenario scenario);

    /// <summary>
    /// Provides the foundation for the ScenarioRunner that allows a numeric model
    /// to be executed for many scenarios using a Scenario delegate that maps the
    /// model to a specific scenario.
    /// </summary>
    [Attributes.XmlOldName("Quarovan.Standard.ScenarioRunner")]
    public abstract class ScenarioRunner
    {
        /// <summary>
        /// Executes (runs) a model taken to a setup or scenario.
        /// </summary>
        /// <param name="scenarios">
        /// A collection with scenario data to control the scenario run
        /// </param>
        /// <param name="scenarioDelegate">
        /// Maps the model to a specific scenario. Input parameters according to scenario are
        /// applied in the delegate.  Requests according to output parameters are also
        /// handled in the delegate.
        /// </param>
        public abstract void RunScenarios(IList<NumericScenario> scenarios, ScenarioDelegate scenarioDelegate);

        /// <summary>
        /// Occurs when a scenario is added
        /// </summary>
        public event EventHandler<ScenarioEventArgs> ScenarioAdded;

        /// <summary>
        /// Raises the event that is used to add a scenario to the database
        /// </summary>
        /// <param name="scenario">
        /// The scenario to add to the database
        /// </param>
        protected void RaiseScenarioAddedEvent(NumericScenario scenario)
        {
            // The handler is read twice, so a handler removed on another thread between the check
            // and the call can cause a null reference.
            if (ScenarioAdded != null)
            {
                ScenarioAdded(this, new ScenarioEventArgs(scenario));
            }
        }
    }
}
