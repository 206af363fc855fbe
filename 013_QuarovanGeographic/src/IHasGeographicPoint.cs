/*
 * Declares an object that exposes a read-only geographic point.
 */
namespace Quarovan.Geographic
{
	public interface IHasGeographicPoint
	{
		IGeographicPoint GeographicPoint { get; }
	}
}
