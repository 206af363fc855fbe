using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation {

	/// <summary>
	/// Validates a sliding curve before calculation and collects the reasons for rejection.
	/// </summary>
	public interface ISlidingCurveValidator {

		bool IsValid(SlidingCurve slidingCurve);

		/// <summary>
		/// Checks if the given stability model must have filled slices
		/// </summary>
		bool SlicesMustBeFilled();

		string[] GetLogMessages();
	}
}
