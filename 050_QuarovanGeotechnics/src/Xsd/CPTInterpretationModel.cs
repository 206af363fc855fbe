namespace Quarovan.Geotechnics.Xsd
{
    /// <summary>
    /// The model that interprets a cone penetration test into soil layers.
    /// </summary>
    [System.Serializable]
    public enum CPTInterpretationModel
    {
        CUR
    }
}
