/*
 * Declares a geographic shape holding a settable list of geographic strings.
 */
using System.Collections.Generic;

namespace Quarovan.Geographic
{
	public interface IGeographicMultiString : IGeographic
	{
		List<IGeographicString> MultiPoints { get; set; }
	}
}
