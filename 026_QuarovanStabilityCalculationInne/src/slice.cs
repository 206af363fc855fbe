using System;
namespace Quarovan.Stability.Calculation.Inner
{
	/// <summary>
	/// This class contains the geometry data, material data, pore press data and for a compleet slice.
	/// </summary>
	public class slice
	{
		/// <summary>
		/// Tolerance for comparing slice coordinates.
		/// </summary>
		public const double diff = 0.001;
		/// <summary>
		/// Convert degrees to Radians, radians = degrees * rad.
		/// </summary>
		public const double rad = 0.017453292519943295;
		public slice()
		{
		}
	}
}
