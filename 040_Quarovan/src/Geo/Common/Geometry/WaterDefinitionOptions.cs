namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// How the water pressures of a construction stage are defined.
    /// </summary>
    public enum WaterDefinitionOptions
    {
        WaterNone,
        WaterNet,
        WaterMesh
    }
}
