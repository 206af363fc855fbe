namespace Quarovan.Geotechnics.Xsd
{
    /// <summary>
    /// The order of a cone penetration test's time stamps.
    /// </summary>
    [System.Serializable]
    public enum CPTTimeOrderType
    {
        CEI
    }
}
