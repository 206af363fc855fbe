namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Kind of stress value given at a yield stress point or for a soil.
    /// </summary>
    public enum StressValueType
    {
        Yield,
        Measured,
        POP,
        OCR,
        Qt
    }
}
