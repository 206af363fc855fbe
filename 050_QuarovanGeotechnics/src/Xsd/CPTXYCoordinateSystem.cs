namespace Quarovan.Geotechnics.Xsd
{
    /// <summary>
    /// The coordinate system of a cone penetration test's X and Y (RD: the national grid).
    /// </summary>
    [System.Serializable]
    public enum CPTXYCoordinateSystem
    {
        RD
    }
}
