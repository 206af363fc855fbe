/*
 * Declares a geographic shape made of a settable list of polygons.
 */
using System.Collections.Generic;

namespace Quarovan.Geographic
{
	public interface IGeographicMultiPolygon : IGeographic
	{
		List<IGeographicPolygon> MultiPolygon { get; set; }
	}
}
