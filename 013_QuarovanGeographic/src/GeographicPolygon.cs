/*
 * Models a polygon as one outer loop plus a list of hole loops, both created empty. Both Add
 * overloads append to the outer loop only.
 */
using System.Collections.Generic;

namespace Quarovan.Geographic
{
	public class GeographicPolygon : IGeographicPolygon
	{
		public GeographicPolygon()
		{
			Outer = new GeographicLoop();
			Holes = new List<IGeographicLoop>();
		}

		public IGeographicLoop Outer { get; set; }
		public List<IGeographicLoop> Holes { get; set; }

		public void Add(double x, double y)
		{
			Add(new GeographicPoint(x, y));
		}
		public void Add(IGeographicPoint point)
		{
			Outer.Polygon.Add(point);
		}
	}
}
