namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The measurement code of a boring; mctNone when it has none.
    /// </summary>
    [System.Serializable]
    public enum BoringMeasurementCodeType
    {
        mctNone
    }
}
