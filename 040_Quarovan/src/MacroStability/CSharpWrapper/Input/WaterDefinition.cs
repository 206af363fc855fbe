namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// How the water pressures of a construction stage are defined.
    /// </summary>
    public enum WaterDefinition
    {
        WaterNone,
        WaterNet,
        WaterMesh
    }
}
