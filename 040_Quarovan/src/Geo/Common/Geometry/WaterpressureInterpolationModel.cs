namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// How water pressures are interpolated in a soil layer.
    /// </summary>
    public enum WaterpressureInterpolationModel
    {
        Automatic,
        Hydrostatic
    }
}
