/*
 * Wraps a list of polygons, created empty so callers can add straight away.
 */
using System.Collections.Generic;

namespace Quarovan.Geographic
{
	public class GeographicMultiPolygon : IGeographicMultiPolygon
	{
		public GeographicMultiPolygon()
		{
			MultiPolygon = new List<IGeographicPolygon>();
		}

		public List<IGeographicPolygon> MultiPolygon { get; set; }
	}
}
