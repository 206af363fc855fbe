using System.Collections.Generic;

namespace Quarovan.Geographic
{
	/// <summary>
	/// An interface for a linestring in a geographic coordinate system
	/// </summary>
	// This interface is needed to resolve a circular dependency issue between the mathematics library
	// and the geographical library.
	public interface IGeographicString : IGeographic
	{
		/// <summary>
		/// The offset and length helpers read this list in order, so point order defines direction.
		/// </summary>
		IList<IGeographicPoint> Points { get; }
	}
}
