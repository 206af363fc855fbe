using System.Collections.Generic;

namespace Quarovan.Standard.Scenarios
{
    /// <summary>
    /// The TableScenarioRunner class is a scenario runner for running a number of scenarios at once.
    /// </summary>
    [Attributes.XmlOldName("Quarovan.Standard.TableScenarioRunner")]
    public class TableScenarioRunner : ScenarioRunner
    {
        /// <summary>
        /// Executes scenarios.
        /// </summary>
        /// <param name="scenarios">
        /// A collection with scenario parameters, one scenario per row, one parameter per column
        /// </param>
        /// <param name="scenarioDelegate">
        /// Maps the model to a specific execution (scenario). Input parameters according to scenario are 
        /// applied. Requests according to output parameters are also handled.
        /// </param>
        public override void RunScenarios(IList<NumericScenario> scenarios, ScenarioDelegate scenarioDelegate)
        {
            // Each scenario is applied, run and unapplied in turn, so the model holds only one
            // scenario's values during each delegate call.
            for (var i = 0; i < scenarios.Count; i++)
            {
                var sc = scenarios[i];
                sc.Apply();
                scenarioDelegate(sc);
                // Not in a finally block, so if the delegate throws, this scenario stays applied
                // to the model and later scenarios are not run.
                sc.Unapply();
            }
        }
    }
}
