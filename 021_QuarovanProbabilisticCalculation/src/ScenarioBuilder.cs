/*
 * Expands a list of value sets into every combination of scenarios. Starting from one empty
 * scenario, each ScenarioValues entry replaces the current list with clones of every existing
 * scenario, one clone per listed value, each clone given one more item for that target and
 * property. For example, two entries with 2 and 3 values give 1×2×3 = 6 scenarios, and an entry
 * with an empty Values array leaves no scenarios at all.
 */
namespace Quarovan.Probabilistic.Calculation {
    using System;
    using System.Collections.Generic;
    using Quarovan.Probabilistic;
    using Quarovan.Standard;

    /// <summary>
    /// One target object, the name of its property, and the values to try for it.
    /// </summary>
    public class ScenarioValues
    {
        public ScenarioValues()
        {
        }

        public ScenarioValues(Object target, string property, params double[] values)
        {
            Target = target;
            Property = property;
            Values = values;
        }

        public Object Target { get; set; }

        public string Property { get; set; }

        public double[] Values { get; set; }
    }

    public static class ScenarioBuilder {
        public static List<ProbabilisticScenario> GetScenarios(List<ScenarioValues> scenarioValuesCollection) {
            // Build up the calculations using a tree structure

            List<ProbabilisticScenario> scenarios = new List<ProbabilisticScenario>();
            // The single empty seed makes the first entry yield exactly one scenario per value.
            scenarios.Add(new ProbabilisticScenario());

            // Loop over all runs
            foreach(ScenarioValues scenarioValues in scenarioValuesCollection) {
                
                // Copy the previous calculation nodes and clear the list
                List<ProbabilisticScenario> oldScenarios = new List<ProbabilisticScenario>();
                // A snapshot is needed because scenarios is rebuilt while the old nodes are being
                // cloned.
                oldScenarios.AddRange(scenarios);
                scenarios.Clear();

                // Loop over all previous calculation nodes
                foreach(ProbabilisticScenario oldScenario in oldScenarios) {
                    // Loop over all set values
                    for(int i = 0; i < scenarioValues.Values.Length; i++) {
                        // Make a clone and add a node for every set value
                        ProbabilisticScenario scenario = (ProbabilisticScenario)oldScenario.Clone();

                        // A limit state function is labelled by its ResponseFullName. Any other
                        // target is labelled by its IName name or by ToString, so it must be
                        // non-null.
                        LimitStateFunction limitStateFunction = scenarioValues.Target as LimitStateFunction;
                        if (limitStateFunction == null) {
                            string alias = (scenarioValues.Target is IName) ? ((IName)scenarioValues.Target).Name : scenarioValues.Target.ToString();
                            // The index i is stored with the value, giving its position within
                            // this entry's Values.
                            scenario.AddScenarioItem(scenarioValues.Target, scenarioValues.Property, scenarioValues.Values[i], alias, i);
                        }
                        else {
                            
                            string alias = limitStateFunction.ResponseFullName;
                            scenario.AddScenarioItem(limitStateFunction, scenarioValues.Property, scenarioValues.Values[i], alias, i);

                        }
                        scenarios.Add(scenario);
                    }
                }
            }

            return scenarios;
        }
    }
}
