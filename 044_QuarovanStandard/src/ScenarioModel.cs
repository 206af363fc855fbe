/*
 * Declares a delegate type that computes a double from a NumericScenario.
 */
using Quarovan.Standard.Units;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Properties;
using Quarovan.Standard.Validation;
using Quarovan.Standard.Language;
using Quarovan.Standard.Scenarios;

namespace Quarovan.Standard
{
	public delegate double ScenarioDelegate(NumericScenario scenario);
}
