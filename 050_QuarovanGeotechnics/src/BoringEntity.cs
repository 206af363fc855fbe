namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The quantities a boring's data rows hold besides the soil name.
    /// </summary>
    [System.Serializable]
    public enum BoringEntity
    {
        GamSat,
        GamUnsat,
        SandMedian
    }
}
