/*
 * Holds an ordered list of points as a loop. Every Add overload ends in the single-point Add, so
 * points are appended to Polygon in the order they are passed.
 */
using Quarovan.Standard.Attributes;
using System.Collections.Generic;

namespace Quarovan.Geographic
{
	[XmlOldName("Quarovan.Geotechnics.MyLoop")]
	public class GeographicLoop : IGeographicLoop
	{
		public GeographicLoop()
		{
			Polygon = new List<IGeographicPoint>();
		}

		public IList<IGeographicPoint> Polygon { get; set; }

		public void Add(IGeographicPoint point)
		{
			Polygon.Add(point);
		}

		public void Add(IEnumerable<IGeographicPoint> points)
		{
			foreach (var point in points)
			{
				Add(point);
			}
		}

		public void Add(IGeographicString lineString)
		{
			Add(lineString.Points);
		}
	}
}
