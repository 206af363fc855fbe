using Quarovan.Standard.Scenarios;

namespace Quarovan.Standard
{
    /// <summary>
    /// Default scenario item class.
    /// </summary>
    public class DefaultScenarioItem : ScenarioItem<object> { }
}
