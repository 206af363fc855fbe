/*
 * Delegate that takes a NumericScenario and returns a double.
 */
namespace Quarovan.Standard.Scenarios;

public delegate double ScenarioDelegate(NumericScenario scenario);
