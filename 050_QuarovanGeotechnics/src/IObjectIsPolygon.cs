namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Marks an object drawn and edited as a polygon.
    /// </summary>
    public interface IObjectIsPolygon {}
}
