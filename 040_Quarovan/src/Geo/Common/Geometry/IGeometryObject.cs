namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// A named part of a geometry.
    /// </summary>
    public interface IGeometryObject
    {
        string Name { get; set; }

        GeometryBounds GetGeometryBounds();
    }
}
