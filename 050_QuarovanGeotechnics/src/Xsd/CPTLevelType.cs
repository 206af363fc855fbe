namespace Quarovan.Geotechnics.Xsd
{
    /// <summary>
    /// The datum of a cone penetration test's levels (NAP: the national datum).
    /// </summary>
    [System.Serializable]
    public enum CPTLevelType
    {
        NAP
    }
}
