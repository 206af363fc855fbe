/*
 * Names the three stability models, numbered 0 to 2.
 */
using Quarovan.MacroStability.Data;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Calculation {
	public enum StabilityMethod {
		Bishop = 0,
		Spencer = 1,
		UpliftVan = 2
	}
}
