/*
 * Internal enum with four intersection outcomes, numbered 0 to 3.
 */
namespace Quarovan.MacroStability.Calculation
{
	internal enum IntersectType
	{
		Intersect = 0,
		Crit3 = 1,
		Crit4 = 2,
		Unexpected = 3
	}
}
