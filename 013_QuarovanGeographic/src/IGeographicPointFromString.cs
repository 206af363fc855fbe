/*
 * Extends the point contract with a setter that takes a list of points.
 */
using System.Collections.Generic;

namespace Quarovan.Geographic
{
	public interface IGeographicPointFromString : IGeographicPoint
	{
		void SetPointFromString(IList<IGeographicPoint> lineString);
	}
}
