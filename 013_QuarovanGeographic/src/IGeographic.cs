namespace Quarovan.Geographic
{
	/// <summary>
	/// Marks an object that has a place on the map: a point, string, loop, polygon or a collection
	/// of these (see the interfaces deriving from it).
	/// </summary>
	public interface IGeographic
	{
	}
}
