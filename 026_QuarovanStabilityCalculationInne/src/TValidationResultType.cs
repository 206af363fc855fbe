/*
 * With no assigned values, these levels number 0 to 3 in declaration order.
 */
namespace Quarovan.Stability.Calculation.Inner
{
	//!< Validation results
	public enum TValidationResultType {
		Debug,
		Info,
		Warning,
		Error
	}

}
