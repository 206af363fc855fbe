using Quarovan.Mathematics;


namespace Quarovan.Geometry
{
    /// <summary>
    /// Interface for a geometry object, such as points, lines and surfaces.
    /// </summary>
    public interface IGeometryObject
    {

		/// <summary>
		/// The name of the geometry object.
		/// </summary>
		string Name { get; set; }
    }
}
