/*
 * Declares a geographic shape whose ring of points is a settable list.
 */
using System.Collections.Generic;

namespace Quarovan.Geographic
{
	public interface IGeographicLoop : IGeographic
	{
		IList<IGeographicPoint> Polygon { get; set; }
	}
}
