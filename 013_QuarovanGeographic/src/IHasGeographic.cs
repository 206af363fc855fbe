/*
 * Declares an object that exposes a read-only geographic shape.
 */
namespace Quarovan.Geographic
{
	public interface IHasGeographic
	{
		IGeographic Geographic { get; }
	}
}
