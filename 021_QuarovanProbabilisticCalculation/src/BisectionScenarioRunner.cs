/*
 * Searches for a value of the first scenario item. The first two given scenarios supply the two
 * start values, and the list is then emptied. Each trial value the search needs is evaluated on a
 * fresh clone of the first scenario. That clone is announced through ScenarioAdded, applied,
 * passed to the caller's delegate and unapplied again. IsStopped is handed to the calculation so a
 * Stop request can end the search.
 */
using System.Collections.Generic;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Scenarios;

namespace Quarovan.Probabilistic.Calculation
{
    public class BisectionScenarioRunner : ScenarioRunner
    {
        private NumericScenario cloneSourceScenario;
        private ScenarioDelegate scenarioDelegate;

        public double TargetValue { get; set; }

        public double Tolerance { get; set; }

        public override void RunScenarios(IList<NumericScenario> scenarios, ScenarioDelegate scenarioDelegate)
        {
            this.scenarioDelegate = scenarioDelegate;

            // Requires at least two scenarios, and only Values[0] of each is used, as the two
            // start values.
            NumericScenario scenario1 = scenarios[0];
            NumericScenario scenario2 = scenarios[1];

            // Kept as the template for every trial scenario, so all other items of the first
            // scenario stay the same in each trial.
            cloneSourceScenario = scenario1;

            // The list is emptied, so the caller learns of generated trial scenarios through
            // ScenarioAdded rather than through this list.
            scenarios.Clear();

            BisectionCalculation bisection = new BisectionCalculation();
            bisection.CalculateValue(
                scenario1.Values[0], scenario2.Values[0],
                TargetValue, Tolerance,
                CalculateScenario, IsStopped);
        }

        private double CalculateScenario(double x)
        {
            // Cloning leaves the template untouched, so each trial differs from it only in item 0.
            NumericScenario scenario = (NumericScenario)cloneSourceScenario.Clone();
            scenario.ScenarioItems[0].Value = x;

            RaiseScenarioAddedEvent(scenario);

            try
            {
                scenario.Apply();
                return scenarioDelegate(scenario);
            }
            finally
            {
                // The finally block undoes Apply even when the delegate throws, so one failed
                // trial does not leave its values applied.
                scenario.Unapply();
            }
        }
    }
}
