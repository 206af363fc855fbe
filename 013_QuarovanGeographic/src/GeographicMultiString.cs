/*
 * Wraps a list of geographic strings, created empty so callers can add straight away.
 */
using System.Collections.Generic;

namespace Quarovan.Geographic
{
	public class GeographicMultiString : IGeographicMultiString
	{
		public GeographicMultiString()
		{
			MultiPoints = new List<IGeographicString>();
		}

		public List<IGeographicString> MultiPoints { get; set; }
	}
}
