/*
 * Holds a settable pair of left and right values, both starting at zero.
 */
namespace Quarovan.SoilStress.Calculation {
	public class AreaBoundary {
		public double LeftValue { get; set; }
		public double RightValue { get; set; }
	}
}
