using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;

namespace Quarovan.Geographic
{
	/// <summary>
	/// Coordinates are plain plane values; helpers treat them as metres.
	/// </summary>
	public interface IGeographicPoint : IGeographic
	{
		/// <summary>
		/// The x coordinate.
		/// </summary>
		[PropertyOrder(1, 0)]
		[Format("F3")]
		[Unit(UnitType.Length)]
		double X { get; set; }

		/// <summary>
		/// The y coordinate.
		/// </summary>
		[PropertyOrder(1, 1)]
		[Format("F3")]
		[Unit(UnitType.Length)]
		double Y { get; set; }
	}
}
