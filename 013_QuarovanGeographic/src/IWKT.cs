/*
 * Declares an object that exposes a read-only Well Known Text string.
 */
namespace Quarovan.Geographic
{
	public interface IWKT
	{
		string WKT { get; }
	}
}
