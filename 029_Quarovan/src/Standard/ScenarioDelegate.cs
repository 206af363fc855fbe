namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which calculates a value for a scenario.
    /// </summary>
    internal delegate double ScenarioDelegate(NumericScenario scenario);
}
