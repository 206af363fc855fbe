namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The method by which a boring was made.
    /// </summary>
    [System.Serializable]
    public enum BoringBoringMethod
    {
        Unknown
    }
}
