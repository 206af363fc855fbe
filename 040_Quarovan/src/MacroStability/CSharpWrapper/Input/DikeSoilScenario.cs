namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Dike and subsoil material combination used by the waternet creator.
    /// </summary>
    public enum DikeSoilScenario
    {
        ClayDikeOnClay,
        ClayDikeOnSand,
        SandDikeOnClay,
        SandDikeOnSand
    }
}
