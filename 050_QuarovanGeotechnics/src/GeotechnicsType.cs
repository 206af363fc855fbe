namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The kinds of waternet line that a geotechnics model creates from drawn points.
    /// </summary>
    public enum GeotechnicsType
    {
        PhreaticLine,
        HeadLine,
        WaternetLine
    }
}
