namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The water pressure in a layer: interpolated between the head lines above and below it
    /// (Automatic), or hydrostatic from the head line of the layer.
    /// </summary>
    public enum WaterpressureInterpolationModel
    {
        Automatic = 0,
        Hydrostatic = 1
    }
}
