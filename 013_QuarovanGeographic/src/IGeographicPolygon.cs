/*
 * Declares a polygon shape with one outer loop and a list of holes.
 */
using System.Collections.Generic;

namespace Quarovan.Geographic
{
	public interface IGeographicPolygon : IGeographic
	{
		IGeographicLoop Outer { get; set; }
		List<IGeographicLoop> Holes { get; set; }
	}
}
