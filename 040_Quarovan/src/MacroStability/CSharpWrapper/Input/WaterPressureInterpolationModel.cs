namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// How water pressures are interpolated in a soil layer.
    /// </summary>
    public enum WaterPressureInterpolationModel
    {
        Automatic,
        Hydrostatic
    }
}
